// Stand-in for the study platform's data model (not the platform itself): an in-memory project whose
// objects are addressed by identifier and bound through references. The start fills it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.DataModel.ProjectSystem;

namespace Melmedex.Core.DataModel
{
    /// <summary>
    /// Identifies an object of a project; its text form parses back to an equal identifier.
    /// </summary>
    public sealed class DataIdentifier : IEquatable<DataIdentifier>
    {
        private readonly string _text;

        private DataIdentifier(string text)
        {
            _text = text;
        }

        /// <summary>
        /// Parses the text form of an identifier.
        /// </summary>
        public static DataIdentifier Parse(string text)
        {
            return new DataIdentifier(text);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return _text;
        }

        /// <inheritdoc/>
        public bool Equals(DataIdentifier other)
        {
            return other != null && other._text == _text;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as DataIdentifier);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return _text.GetHashCode();
        }
    }

    /// <summary>
    /// A reference to an object of a project; equal references have equal identifiers.
    /// </summary>
    public sealed class DataReference : IEquatable<DataReference>
    {
        private readonly DataObject _target;

        internal DataReference(DataIdentifier dataIdentifier, DataObject target, DataReference container, Project project)
        {
            DataIdentifier = dataIdentifier;
            _target = target;
            Container = container;
            Project = project;
        }

        /// <summary>
        /// The identifier of the referenced object.
        /// </summary>
        public DataIdentifier DataIdentifier { get; }

        /// <summary>
        /// The class name of the referenced object.
        /// </summary>
        public string Type => _target.GetType().Name;

        /// <summary>
        /// The reference of the object's owner, or null for a top-level object.
        /// </summary>
        public DataReference Container { get; }

        internal Project Project { get; }

        /// <summary>
        /// The referenced object as T, or null when it is no T.
        /// </summary>
        public T Bind<T>() where T : class
        {
            return _target as T;
        }

        /// <inheritdoc/>
        public bool Equals(DataReference other)
        {
            return other != null && other.DataIdentifier.Equals(DataIdentifier);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as DataReference);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return DataIdentifier.GetHashCode();
        }
    }

    /// <summary>
    /// A set of references, each held once, in the order first given.
    /// </summary>
    public class DataReferenceSet : IEnumerable<DataReference>
    {
        private readonly List<DataReference> _references;

        /// <summary>
        /// Creates the set of the given references.
        /// </summary>
        public DataReferenceSet(IEnumerable<DataReference> references)
        {
            _references = references.Distinct().ToList();
        }

        /// <inheritdoc/>
        public IEnumerator<DataReference> GetEnumerator()
        {
            return _references.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace Melmedex.Core.DataModel.DataObjects
{
    /// <summary>
    /// An object that a project holds.
    /// </summary>
    public abstract class DataObject
    {
        internal DataReference Reference { get; set; }

        /// <summary>
        /// The reference of this object in its project.
        /// </summary>
        public DataReference GetDataReference()
        {
            return Reference;
        }
    }

    /// <summary>
    /// Which further objects a child object query includes.
    /// </summary>
    [Flags]
    public enum GetObjectsFlags
    {
        /// <summary>Only the plain children.</summary>
        None = 0,

        /// <summary>Children moved from elsewhere as well.</summary>
        WithMoved = 1,

        /// <summary>Connected children as well.</summary>
        WithConnected = 2
    }
}

namespace Melmedex.Core.DataModel.ProjectSystem
{
    /// <summary>
    /// The objects of a study, by identifier.
    /// </summary>
    public class Project
    {
        private readonly Dictionary<DataIdentifier, DataReference> _references = new Dictionary<DataIdentifier, DataReference>();

        /// <summary>
        /// All references of the project, in the order their objects were added.
        /// </summary>
        public IEnumerable<DataReference> DataReferences => _references.Values;

        /// <summary>
        /// Adds an object under the given identifier, owned by owner (null for a top-level object).
        /// </summary>
        public T Add<T>(T dataObject, string identifier, DataObject owner = null) where T : DataObject
        {
            var reference = new DataReference(DataIdentifier.Parse(identifier), dataObject, owner?.GetDataReference(), this);
            _references.Add(reference.DataIdentifier, reference);
            dataObject.Reference = reference;
            return dataObject;
        }

        /// <summary>
        /// The reference for the identifier, or null when the project holds no such object.
        /// </summary>
        public DataReference GetDataReference(DataIdentifier dataIdentifier)
        {
            return _references.TryGetValue(dataIdentifier, out var reference) ? reference : null;
        }
    }
}

namespace Melmedex.Core.Commands
{
    /// <summary>
    /// The context that commands and queries run in: the project they work on.
    /// </summary>
    public class DataContext
    {
        /// <summary>
        /// Creates the context of a project.
        /// </summary>
        public DataContext(Project project)
        {
            Project = project;
        }

        /// <summary>
        /// The project of the context.
        /// </summary>
        public Project Project { get; }
    }

    /// <summary>
    /// The context current on this thread of work.
    /// </summary>
    public static class CurrentContext
    {
        private static DataContext _current;

        /// <summary>
        /// The current context, for queries.
        /// </summary>
        public static DataContext AsQueryContext => _current;

        /// <summary>
        /// Makes the context current until the returned object is disposed, which restores the
        /// previous one.
        /// </summary>
        public static IDisposable Use(DataContext context)
        {
            var previous = new Restorer(_current);
            _current = context;
            return previous;
        }

        private sealed class Restorer : IDisposable
        {
            private readonly DataContext _previous;

            public Restorer(DataContext previous)
            {
                _previous = previous;
            }

            public void Dispose()
            {
                _current = _previous;
            }
        }
    }
}
