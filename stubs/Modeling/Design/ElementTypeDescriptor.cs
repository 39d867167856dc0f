// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Design:
// how a model element, and a shape by the element it presents, is described to a property grid: by its domain
// properties, named, described and sorted by their resource attributes; each value set in a transaction of its own,
// and a value the element rejects shown in a message box (Mono's PropertyGrid does not show it).
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Design
{
	/// <summary>Gives a model element (or a shape, for its model element) an ElementTypeDescriptor.</summary>
	public class ElementTypeDescriptionProvider : TypeDescriptionProvider
	{
		public ElementTypeDescriptionProvider()
			: base(TypeDescriptor.GetProvider(typeof(object)))
		{
		}

		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			if (instance == null)
			{
				return base.GetTypeDescriptor(objectType, instance);
			}
			ModelElement element = ElementPropertyDescriptor.ElementOf(instance);
			return new ElementTypeDescriptor(element != null && !element.IsDeleted ? element : null);
		}
	}

	/// <summary>Describes a model element by its domain properties (none for a deleted element).</summary>
	public class ElementTypeDescriptor : CustomTypeDescriptor
	{
		private readonly ModelElement element;

		public ElementTypeDescriptor(ModelElement element)
		{
			this.element = element;
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
			if (this.element != null)
			{
				foreach (DomainPropertyInfo property in this.element.GetDomainClass().AllDomainProperties)
				{
					if (property.ClrProperty != null)
					{
						properties.Add(new ElementPropertyDescriptor(property));
					}
				}
			}
			return new PropertyDescriptorCollection(properties.ToArray());
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return this.GetProperties();
		}

		public override object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this.element;
		}
	}

	/// <summary>A domain property of a model element; a calculated or [ReadOnly] property is read-only.</summary>
	public class ElementPropertyDescriptor : PropertyDescriptor
	{
		private readonly DomainPropertyInfo domainProperty;

		public ElementPropertyDescriptor(DomainPropertyInfo domainProperty)
			: base(domainProperty.Name, Attribute.GetCustomAttributes(domainProperty.ClrProperty))
		{
			this.domainProperty = domainProperty;
		}

		/// <summary>The model element of a component: the element itself, or the one a shape presents.</summary>
		internal static ModelElement ElementOf(object component)
		{
			PresentationElement presentation = component as PresentationElement;
			return presentation != null ? presentation.Subject : component as ModelElement;
		}

		public override Type ComponentType
		{
			get { return this.domainProperty.DomainClass.ImplementationClass; }
		}

		public override Type PropertyType
		{
			get { return this.domainProperty.ClrProperty.PropertyType; }
		}

		public override bool IsReadOnly
		{
			get { return this.domainProperty.Kind == DomainPropertyKind.Calculated || !this.domainProperty.ClrProperty.CanWrite || this.Attributes.Contains(ReadOnlyAttribute.Yes); }
		}

		public override object GetValue(object component)
		{
			return this.domainProperty.GetValue(ElementOf(component));
		}

		/// <summary>Sets the value in a transaction; a value the element rejects is rolled back and its message shown.</summary>
		public override void SetValue(object component, object value)
		{
			ModelElement element = ElementOf(component);
			try
			{
				using (Transaction transaction = element.Store.TransactionManager.BeginTransaction("Set " + this.DisplayName))
				{
					this.domainProperty.SetValue(element, value);
					transaction.Commit();
				}
			}
			catch (Exception x)
			{
				PackageUtility.ShowMessageBox(element.Store, x.Message, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST, OLEMSGICON.OLEMSGICON_CRITICAL);
				return;
			}
			this.OnValueChanged(component, EventArgs.Empty);
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}
