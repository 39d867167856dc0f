// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Diagrams:
// the base serializers of shapes and connectors. They read and write what every shape has: its element's moniker,
// its child shapes (<nestedChildShapes>, <relativeChildShapes>), a node's absoluteBounds, a connector's edgePoints,
// fixedFrom/fixedTo and end shapes (<nodes>).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	/// <summary>Base serializer of shapes: subject moniker and child shapes.</summary>
	public abstract class ShapeElementSerializer : DomainClassXmlSerializer
	{
		private Dictionary<string, DomainClassXmlSerializer> shapeTags;
		private Dictionary<string, DomainClassXmlSerializer> shapeMonikerTags;
		private Dictionary<string, DomainClassXmlSerializer> subjectMonikerTags;

		protected ShapeElementSerializer()
		{
		}

		/// <summary>Reads the child elements a shape has: its element's moniker and its child shapes.</summary>
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			ShapeElement shape = element as ShapeElement;
			if (shape == null)
			{
				return;
			}
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				if (!this.ReadChildElement(serializationContext, shape, reader))
				{
					return;
				}
			}
		}

		/// <summary>Reads one child element of the shape; false if it is not one a shape has.</summary>
		internal virtual bool ReadChildElement(SerializationContext serializationContext, ShapeElement shape, XmlReader reader)
		{
			this.BuildLookupTables(serializationContext, shape.Partition);
			string name = reader.LocalName;
			if (name == "nestedChildShapes" || name == "relativeChildShapes")
			{
				this.ReadChildShapes(serializationContext, shape, reader, name == "relativeChildShapes");
				return true;
			}
			DomainClassXmlSerializer subjectSerializer;
			if (this.subjectMonikerTags.TryGetValue(name, out subjectSerializer))
			{
				Moniker moniker = subjectSerializer.TryCreateMonikerInstance(serializationContext, reader, shape, PresentationViewsSubject.DomainClassId, shape.Partition);
				if (moniker != null)
				{
					new PresentationViewsSubject(shape.Partition,
						new RoleAssignment(PresentationViewsSubject.SubjectDomainRoleId, moniker),
						new RoleAssignment(PresentationViewsSubject.PresentationDomainRoleId, shape));
				}
				SerializationUtilities.Skip(reader);
				return true;
			}
			return false;
		}

		private void ReadChildShapes(SerializationContext serializationContext, ShapeElement parent, XmlReader reader, bool relative)
		{
			if (reader.IsEmptyElement)
			{
				SerializationUtilities.Skip(reader);
				return;
			}
			SerializationUtilities.SkipToFirstChild(reader);
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer serializer;
				ShapeElement child = null;
				if (this.shapeTags.TryGetValue(reader.LocalName, out serializer))
				{
					child = serializer.TryCreateInstance(serializationContext, reader, parent.Partition) as ShapeElement;
				}
				if (child == null)
				{
					Warn(serializationContext, reader, "Unexpected element <" + reader.LocalName + "> among the child shapes: skipped.");
					SerializationUtilities.Skip(reader);
					continue;
				}
				serializer.Read(serializationContext, child, reader);
				if (relative)
				{
					parent.AddRelativeChild(child);
				}
				else
				{
					parent.AddNestedChild(child);
				}
			}
			SerializationUtilities.Skip(reader);
			Diagram diagram = parent as Diagram;
			if (diagram != null)
			{
				BinaryLinkShapeBase.ResolvePendingEnds(diagram);
			}
		}

		/// <summary>Writes the shape's element's moniker and its child shapes.</summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			ShapeElement shape = element as ShapeElement;
			if (shape == null)
			{
				return;
			}
			DomainXmlSerializerDirectory directory = serializationContext.Directory;
			ModelElement subject = shape.ModelElement;
			if (subject != null && !(shape is LinkShape))
			{
				DomainClassXmlSerializer subjectSerializer = FindSerializer(directory, subject);
				if (subjectSerializer != null)
				{
					DomainRelationshipXmlSerializer relationshipSerializer = directory.GetSerializer(PresentationViewsSubject.DomainClassId) as DomainRelationshipXmlSerializer;
					subjectSerializer.WriteMoniker(serializationContext, subject, writer, shape, relationshipSerializer);
				}
			}
			List<ShapeElement> nested = new List<ShapeElement>();
			foreach (ShapeElement child in shape.NestedChildShapes)
			{
				if (!(child is LinkShape)) nested.Add(child);
			}
			foreach (ShapeElement child in shape.NestedChildShapes)
			{
				if (child is LinkShape) nested.Add(child);
			}
			WriteChildShapes(serializationContext, "nestedChildShapes", nested, writer);
			WriteChildShapes(serializationContext, "relativeChildShapes", shape.RelativeChildShapes, writer);
		}

		private static void WriteChildShapes(SerializationContext serializationContext, string tag, IList<ShapeElement> children, XmlWriter writer)
		{
			List<KeyValuePair<ShapeElement, DomainClassXmlSerializer>> written = new List<KeyValuePair<ShapeElement, DomainClassXmlSerializer>>();
			foreach (ShapeElement child in children)
			{
				DomainClassXmlSerializer serializer = child.IsDeleted ? null : FindSerializer(serializationContext.Directory, child);
				if (serializer != null)
				{
					written.Add(new KeyValuePair<ShapeElement, DomainClassXmlSerializer>(child, serializer));
				}
			}
			if (written.Count == 0)
			{
				return;
			}
			writer.WriteStartElement(tag);
			foreach (KeyValuePair<ShapeElement, DomainClassXmlSerializer> pair in written)
			{
				if (serializationContext.Result.Failed)
				{
					break;
				}
				pair.Value.Write(serializationContext, pair.Key, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>The serializer of the element's class, else of its nearest base class that has one.</summary>
		internal static DomainClassXmlSerializer FindSerializer(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			for (DomainClassInfo info = element.GetDomainClass(); info != null; info = info.BaseDomainClass)
			{
				DomainClassXmlSerializer serializer = directory.GetSerializer(info.Id);
				if (serializer != null)
				{
					return serializer;
				}
			}
			return null;
		}

		/// <summary>The serializer of the shape class whose moniker tag is the given one, or null.</summary>
		internal DomainClassXmlSerializer FindShapeMonikerSerializer(SerializationContext serializationContext, Partition partition, string monikerTagName)
		{
			this.BuildLookupTables(serializationContext, partition);
			DomainClassXmlSerializer serializer;
			return this.shapeMonikerTags.TryGetValue(monikerTagName, out serializer) ? serializer : null;
		}

		private void BuildLookupTables(SerializationContext serializationContext, Partition partition)
		{
			if (this.shapeTags != null)
			{
				return;
			}
			this.shapeTags = new Dictionary<string, DomainClassXmlSerializer>(StringComparer.Ordinal);
			this.shapeMonikerTags = new Dictionary<string, DomainClassXmlSerializer>(StringComparer.Ordinal);
			this.subjectMonikerTags = new Dictionary<string, DomainClassXmlSerializer>(StringComparer.Ordinal);
			foreach (DomainClassInfo info in partition.DomainDataDirectory.DomainClasses)
			{
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(info.Id);
				if (serializer == null)
				{
					continue;
				}
				if (info.IsDerivedFrom(ShapeElement.DomainClassId))
				{
					if (!info.ImplementationClass.IsAbstract && !string.IsNullOrEmpty(serializer.XmlTagName))
					{
						this.shapeTags[serializer.XmlTagName] = serializer;
					}
					if (!string.IsNullOrEmpty(serializer.MonikerTagName))
					{
						this.shapeMonikerTags[serializer.MonikerTagName] = serializer;
					}
				}
				else if (!string.IsNullOrEmpty(serializer.MonikerTagName) && !(serializer is DomainRelationshipXmlSerializer))
				{
					this.subjectMonikerTags[serializer.MonikerTagName] = serializer;
				}
			}
		}

		internal static void Warn(SerializationContext serializationContext, XmlReader reader, string message)
		{
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Warning, message,
				serializationContext.Location, lineInfo != null ? lineInfo.LineNumber : 0, lineInfo != null ? lineInfo.LinePosition : 0));
		}

		internal static string FormatNumber(double value)
		{
			return Math.Round(value, 6).ToString("R", CultureInfo.InvariantCulture);
		}

		internal static bool TryParseNumber(string text, out double value)
		{
			return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}
	}

	/// <summary>Serializer of node shapes: adds the absoluteBounds attribute ("x, y, width, height" in inches).</summary>
	public class NodeShapeSerializer : ShapeElementSerializer
	{
		public NodeShapeSerializer()
		{
		}

		public override string XmlTagName
		{
			get { return string.Empty; }
		}

		public override string MonikerTagName
		{
			get { return string.Empty; }
		}

		public override string MonikerAttributeName
		{
			get { return string.Empty; }
		}

		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			NodeShape shape = element as NodeShape;
			string value = reader.GetAttribute("absoluteBounds");
			if (shape == null || value == null)
			{
				return;
			}
			string[] parts = value.Split(',');
			double x, y, width, height;
			if (parts.Length == 4 && TryParseNumber(parts[0], out x) && TryParseNumber(parts[1], out y)
				&& TryParseNumber(parts[2], out width) && TryParseNumber(parts[3], out height))
			{
				shape.AbsoluteBounds = new RectangleD(x, y, width, height);
			}
			else
			{
				Warn(serializationContext, reader, "Ignored absoluteBounds value '" + value + "'.");
			}
		}

		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			NodeShape shape = element as NodeShape;
			if (shape != null)
			{
				RectangleD bounds = shape.AbsoluteBounds;
				writer.WriteAttributeString("absoluteBounds", string.Join(", ", new string[]
				{
					FormatNumber(bounds.X), FormatNumber(bounds.Y), FormatNumber(bounds.Width), FormatNumber(bounds.Height),
				}));
			}
		}

		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);
			if (!reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						Warn(serializationContext, reader, "Unexpected element <" + reader.LocalName + ">: skipped.");
						SerializationUtilities.Skip(reader);
					}
				}
			}
			SerializationUtilities.Skip(reader);
		}

		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return null;
		}

		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return null;
		}

		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			writer.WriteStartElement(this.XmlTagName);
			this.WritePropertiesAsAttributes(serializationContext, element, writer);
			this.WriteElements(serializationContext, element, writer);
			writer.WriteEndElement();
		}

		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
		}

		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return element.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Serializer of connectors between two node shapes: edgePoints ("[(x : y); (x : y)]"), fixedFrom, fixedTo and
	/// the end shapes' monikers in &lt;nodes&gt; (source first).
	/// </summary>
	public abstract class BinaryLinkShapeSerializer : ShapeElementSerializer
	{
		protected BinaryLinkShapeSerializer()
		{
		}

		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			BinaryLinkShapeBase link = element as BinaryLinkShapeBase;
			if (link == null)
			{
				return;
			}
			string value = reader.GetAttribute("edgePoints");
			if (value != null)
			{
				List<PointD> points = ParseEdgePoints(value);
				if (points != null)
				{
					link.SetEdgePoints(points);
				}
				else
				{
					Warn(serializationContext, reader, "Ignored edgePoints value '" + value + "'.");
				}
			}
			string fixedFrom = reader.GetAttribute("fixedFrom");
			if (fixedFrom != null) link.FixedFrom = fixedFrom;
			string fixedTo = reader.GetAttribute("fixedTo");
			if (fixedTo != null) link.FixedTo = fixedTo;
		}

		private static List<PointD> ParseEdgePoints(string text)
		{
			string body = text.Trim();
			if (!body.StartsWith("[", StringComparison.Ordinal) || !body.EndsWith("]", StringComparison.Ordinal))
			{
				return null;
			}
			List<PointD> points = new List<PointD>();
			foreach (string part in body.Substring(1, body.Length - 2).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string point = part.Trim();
				if (point.Length == 0) continue;
				if (!point.StartsWith("(", StringComparison.Ordinal) || !point.EndsWith(")", StringComparison.Ordinal)) return null;
				string[] xy = point.Substring(1, point.Length - 2).Split(':');
				double x, y;
				if (xy.Length != 2 || !TryParseNumber(xy[0], out x) || !TryParseNumber(xy[1], out y)) return null;
				points.Add(new PointD(x, y));
			}
			return points;
		}

		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			BinaryLinkShapeBase link = element as BinaryLinkShapeBase;
			if (link == null)
			{
				return;
			}
			StringBuilder points = new StringBuilder("[");
			foreach (PointD point in link.EdgePoints)
			{
				if (points.Length > 1) points.Append("; ");
				points.Append('(').Append(FormatNumber(point.X)).Append(" : ").Append(FormatNumber(point.Y)).Append(')');
			}
			points.Append(']');
			writer.WriteAttributeString("edgePoints", points.ToString());
			writer.WriteAttributeString("fixedFrom", link.FixedFrom ?? "Algorithm");
			writer.WriteAttributeString("fixedTo", link.FixedTo ?? "Algorithm");
		}

		internal override bool ReadChildElement(SerializationContext serializationContext, ShapeElement shape, XmlReader reader)
		{
			BinaryLinkShapeBase link = shape as BinaryLinkShapeBase;
			if (link != null && reader.LocalName == "nodes")
			{
				this.ReadNodes(serializationContext, link, reader);
				return true;
			}
			return base.ReadChildElement(serializationContext, shape, reader);
		}

		private void ReadNodes(SerializationContext serializationContext, BinaryLinkShapeBase link, XmlReader reader)
		{
			List<Guid> ends = new List<Guid>();
			if (!reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					DomainClassXmlSerializer serializer = this.FindShapeMonikerSerializer(serializationContext, link.Partition, reader.LocalName);
					string id = serializer != null ? reader.GetAttribute(serializer.MonikerAttributeName) : null;
					Guid guid;
					if (id != null && Guid.TryParse(SerializationUtilities.UnescapeXmlString(id), out guid))
					{
						ends.Add(guid);
					}
					else
					{
						Warn(serializationContext, reader, "Unexpected connector end <" + reader.LocalName + ">: skipped.");
					}
					SerializationUtilities.Skip(reader);
				}
			}
			SerializationUtilities.Skip(reader);
			if (ends.Count == 2)
			{
				link.PendingFromShapeId = ends[0];
				link.PendingToShapeId = ends[1];
			}
		}

		/// <summary>Writes the element's children, then the end shapes' monikers in &lt;nodes&gt;.</summary>
		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			BinaryLinkShapeBase link = element as BinaryLinkShapeBase;
			if (link == null || link.FromShape == null || link.ToShape == null)
			{
				return;
			}
			writer.WriteStartElement("nodes");
			foreach (NodeShape end in new NodeShape[] { link.FromShape, link.ToShape })
			{
				DomainClassXmlSerializer serializer = FindSerializer(serializationContext.Directory, end);
				if (serializer == null || string.IsNullOrEmpty(serializer.MonikerTagName))
				{
					continue;
				}
				writer.WriteStartElement(serializer.MonikerTagName);
				writer.WriteAttributeString(serializer.MonikerAttributeName, serializer.CalculateQualifiedName(serializationContext.Directory, end));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
