/*
 * Resolves the field-help replacement dictionary from the dependency resolver on every call and
 * passes it, with the field names, to the helper that generalizes them.
 */
using System.Collections.Generic;
using Melmedex.Study.Queries.Contracts;
using Melmedex.Study.Queries.Core.Help;
using Melmedex.Study.IoC;

namespace Melmedex.Study.Queries
{
	public class FieldLevelHelpPreparationQuery : IPrepareFieldLevelHelpQuery
	{
		public IEnumerable<string> GeneralizeFieldNames(IEnumerable<string> fieldStrings)
		{
			IFieldHelpReplacementDictionary replacementDictionary = AimDependencyResolver.Resolver.Resolve<IFieldHelpReplacementDictionary>();
			return FieldLevelHelpQueryHelper.GeneralizeFieldNames(fieldStrings, replacementDictionary);
		}
	}
}
