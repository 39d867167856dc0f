// Stand-in for the Visual Studio shell: the text templating service (STextTemplating / ITextTemplating), handing the
// work to Mono.TextTemplating's TemplateGenerator with the directive processors the loaded packages register
// ([ProvideDirectiveProcessor]); errors go to the error list.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextTemplating.VSHost;
using Mono.TextTemplating;

namespace VisualStudio.StandIn
{
	/// <summary>Transforms text templates with Mono.TextTemplating.</summary>
	public sealed class TextTemplatingService : ITextTemplating
	{
		private readonly IServiceProvider serviceProvider;
		private readonly Dictionary<string, Type> directiveProcessors = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		private ErrorListTaskProvider sessionErrors;
		private bool sessionHadErrors;

		internal TextTemplatingService(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
		}

		/// <summary>Registers a directive processor under its name.</summary>
		public void AddDirectiveProcessor(string name, Type processorType)
		{
			directiveProcessors[name] = processorType;
		}

		public void BeginErrorSession()
		{
			sessionErrors = new ErrorListTaskProvider(serviceProvider);
			sessionHadErrors = false;
		}

		public bool EndErrorSession()
		{
			bool hadErrors = sessionErrors != null && sessionHadErrors;
			sessionErrors = null;
			return hadErrors;
		}

		public string ProcessTemplate(string inputFile, string content, ITextTemplatingCallback callback, IVsHierarchy hierarchy)
		{
			TemplateGenerator generator = new TemplateGenerator();
			foreach (KeyValuePair<string, Type> processor in directiveProcessors)
			{
				generator.AddDirectiveProcessor(processor.Key, processor.Value.FullName, processor.Value.Assembly.Location);
				generator.Refs.Add(processor.Value.Assembly.Location);
			}
			string outputFile = inputFile;
			string output;
			generator.ProcessTemplate(inputFile, content, ref outputFile, out output);

			// The errors of a session are listed together; outside a session, each template's errors on their own.
			ErrorListTaskProvider errors = sessionErrors ?? new ErrorListTaskProvider(serviceProvider);
			foreach (CompilerError error in generator.Errors)
			{
				sessionHadErrors |= !error.IsWarning;
				errors.Add(new TemplateErrorItem(error));
			}
			return output ?? string.Empty;
		}

		/// <summary>An error list entry for a template error.</summary>
		private sealed class TemplateErrorItem : ErrorListItem
		{
			private readonly CompilerError error;

			public TemplateErrorItem(CompilerError error)
			{
				this.error = error;
			}

			public override string Text
			{
				get { return error.ErrorText; }
			}

			public override __VSERRORCATEGORY ErrorCategory
			{
				get { return error.IsWarning ? __VSERRORCATEGORY.EC_WARNING : __VSERRORCATEGORY.EC_ERROR; }
			}

			public override string Document
			{
				get { return error.FileName ?? string.Empty; }
			}

			public override int Line
			{
				get { return Math.Max(0, error.Line - 1); }
			}

			public override int Column
			{
				get { return Math.Max(0, error.Column - 1); }
			}
		}
	}
}
