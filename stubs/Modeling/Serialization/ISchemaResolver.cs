// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// finds the XML schema files for a target namespace, so that a load can validate the file against them.
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Modeling
{
	public interface ISchemaResolver
	{
		/// <summary>Paths of the schema files for the namespace (empty when none is known).</summary>
		IList<string> ResolveSchema(string targetNamespace);
	}
}
