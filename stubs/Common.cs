// Stand-in for the study platform's common services (not the platform itself): locale, tables of
// values, list helpers, the IoC resolver and the string encoding of ids.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Melmedex.Core.DataModel.DataObjects;

namespace Melmedex.Core.Locale
{
    /// <summary>
    /// Localised messages; the stand-in has one language, so the text is only formatted.
    /// </summary>
    public static class Message
    {
        /// <summary>
        /// Formats the message text with its arguments.
        /// </summary>
        public static string Format(string text, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, text, args);
        }
    }
}

namespace Melmedex.Core.Expressions
{
    /// <summary>
    /// A table of values: named columns and rows of one value per column.
    /// </summary>
    public interface ITable2
    {
        /// <summary>The names of the columns.</summary>
        IReadOnlyList<string> ColumnNames { get; }

        /// <summary>The rows, each with one value per column.</summary>
        IReadOnlyList<IReadOnlyList<double>> Rows { get; }
    }

    /// <summary>
    /// A table-valued object of a project.
    /// </summary>
    public class Table : DataObject, ITable2
    {
        /// <summary>
        /// Creates a table with the given columns and rows.
        /// </summary>
        public Table(string[] columnNames, params double[][] rows)
        {
            ColumnNames = columnNames;
            Rows = rows;
        }

        /// <inheritdoc/>
        public IReadOnlyList<string> ColumnNames { get; }

        /// <inheritdoc/>
        public IReadOnlyList<IReadOnlyList<double>> Rows { get; }
    }
}

namespace Melmedex.Utilities
{
    /// <summary>
    /// List helpers.
    /// </summary>
    public static class ListOperations
    {
        /// <summary>
        /// A new list holding the one item.
        /// </summary>
        public static List<T> Create<T>(T item)
        {
            return new List<T> { item };
        }
    }
}

namespace Melmedex.Study.IoC
{
    /// <summary>
    /// Resolves the services that the host registers.
    /// </summary>
    public class AimDependencyResolver
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        /// <summary>
        /// The application's resolver.
        /// </summary>
        public static AimDependencyResolver Resolver { get; } = new AimDependencyResolver();

        /// <summary>
        /// Registers the instance that resolves T, replacing any earlier one.
        /// </summary>
        public void Register<T>(T instance)
        {
            _services[typeof(T)] = instance;
        }

        /// <summary>
        /// The instance registered for T.
        /// </summary>
        public T Resolve<T>()
        {
            return (T)_services[typeof(T)];
        }
    }
}

namespace Melmedex.Study.Common.ExtensionMethod
{
    /// <summary>
    /// The Base64 form of text, as ids travel to the user interface.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// The Base64 form of the text's UTF-8 bytes.
        /// </summary>
        public static string ToBase64String(this string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// The text whose Base64 form is given.
        /// </summary>
        public static string FromBase64String(this string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }
    }
}
