// Stand-in for the Visual Studio shell: the text templating service (STextTemplating / ITextTemplating), handing the
// work to Mono.TextTemplating's TemplateGenerator with the directive processors the loaded packages register
// ([ProvideDirectiveProcessor]); errors go to the error list.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Microsoft.VisualStudio;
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
		private TemplateErrors sessionErrors;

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
			sessionErrors = new TemplateErrors(serviceProvider);
		}

		public bool EndErrorSession()
		{
			bool hadErrors = sessionErrors != null && sessionErrors.HasErrors;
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

			TemplateErrors errors = sessionErrors ?? new TemplateErrors(serviceProvider);
			foreach (CompilerError error in generator.Errors)
			{
				if (callback != null)
				{
					callback.ErrorCallback(error.IsWarning, error.ErrorText, error.Line, error.Column);
				}
				errors.Add(error);
			}
			return output ?? string.Empty;
		}

		/// <summary>The template errors of one session, as error list items.</summary>
		private sealed class TemplateErrors
		{
			private readonly IServiceProvider serviceProvider;
			private IVsTaskList taskList;
			private uint cookie;
			private readonly List<ErrorListItem> items = new List<ErrorListItem>();

			public TemplateErrors(IServiceProvider serviceProvider)
			{
				this.serviceProvider = serviceProvider;
			}

			public bool HasErrors { get; private set; }

			public void Add(CompilerError error)
			{
				HasErrors |= !error.IsWarning;
				items.Add(new TemplateErrorItem(serviceProvider, error));
				if (taskList == null)
				{
					taskList = serviceProvider.GetService(typeof(SVsErrorList)) as IVsTaskList;
					if (taskList == null)
					{
						return;
					}
					taskList.RegisterTaskProvider(new Provider(items), out cookie);
				}
				taskList.RefreshTasks(cookie);
			}

			private sealed class Provider : IVsTaskProvider
			{
				private readonly List<ErrorListItem> items;

				public Provider(List<ErrorListItem> items)
				{
					this.items = items;
				}

				public int EnumTaskItems(out IVsEnumTaskItems ppenum)
				{
					ppenum = new Enumerator(items.ToArray());
					return VSConstants.S_OK;
				}

				int IVsTaskProvider.ImageList(out IntPtr phImageList) { throw new NotSupportedException(); }
				int IVsTaskProvider.SubcategoryList(uint cbstr, string[] rgbstr, out uint pcActual) { throw new NotSupportedException(); }
				int IVsTaskProvider.ReRegistrationKey(out string pbstrKey) { throw new NotSupportedException(); }
				int IVsTaskProvider.OnTaskListFinalRelease(IVsTaskList pTaskList) { throw new NotSupportedException(); }
			}

			private sealed class Enumerator : IVsEnumTaskItems
			{
				private readonly ErrorListItem[] items;
				private int position;

				public Enumerator(ErrorListItem[] items)
				{
					this.items = items;
				}

				public int Next(uint celt, IVsTaskItem[] rgelt, uint[] pceltFetched)
				{
					uint fetched = 0;
					while (fetched < celt && position < items.Length)
					{
						rgelt[fetched++] = items[position++];
					}
					if (pceltFetched != null && pceltFetched.Length > 0)
					{
						pceltFetched[0] = fetched;
					}
					return fetched == celt ? VSConstants.S_OK : VSConstants.S_FALSE;
				}

				public int Skip(uint celt)
				{
					position = (int)Math.Min(items.Length, position + celt);
					return VSConstants.S_OK;
				}

				public int Reset()
				{
					position = 0;
					return VSConstants.S_OK;
				}

				public int Clone(out IVsEnumTaskItems ppenum)
				{
					ppenum = new Enumerator(items) { position = position };
					return VSConstants.S_OK;
				}
			}
		}

		/// <summary>An error list entry for a template error.</summary>
		private sealed class TemplateErrorItem : ErrorListItem
		{
			private readonly CompilerError error;

			public TemplateErrorItem(IServiceProvider serviceProvider, CompilerError error)
				: base(serviceProvider)
			{
				this.error = error;
			}

			public override string Text
			{
				get { return error.ErrorText; }
			}

			public override VSTASKCATEGORY Category
			{
				get { return VSTASKCATEGORY.CAT_BUILDCOMPILE; }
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
