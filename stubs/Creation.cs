// Stand-in for the study platform's creation rules and type categories (not the platform itself):
// the start registers which types may be created under which owners, and the category of each type.
using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.DataModel;
using Melmedex.Study.Core.Common.State;
using Melmedex.Study.Core.Objects;

namespace Melmedex.Study.Core
{
    /// <summary>
    /// A type that can be created, with its display text and the objects that may own it.
    /// Two infos with the same type, text and parents are equal.
    /// </summary>
    public sealed class CreationInfo : IEquatable<CreationInfo>
    {
        /// <summary>
        /// Creates the info of a type with the objects that may own it.
        /// </summary>
        public CreationInfo(string typeString, string displayText, IEnumerable<DataReference> applicableParents)
        {
            TypeString = typeString;
            DisplayText = displayText;
            ApplicableParents = applicableParents.ToList();
        }

        /// <summary>
        /// Copies an info with other applicable parents.
        /// </summary>
        public CreationInfo(CreationInfo source, IEnumerable<DataReference> applicableParents)
            : this(source.TypeString, source.DisplayText, applicableParents)
        {
        }

        /// <summary>The class name of the type.</summary>
        public string TypeString { get; }

        /// <summary>The text shown for the type.</summary>
        public string DisplayText { get; }

        /// <summary>The objects that may own a new object of the type.</summary>
        public List<DataReference> ApplicableParents { get; }

        /// <inheritdoc/>
        public bool Equals(CreationInfo other)
        {
            return other != null && other.TypeString == TypeString && other.DisplayText == DisplayText
                && other.ApplicableParents.SequenceEqual(ApplicableParents);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as CreationInfo);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCode.Combine(TypeString, DisplayText);
        }
    }

    /// <summary>
    /// Answers which types can be created under which objects, from the registered creation rules.
    /// </summary>
    public static class CreatableItemsQueries
    {
        private static readonly List<(string ParentType, string Category, string TypeString, string DisplayText)> Rules =
            new List<(string ParentType, string Category, string TypeString, string DisplayText)>();

        /// <summary>
        /// Lets objects of parentType own new objects of typeString, listed under category; a null
        /// parentType makes a type that any items offer, with no particular owner. Registering the
        /// same rule again changes nothing.
        /// </summary>
        public static void RegisterCreationRule(string parentType, string category, string typeString, string displayText)
        {
            var rule = (parentType, category, typeString, displayText);
            if (!Rules.Contains(rule))
            {
                Rules.Add(rule);
            }
        }

        /// <summary>
        /// Per category, the creatable types with the items (or, with useParentsOfItem, their
        /// containers) that may own them; with a selection, only owners whose location holds it;
        /// with a category, only that category.
        /// </summary>
        public static IDictionary<string, List<CreationInfo>> GetCreatableItems(
            List<DataReference> items, LocationSet selection, string category, bool useParentsOfItem)
        {
            List<DataReference> owners = items
                .Select(item => useParentsOfItem ? item?.Container : item)
                .Where(owner => owner != null && (selection == null || (owner.Bind<UserObject>()?.Location.Holds(selection) ?? false)))
                .Distinct()
                .ToList();

            var creatableItems = new Dictionary<string, List<CreationInfo>>();
            foreach (var rule in Rules.Where(rule => category == null || rule.Category == category))
            {
                List<DataReference> parents = owners.Where(owner => owner.Type == rule.ParentType).ToList();
                if (parents.Any() || (rule.ParentType == null && owners.Any()))
                {
                    if (!creatableItems.TryGetValue(rule.Category, out var infos))
                    {
                        infos = new List<CreationInfo>();
                        creatableItems.Add(rule.Category, infos);
                    }

                    infos.Add(new CreationInfo(rule.TypeString, rule.DisplayText, parents));
                }
            }

            return creatableItems;
        }
    }

    /// <summary>
    /// The category of each type, by class name.
    /// </summary>
    public static class TypeCategoryManager
    {
        /// <summary>The category of the engineering datum types.</summary>
        public const string EngineeringDatumCategory = "EngineeringDatum";

        private static readonly Dictionary<string, string> Categories = new Dictionary<string, string>();

        /// <summary>
        /// Sets the category of a type.
        /// </summary>
        public static void SetTypeCategory(string typeName, string category)
        {
            Categories[typeName] = category;
        }

        /// <summary>
        /// The category of a type, or null when it has none.
        /// </summary>
        public static string GetTypeCategory(string typeName)
        {
            return Categories.TryGetValue(typeName, out var category) ? category : null;
        }

        /// <summary>
        /// The types of the engineering datum category.
        /// </summary>
        public static IEnumerable<string> GetEngineeringDatumObjectTypes()
        {
            return Categories.Where(pair => pair.Value == EngineeringDatumCategory).Select(pair => pair.Key);
        }
    }
}
