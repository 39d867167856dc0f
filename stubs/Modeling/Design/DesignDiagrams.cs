// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime): the namespace
// Microsoft.VisualStudio.Modeling.Design.Diagrams, which the project's code imports (a using directive in
// Visualize/DomainModels/TransferShapeSerializers.cs) without naming any type of it. A namespace exists in an
// assembly only through a type declared in it.
namespace Microsoft.VisualStudio.Modeling.Design.Diagrams
{
	internal static class NamespaceMarker
	{
	}
}
