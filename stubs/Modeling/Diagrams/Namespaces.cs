// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime): the namespaces
// Microsoft.VisualStudio.Modeling.Diagrams.GraphObject and .ExtensionEnablement, which the project's shape files
// import with `using` without using any type of them. A namespace exists in an assembly through a type in it.
namespace Microsoft.VisualStudio.Modeling.Diagrams.GraphObject
{
	internal static class NamespaceMarker
	{
	}
}

namespace Microsoft.VisualStudio.Modeling.Diagrams.ExtensionEnablement
{
	internal static class NamespaceMarker
	{
	}
}
