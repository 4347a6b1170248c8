// Stand-in for the study platform's objects (not the platform itself): user objects with their
// location, the study object classes the query layer names, and the binding helpers.
using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.DataModel;
using Melmedex.Core.DataModel.DataObjects;
using Melmedex.Core.Expressions;
using Melmedex.Study.Core;
using Melmedex.Study.Core.Common.State;

namespace Melmedex.Study.Core.ExtensionMethods
{
    /// <summary>
    /// Binding helpers for references.
    /// </summary>
    public static class DataReferenceExtensions
    {
        /// <summary>
        /// Binds the reference as T; false, never a throw, for a null or unbindable reference.
        /// </summary>
        public static bool TryBind<T>(this DataReference reference, out T value) where T : class
        {
            value = reference?.Bind<T>();
            return value != null;
        }
    }
}

namespace Melmedex.Study.Core.Objects
{
    /// <summary>
    /// An object of the study that the user works with.
    /// </summary>
    public class UserObject : DataObject
    {
        /// <summary>
        /// Where in the scene the object lies; a selection applies to it when this holds it.
        /// </summary>
        public LocationSet Location { get; set; } = new LocationSet();

        /// <summary>
        /// The post-processing expression options that the platform lists for this object.
        /// </summary>
        public List<ExpressionOptionsData> PostExpressionOptions { get; } = new List<ExpressionOptionsData>();

        /// <summary>
        /// The objects of the given class name that this object owns.
        /// </summary>
        public IEnumerable<UserObject> GetChildObjects(string typeName, GetObjectsFlags flags)
        {
            DataReference self = GetDataReference();
            return self.Project.DataReferences
                .Where(reference => self.Equals(reference.Container) && reference.Type == typeName)
                .Select(reference => reference.Bind<UserObject>());
        }
    }
}

namespace Melmedex.Study.Core
{
    /// <summary>
    /// One post-processing expression option of an object.
    /// </summary>
    public class ExpressionOptionsData
    {
        /// <summary>The variable name in expressions.</summary>
        public string AELVariableName { get; set; }

        /// <summary>The category path the option is listed under.</summary>
        public string CategoryStructure { get; set; }

        /// <summary>Whether the option is commonly used.</summary>
        public bool CommonlyUsed { get; set; }

        /// <summary>Whether the option can be used now.</summary>
        public bool IsAvailable { get; set; }

        /// <summary>The name shown to the user.</summary>
        public string UserReadableName { get; set; }

        /// <summary>Whether the option is deprecated.</summary>
        public bool IsDeprecated { get; set; }
    }
}

namespace Melmedex.Study.Core.Common.State
{
    /// <summary>
    /// A set of locations in the scene, such as faces or bodies.
    /// </summary>
    public class LocationSet
    {
        private readonly HashSet<string> _locations;

        /// <summary>
        /// Creates the set of the given locations.
        /// </summary>
        public LocationSet(params string[] locations)
        {
            _locations = new HashSet<string>(locations);
        }

        /// <summary>
        /// Creates the union of two sets.
        /// </summary>
        public LocationSet(LocationSet first, LocationSet second)
        {
            _locations = new HashSet<string>(first._locations);
            _locations.UnionWith(second._locations);
        }

        /// <summary>
        /// Whether every location of the other set is in this one.
        /// </summary>
        public bool Holds(LocationSet other)
        {
            return other._locations.IsSubsetOf(_locations);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return string.Join(", ", _locations);
        }

        internal bool IsEmpty => _locations.Count == 0;
    }

    /// <summary>
    /// Helpers for location sets.
    /// </summary>
    public static class LocationSetExtensions
    {
        /// <summary>
        /// Whether the set is null or holds no location.
        /// </summary>
        public static bool IsNullOrEmpty(this LocationSet set)
        {
            return set == null || set.IsEmpty;
        }
    }
}

namespace Melmedex.Study.Core.Common
{
    /// <summary>A region of the model with its own physics.</summary>
    public class PhysicsRegion : Objects.UserObject
    {
    }

    /// <summary>The material given to a region.</summary>
    public class MaterialAssignment : Objects.UserObject
    {
    }

    /// <summary>The options of a physics setup.</summary>
    public class PhysicsOptions : Objects.UserObject
    {
    }
}

namespace Melmedex.Study.Core.Common.Post
{
    /// <summary>A result shown as a table; it holds its table.</summary>
    public class TableResult : Objects.UserObject
    {
        /// <summary>The table of the result.</summary>
        public ITable2 Table { get; set; }
    }

    /// <summary>A contour result.</summary>
    public class ContourResult : Objects.UserObject
    {
    }

    /// <summary>A vector result.</summary>
    public class VectorResult : Objects.UserObject
    {
    }

    /// <summary>A result of one value.</summary>
    public class SingleValueResult : Objects.UserObject
    {
    }
}

namespace Melmedex.Study.Core.Common.Locators.QuantityDependent
{
    /// <summary>A surface of one value of a quantity.</summary>
    public class IsoSurface : Objects.UserObject
    {
    }

    /// <summary>A stream line.</summary>
    public class StreamLine : Objects.UserObject
    {
    }
}

namespace Melmedex.Study.Core.Common.Locators.AnalyticGeometry
{
    /// <summary>A surface that caps an opening.</summary>
    public class CappingSurface : Objects.UserObject
    {
    }
}

namespace Melmedex.Study.Core.Common.Referencing
{
    /// <summary>A named set of locations.</summary>
    public class SelectionSet : Objects.UserObject
    {
    }
}

namespace Melmedex.Study.Core.Common.ReferenceFrames
{
    /// <summary>A reference frame.</summary>
    public class ReferenceFrame : Objects.UserObject
    {
    }
}

namespace Melmedex.Study.Services.Controls.Geometry
{
    /// <summary>A box primitive.</summary>
    public class PrimitiveBox : Study.Core.Objects.UserObject
    {
    }
}

namespace Melmedex.Study.Services.Controls.Meshing
{
    /// <summary>The meshing technologies.</summary>
    public enum MeshingTechnology
    {
        /// <summary>The standard technology.</summary>
        standard,

        /// <summary>Inflation first.</summary>
        inflationcentric
    }

    /// <summary>The meshing object of a meshing task.</summary>
    public class Meshing : Study.Core.Objects.UserObject
    {
        /// <summary>The technology the mesh is made with.</summary>
        public MeshingTechnology MeshingTechnologyType { get; set; }
    }
}
