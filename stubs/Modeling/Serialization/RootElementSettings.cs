// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// what the root element of a file carries when written (schema namespace, dslVersion).
using System;

namespace Microsoft.VisualStudio.Modeling
{
	public sealed class RootElementSettings
	{
		public RootElementSettings()
		{
		}

		public string SchemaTargetNamespace { get; set; }

		public Version Version { get; set; }
	}
}
