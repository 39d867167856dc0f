// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// domain property value handlers (the generated handlers derive from these) and their change notifications.
using System;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Gets and sets one domain property of elements.</summary>
	public abstract partial class DomainPropertyValueHandler
	{
		public abstract Guid DomainPropertyId { get; }

		internal virtual bool IsCalculated
		{
			get { return false; }
		}

		internal abstract object GetValueAsObject(ModelElement element);

		internal abstract void SetValueAsObject(ModelElement element, object value);
	}

	/// <summary>Typed handler: the generated subclasses keep the value; ValueChanging/ValueChanged notify the store.</summary>
	public abstract partial class DomainPropertyValueHandler<TElement, TValue> : DomainPropertyValueHandler where TElement : ModelElement
	{
		protected DomainPropertyValueHandler()
		{
		}

		public abstract TValue GetValue(TElement element);

		public abstract void SetValue(TElement element, TValue newValue);

		internal override object GetValueAsObject(ModelElement element)
		{
			return this.GetValue((TElement)element);
		}

		internal override void SetValueAsObject(ModelElement element, object value)
		{
			this.SetValue((TElement)element, value == null ? default(TValue) : (TValue)value);
		}

		/// <summary>Called by SetValue before the value is stored.</summary>
		protected void ValueChanging(TElement element, TValue oldValue, TValue newValue)
		{
			this.OnValueChanging(element, oldValue, newValue);
		}

		/// <summary>Called by SetValue after the value is stored: records it for rollback, then notifies.</summary>
		protected void ValueChanged(TElement element, TValue oldValue, TValue newValue)
		{
			Store store = element.Store;
			if (store != null && !store.InUndoRedoOrRollback)
			{
				store.LogUndo(delegate { this.SetValueAsObject(element, oldValue); });
			}
			this.OnValueChanged(element, oldValue, newValue);
			if (store != null && !store.InUndoRedoOrRollback)
			{
				DomainPropertyInfo property = store.DomainDataDirectory.FindDomainProperty(this.DomainPropertyId);
				if (property != null)
				{
					store.OnPropertyChanged(element, property, newValue);
				}
			}
		}

		/// <summary>Raises the change notification (rules and events) without changing the value.</summary>
		internal void InternalNotifyValueChange(TElement element, TValue oldValue, TValue newValue)
		{
			Store store = element.Store;
			DomainPropertyInfo property = store.DomainDataDirectory.FindDomainProperty(this.DomainPropertyId);
			if (property != null && !store.InUndoRedoOrRollback)
			{
				store.OnPropertyChanged(element, property, newValue);
			}
		}

		protected virtual void OnValueChanging(TElement element, TValue oldValue, TValue newValue)
		{
		}

		protected virtual void OnValueChanged(TElement element, TValue oldValue, TValue newValue)
		{
		}
	}

	/// <summary>Handler of a read-only property whose value is computed by GetValue.</summary>
	public abstract partial class CalculatedPropertyValueHandler<TElement, TValue> : DomainPropertyValueHandler<TElement, TValue> where TElement : ModelElement
	{
		protected CalculatedPropertyValueHandler()
		{
		}

		public override void SetValue(TElement element, TValue newValue)
		{
			throw new InvalidOperationException("A calculated domain property cannot be set.");
		}

		internal override bool IsCalculated
		{
			get { return true; }
		}
	}
}
