// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// the helpers the generated serializers call (value conversion, reader movement, element names).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling
{
	public static class SerializationUtilities
	{
		/// <summary>
		/// Converts attribute text to a value of type T (invariant culture; enum names and booleans case-insensitive).
		/// Returns false when the text is not a valid T.
		/// </summary>
		public static bool TryGetValue<T>(string input, out T output)
		{
			output = default(T);
			if (input == null)
			{
				return false;
			}
			Type type = typeof(T);
			if (type == typeof(string))
			{
				output = (T)(object)input;
				return true;
			}
			try
			{
				if (type.IsEnum)
				{
					string text = input.Trim();
					if (text.Length == 0 || char.IsDigit(text[0]) || text[0] == '-' || text[0] == '+')
					{
						return false;
					}
					object value = Enum.Parse(type, text, true);
					output = (T)value;
					return true;
				}
				if (type == typeof(Guid))
				{
					output = (T)(object)new Guid(input);
					return true;
				}
				TypeConverter converter = TypeDescriptor.GetConverter(type);
				if (converter == null || !converter.CanConvertFrom(typeof(string)))
				{
					return false;
				}
				output = (T)converter.ConvertFromInvariantString(input.Trim());
				return true;
			}
			catch (Exception)
			{
				// Type converters wrap parse failures in a plain Exception.
				output = default(T);
				return false;
			}
		}

		/// <summary>The attribute text for a value (invariant culture; enum member names; True/False).</summary>
		public static string GetString<T>(SerializationContext serializationContext, T value)
		{
			object boxed = value;
			if (boxed == null)
			{
				return string.Empty;
			}
			string text = boxed as string;
			if (text != null)
			{
				return text;
			}
			if (boxed is Enum || boxed is bool)
			{
				return boxed.ToString();
			}
			IFormattable formattable = boxed as IFormattable;
			if (formattable != null)
			{
				return formattable.ToString(null, CultureInfo.InvariantCulture);
			}
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
			return converter.ConvertToInvariantString(boxed);
		}

		/// <summary>
		/// Attribute values come back from the XmlReader already unescaped (the writer escapes them once), so the text is
		/// returned as it is; null stays null.
		/// </summary>
		public static string UnescapeXmlString(string value)
		{
			return value;
		}

		/// <summary>
		/// Moves past the current node: an element with its whole subtree, or an end tag; then on to the next element or
		/// end tag (whitespace, text and comments are passed over).
		/// </summary>
		public static void Skip(XmlReader reader)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			if (reader.EOF)
			{
				return;
			}
			if (reader.NodeType == XmlNodeType.Element)
			{
				reader.Skip();
			}
			else
			{
				reader.Read();
			}
			MoveToNextTag(reader);
		}

		/// <summary>From an element's start tag to its first child element, or to its end tag when it has none.</summary>
		public static void SkipToFirstChild(XmlReader reader)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			if (reader.EOF)
			{
				return;
			}
			reader.Read();
			MoveToNextTag(reader);
		}

		internal static void MoveToNextTag(XmlReader reader)
		{
			while (!reader.EOF && reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement)
			{
				reader.Read();
			}
		}

		/// <summary>The element's name (its [ElementName] property) or, without one, its class name and Id.</summary>
		public static string GetElementName(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			foreach (PropertyInfo property in element.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.PropertyType == typeof(string) && property.GetIndexParameters().Length == 0
					&& property.IsDefined(typeof(ElementNameAttribute), true))
				{
					string name = property.GetValue(element, null) as string;
					if (!string.IsNullOrEmpty(name))
					{
						return name;
					}
				}
			}
			return string.Format(CultureInfo.CurrentCulture, "{0} {1}", element.GetDomainClass().Name, element.Id.ToString("D", CultureInfo.CurrentCulture));
		}
	}
}
