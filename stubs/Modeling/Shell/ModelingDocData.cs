// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Shell:
// ModelingDocData (a model document: its Store, root element, views and error list items).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	/// <summary>
	/// The data of an open model file: a Store made from the document's domain models (with the package's
	/// services), the root element, the views showing it and the file's entries in the error list.
	/// </summary>
	public abstract class ModelingDocData : DocData
	{
		private Store store;
		private ModelElement rootElement;
		private ErrorListTaskProvider errorList;
		private readonly List<ModelingDocView> views = new List<ModelingDocView>();
		private bool loaded;

		protected ModelingDocData(IServiceProvider serviceProvider, Guid editorFactoryId)
			: base(serviceProvider, editorFactoryId)
		{
		}

		/// <summary>The store holding the document's model (made on first use).</summary>
		public Store Store
		{
			get
			{
				if (store == null)
				{
					store = new Store(this.ServiceProvider, GetDomainModels().ToArray());
					store.TransactionCommitted += OnTransactionCommitted;
				}
				return store;
			}
		}

		/// <summary>A change committed to the model makes the document dirty.</summary>
		private void OnTransactionCommitted(object sender, TransactionEventArgs e)
		{
			if (!IsDirty)
			{
				IsDirty = true;
				MarkDocumentChangedForBackup();
			}
		}

		/// <summary>The root element of the model, once loaded.</summary>
		public ModelElement RootElement
		{
			get { return rootElement; }
		}

		/// <summary>The domain models the store is made from.</summary>
		protected virtual IList<Type> GetDomainModels()
		{
			return new Type[0];
		}

		/// <summary>The model as it would be written to its file.</summary>
		protected virtual string SerializedModel
		{
			get { return string.Empty; }
		}

		protected void SetRootElement(ModelElement rootElement)
		{
			this.rootElement = rootElement;
		}

		private ErrorListTaskProvider ErrorList
		{
			get
			{
				if (errorList == null)
				{
					errorList = new ErrorListTaskProvider(this.ServiceProvider);
				}
				return errorList;
			}
		}

		protected void AddErrorListItem(ErrorListItem item)
		{
			ErrorList.Add(item);
		}

		protected void SuspendErrorListRefresh()
		{
			ErrorList.SuspendRefresh();
		}

		protected void ResumeErrorListRefresh()
		{
			ErrorList.ResumeRefresh();
		}

		internal void AddView(ModelingDocView view)
		{
			views.Add(view);
			if (loaded)
			{
				view.InitializeView();
			}
		}

		internal void RemoveView(ModelingDocView view)
		{
			views.Remove(view);
		}

		/// <summary>After loading, each view loads (LoadView).</summary>
		protected override void OnDocumentLoaded(EventArgs e)
		{
			base.OnDocumentLoaded(e);
			loaded = true;
			foreach (ModelingDocView view in views.ToArray())
			{
				view.InitializeView();
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					foreach (ModelingDocView view in views.ToArray())
					{
						view.Dispose();
					}
					views.Clear();
					if (errorList != null)
					{
						errorList.Dispose();
						errorList = null;
					}
					if (store != null)
					{
						store.TransactionCommitted -= OnTransactionCommitted;
						store.Dispose();
						store = null;
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
	}
}
