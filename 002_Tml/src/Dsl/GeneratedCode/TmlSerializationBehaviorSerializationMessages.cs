#pragma warning disable 1591

namespace Caldetix.Studio.Tml
{
	#region TmlSerializationBehaviorSerializationMessages
	/// <summary>
	/// Utility class to provide serialization error/warning messages to the serializers of the Tml domain model.
	/// Every message carries the file being read or written and, when the reader knows it, the line and column.
	/// </summary>
	public static class TmlSerializationBehaviorSerializationMessages
	{
		#region Base messages
		/// <summary>
		/// Adds a message to the serialization result of the context, with the position of the reader when it has line information.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader positioned at the element the message is about; may be null.</param>
		/// <param name="kind">Kind of the message; an error makes the serialization fail.</param>
		/// <param name="message">Text of the message.</param>
		private static void AddMessage(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::Microsoft.VisualStudio.Modeling.SerializationMessageKind kind, string message)
		{
			#region Check Parameters
			global::System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new global::System.ArgumentNullException("serializationContext");
			#endregion

			int line = 0;
			int column = 0;
			global::System.Xml.IXmlLineInfo lineInfo = reader as global::System.Xml.IXmlLineInfo;
			if (lineInfo != null && lineInfo.HasLineInfo())
			{
				line = lineInfo.LineNumber;
				column = lineInfo.LinePosition;
			}
			serializationContext.Result.AddMessage(new global::Microsoft.VisualStudio.Modeling.SerializationMessage(kind, message, serializationContext.Location, line, column));
		}

		private static string Format(string format, params object[] args)
		{
			return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, format, args);
		}
		#endregion

		#region Reading messages
		/// <summary>
		/// A link element (full form) wraps no role player: the relationship is dangling.
		/// </summary>
		public static void DanglingRelationship(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, string relationshipName)
		{
			AddMessage(serializationContext, reader, global::Microsoft.VisualStudio.Modeling.SerializationMessageKind.Error,
				Format("The relationship '{0}' has no role player: it cannot be read.", relationshipName));
		}

		/// <summary>
		/// A reference was written as a bare moniker where the full form (link element wrapping the moniker) is expected.
		/// </summary>
		public static void ExpectingFullFormRelationship(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::System.Type relationshipType)
		{
			AddMessage(serializationContext, reader, global::Microsoft.VisualStudio.Modeling.SerializationMessageKind.Warning,
				Format("The element '{0}' was found where a '{1}' relationship in full form was expected; it was read as a short-form reference.", reader != null ? reader.LocalName : string.Empty, relationshipType != null ? relationshipType.Name : string.Empty));
		}

		/// <summary>
		/// An embedding was written in full form (link element) where the short form (role player element) is expected.
		/// </summary>
		public static void ExpectingShortFormRelationship(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::System.Type relationshipType)
		{
			AddMessage(serializationContext, reader, global::Microsoft.VisualStudio.Modeling.SerializationMessageKind.Warning,
				Format("The element '{0}' writes the '{1}' relationship in full form where the short form is expected; it was read anyway.", reader != null ? reader.LocalName : string.Empty, relationshipType != null ? relationshipType.Name : string.Empty));
		}

		/// <summary>
		/// An attribute value could not be converted to the property type; the value was ignored and the property keeps its value.
		/// </summary>
		public static void IgnoredPropertyValue(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, string propertyName, global::System.Type propertyType, string value)
		{
			AddMessage(serializationContext, reader, global::Microsoft.VisualStudio.Modeling.SerializationMessageKind.Warning,
				Format("The value '{0}' of '{1}' is not a valid {2}; it was ignored.", value, propertyName, propertyType != null ? propertyType.Name : string.Empty));
		}

		/// <summary>
		/// An attribute value that the element cannot do without (Id, moniker) is invalid.
		/// </summary>
		public static void InvalidPropertyValue(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, string propertyName, global::System.Type propertyType, string value)
		{
			AddMessage(serializationContext, reader, global::Microsoft.VisualStudio.Modeling.SerializationMessageKind.Error,
				Format("The value '{0}' of '{1}' is not a valid {2}.", value, propertyName, propertyType != null ? propertyType.Name : string.Empty));
		}

		/// <summary>
		/// An element that should carry an Id has none; a new Id was given to it.
		/// </summary>
		public static void MissingId(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, global::System.Guid newId)
		{
			AddMessage(serializationContext, reader, global::Microsoft.VisualStudio.Modeling.SerializationMessageKind.Warning,
				Format("The element '{0}' has no Id; the new Id {1} was given to it.", reader != null ? reader.LocalName : string.Empty, newId.ToString("D", global::System.Globalization.CultureInfo.CurrentCulture)));
		}

		/// <summary>
		/// A moniker element lacks the attribute that names its target.
		/// </summary>
		public static void MissingMoniker(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader, string monikerAttributeName)
		{
			AddMessage(serializationContext, reader, global::Microsoft.VisualStudio.Modeling.SerializationMessageKind.Error,
				Format("The moniker element '{0}' has no '{1}' attribute.", reader != null ? reader.LocalName : string.Empty, monikerAttributeName));
		}

		/// <summary>
		/// An element that no serializer expects at this place; it is skipped.
		/// </summary>
		public static void UnexpectedXmlElement(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, global::System.Xml.XmlReader reader)
		{
			AddMessage(serializationContext, reader, global::Microsoft.VisualStudio.Modeling.SerializationMessageKind.Warning,
				Format("Unexpected element '{0}'; it was skipped.", reader != null ? reader.LocalName : string.Empty));
		}
		#endregion

		#region Writing messages
		/// <summary>
		/// An element of a class that cannot be referenced was asked to write a moniker.
		/// </summary>
		public static void CannotMonikerizeElement(global::Microsoft.VisualStudio.Modeling.SerializationContext serializationContext, string elementName)
		{
			AddMessage(serializationContext, null, global::Microsoft.VisualStudio.Modeling.SerializationMessageKind.Error,
				Format("An element of '{0}' cannot be written as a moniker.", elementName));
		}
		#endregion
	}
	#endregion
}
#pragma warning restore 1591
