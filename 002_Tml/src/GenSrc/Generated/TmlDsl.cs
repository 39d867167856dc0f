#pragma warning disable 1572, 1573, 1591


namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// A static helper class for shapes
	/// </summary>
	public class ShapeHelper
	{
		/// <summary>
		/// a helper to force an update of shape's associated property value when we have a "copy/paste" operation
		/// since in "copy/paste" case DSL does not call the actual property value setter and just sets
		/// the underlying value in the store
		/// </summary>
		/// <param name="propertyName"></param>
		public static void ForceAssociatedPropertyValueUpdate(global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape shape, string propertyName)
		{
			global::Microsoft.VisualStudio.Modeling.ModelElement element = shape.Subject;
			if (null == element)
			{
				throw new global::System.ArgumentNullException("element");
			}
			// also during the undo/redo operations, the actual value setter is called, thus we don't want
			// to ovverride the callback, it will only confuse the serializer and the shapes will not get
			// notified of the property change
			if (!element.Store.InUndoRedoOrRollback)
			{
				// The lookup includes base classes. An unknown property name does nothing.
				global::Microsoft.VisualStudio.Modeling.DomainPropertyInfo property = element.GetDomainClass().FindDomainProperty(propertyName, true);
				if (null != property)
				{
					using (global::Microsoft.VisualStudio.Modeling.Transaction t = element.Store.TransactionManager.BeginTransaction("Forcing Property Update"))
					{
						// The handler's non-public change notifier is invoked by reflection, with
						// the current value passed as both old and new. This makes listeners and
						// the serializer see a change without altering the stored value.
						global::System.Reflection.MethodInfo changeMethod = property.ValueHandler.GetType().GetMethod("InternalNotifyValueChange",
							global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.FlattenHierarchy);
						changeMethod.Invoke(property.ValueHandler, new global::System.Object[3] { element,
								property.GetValue(element), property.GetValue(element) });
						t.Commit();
					}
				}
			}
		}
	}
}
