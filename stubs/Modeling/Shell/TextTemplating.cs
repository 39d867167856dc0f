// Stand-in for the Visual Studio text templating service interfaces (Microsoft.VisualStudio.TextTemplating.VSHost:
// ITextTemplating, STextTemplating, ITextTemplatingCallback), which no served package holds. The shell stand-in
// implements the service over Mono.TextTemplating.
using System;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.TextTemplating.VSHost
{
	/// <summary>The service type under which the shell offers ITextTemplating.</summary>
	public interface STextTemplating
	{
	}

	/// <summary>Receives the errors of a transformation (the callers pass none: errors go to the error list).</summary>
	public interface ITextTemplatingCallback
	{
	}

	/// <summary>Transforms text templates.</summary>
	public interface ITextTemplating
	{
		/// <summary>Starts collecting the errors of the following transformations in one session.</summary>
		void BeginErrorSession();

		/// <summary>Ends the error session; true when errors were reported during it.</summary>
		bool EndErrorSession();

		/// <summary>Transforms a template's text (inputFile names it, for includes and relative paths); returns the output.</summary>
		string ProcessTemplate(string inputFile, string content, ITextTemplatingCallback callback, IVsHierarchy hierarchy);
	}
}
