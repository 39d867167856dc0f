using System;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.TextTemplating;

namespace Caldetix.Studio.Tml
{
	public partial class AudioSerializer : DomainClassXmlSerializer
	{
		#region Misc
		/// <summary>
		/// Calculates the name qualifier to use when auto-generating a name of the instance that
		/// is being serialized.
		/// </summary>
		/// <remarks>Can be linked with <code>CalculateQualifiedName</code> to form a name such
		/// as &lt;Tag1/Tag2&gt;element if GetMonikerQualifier returns tag1/tag2, and the
		/// <code>CalculateQualifiedName</code> returns element.</remarks>
		/// <param name="directory">The serializer directory.</param>
		/// <param name="element">The element that is being serialized.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">element is null.</exception>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);   
			if (element == null) throw new ArgumentNullException("element");

			Audio instance = element as Audio;
			Debug.Assert(instance != null, "Expecting an instance of Audio!");
			// Audio adds no segment of its own; the qualifier comes entirely from its
			// AudioPresentation.
			ModelElement parent = instance.AudioPresentation;
			if (null != parent)
			{
				DomainClassXmlSerializer serializerOfParent = directory.GetSerializer(parent.GetDomainClass().Id);
				Debug.Assert(serializerOfParent != null, "Cannot find serializer for " + parent.GetDomainClass().Name + "!");
				// The call recurses up the parent chain through each parent's serializer. An Audio
				// with no AudioPresentation gets an empty qualifier.
				return serializerOfParent.CalculateQualifiedName(directory, parent);
			}
			return string.Empty;
		}


		/// <summary>
		/// Calculates the name qualifier to use when auto-generating a name of this serializer instance
		/// is being serialized as a moniker
		/// </summary>
		/// <param name="directory">The serializer directory.</param>
		/// <param name="element">The element that is being serialized.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException">element is null.</exception>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);   
			if (element == null) throw new ArgumentNullException("element");

			Audio instance = element as Audio;
			Debug.Assert(instance != null, "Expecting an instance of Audio!");
			// As in CalculateQualifiedName, the moniker qualifier is taken wholly from the
			// AudioPresentation.
			ModelElement parent = instance.AudioPresentation;
			if (null != parent)
			{
				DomainClassXmlSerializer serializerOfParent = directory.GetSerializer(parent.GetDomainClass().Id);
				Debug.Assert(serializerOfParent != null, "Cannot find serializer for " + parent.GetDomainClass().Name + "!");
				// This delegates to the parent's serializer. The result is empty when there is no
				// AudioPresentation.
				return serializerOfParent.GetMonikerQualifier(directory, parent);
			}
			return string.Empty;
		}
		#endregion
	}
}
