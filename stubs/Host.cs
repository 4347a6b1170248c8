// Stand-in for the host application (not the host itself): the framework context that holds the open
// project, and the renderer's scene selection, which the start sets.
using Melmedex.Core.Commands;
using Melmedex.Study.Addin.GraphicsInterface.Interfaces;
using Melmedex.Study.Core.Common.State;

namespace Melmedex.Study.Addin.Core
{
    /// <summary>
    /// The application's framework context.
    /// </summary>
    public class AimFrameworkContext
    {
        /// <summary>The application's instance.</summary>
        public static AimFrameworkContext Instance { get; } = new AimFrameworkContext();

        /// <summary>The context of the open project.</summary>
        public DataContext Context { get; set; }
    }
}

namespace Melmedex.Study.Addin.GraphicsInterface.Interfaces
{
    /// <summary>
    /// The renderer's interfaces.
    /// </summary>
    public interface IGraphicsInterfaceStore
    {
        /// <summary>The selection of the viewer (null for the current one).</summary>
        ISelectionController GetSelectionInterface(object viewer);
    }

    /// <summary>
    /// The selection of a viewer.
    /// </summary>
    public interface ISelectionController
    {
        /// <summary>What is selected in the scene, or null.</summary>
        LocationSet GetCurrentSelection();
    }
}

namespace Melmedex.Study.Addin.GraphicsInterface
{
    /// <summary>
    /// Access to the renderer: one scene whose current selection the start sets.
    /// </summary>
    public static class GraphicsInterface
    {
        /// <summary>What is selected in the scene, or null.</summary>
        public static LocationSet CurrentSelection { get; set; }

        /// <summary>The renderer's interfaces.</summary>
        public static IGraphicsInterfaceStore GetGraphicsInterfaceStore()
        {
            return Scene.Instance;
        }

        private sealed class Scene : IGraphicsInterfaceStore, ISelectionController
        {
            internal static readonly Scene Instance = new Scene();

            public ISelectionController GetSelectionInterface(object viewer)
            {
                return this;
            }

            public LocationSet GetCurrentSelection()
            {
                return CurrentSelection;
            }
        }
    }
}
