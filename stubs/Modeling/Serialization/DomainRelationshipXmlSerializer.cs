// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// base class of the generated relationship (element link) serializers.
using System;
using System.Globalization;
using System.Xml;

namespace Microsoft.VisualStudio.Modeling
{
	public abstract class DomainRelationshipXmlSerializer : DomainClassXmlSerializer
	{
		protected DomainRelationshipXmlSerializer()
		{
		}

		/// <summary>true if the link's Id is written.</summary>
		public virtual bool SerializesId
		{
			get { return false; }
		}

		/// <summary>true if the link is written in full form (link element wrapping the role player).</summary>
		public virtual bool UsesFullForm
		{
			get { return false; }
		}

		/// <summary>Creates a link of this relationship or of a derived one from the element the reader is on.</summary>
		public virtual ElementLink TryCreateDerivedInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return this.TryCreateInstance(serializationContext, reader, partition) as ElementLink;
		}

		/// <summary>
		/// Makes the moniker for a reference written as <paramref name="monikerString"/> from <paramref name="sourceRolePlayer"/>:
		/// a fully qualified string is taken as it is, a local one is qualified by the source role player's moniker qualifier.
		/// </summary>
		public virtual Moniker MonikerizeReference(SerializationContext serializationContext, ModelElement sourceRolePlayer, Guid domainClassId, string monikerString, Store store)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			if (string.IsNullOrEmpty(monikerString)) throw new ArgumentNullException("monikerString");
			if (store == null) throw new ArgumentNullException("store");

			string qualified = monikerString;
			if (!SimpleMonikerResolver.IsFullyQualified(monikerString))
			{
				DomainClassXmlSerializer sourceSerializer = serializationContext.Directory.GetSerializer(sourceRolePlayer.GetDomainClass().Id);
				string qualifier = sourceSerializer == null ? string.Empty : sourceSerializer.GetMonikerQualifier(serializationContext.Directory, sourceRolePlayer);
				if (!string.IsNullOrEmpty(qualifier))
				{
					qualified = string.Format(CultureInfo.CurrentCulture, "{0}/{1}", qualifier, monikerString);
				}
			}
			return new Moniker(new MonikerKey(qualified, this.DomainClassId, domainClassId, store), store);
		}

		/// <summary>
		/// The string written for a reference from <paramref name="sourceRolePlayer"/> to <paramref name="targetRolePlayer"/>:
		/// the target's qualified name, without the qualifier when source and target share it.
		/// </summary>
		public virtual string SerializeReference(SerializationContext serializationContext, ModelElement sourceRolePlayer, ModelElement targetRolePlayer)
		{
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			if (targetRolePlayer == null) throw new ArgumentNullException("targetRolePlayer");

			DomainXmlSerializerDirectory directory = serializationContext.Directory;
			DomainClassXmlSerializer targetSerializer = directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
			if (targetSerializer == null)
			{
				return targetRolePlayer.Id.ToString("D", CultureInfo.CurrentCulture);
			}
			string name = targetSerializer.CalculateQualifiedName(directory, targetRolePlayer);
			string qualifier = targetSerializer.GetMonikerQualifier(directory, targetRolePlayer);
			if (!string.IsNullOrEmpty(qualifier) && name != null && name.StartsWith(qualifier + "/", StringComparison.CurrentCulture))
			{
				DomainClassXmlSerializer sourceSerializer = directory.GetSerializer(sourceRolePlayer.GetDomainClass().Id);
				string sourceQualifier = sourceSerializer == null ? null : sourceSerializer.GetMonikerQualifier(directory, sourceRolePlayer);
				if (string.Compare(qualifier, sourceQualifier, StringComparison.CurrentCulture) == 0)
				{
					string local = name.Substring(qualifier.Length + 1);
					if (!SimpleMonikerResolver.IsFullyQualified(local))
					{
						name = local;
					}
				}
			}
			return name;
		}
	}
}
