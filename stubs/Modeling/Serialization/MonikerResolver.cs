// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// moniker resolution (IMonikerResolver, SimpleMonikerResolver) and the ambiguity it reports.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.VisualStudio.Modeling
{
	public interface IMonikerResolver
	{
	}

	/// <summary>Two elements answer to the same moniker.</summary>
	public class AmbiguousMonikerException : Exception
	{
		public AmbiguousMonikerException(string moniker, ModelElement element)
			: base(string.Format(CultureInfo.CurrentCulture, "The moniker '{0}' is used by more than one element.", moniker))
		{
			this.Moniker = moniker;
			this.Element = element;
		}

		/// <summary>The moniker in question.</summary>
		public string Moniker { get; private set; }

		/// <summary>The element that already holds the moniker.</summary>
		public ModelElement Element { get; private set; }
	}

	/// <summary>
	/// Resolves monikers to the elements of one domain model by their qualified names (as the element's serializer
	/// calculates them). Only elements whose serializer writes monikers (non-empty MonikerTagName) can be named.
	/// </summary>
	public class SimpleMonikerResolver : IMonikerResolver, IDisposable
	{
		private readonly Store store;
		private readonly Guid domainModelId;
		private readonly DomainXmlSerializerDirectory directory;
		private Dictionary<string, List<ModelElement>> elementsByName = new Dictionary<string, List<ModelElement>>(StringComparer.Ordinal);

		public SimpleMonikerResolver(Store store, Guid domainModelId, DomainXmlSerializerDirectory directory)
		{
			if (store == null) throw new ArgumentNullException("store");
			if (directory == null) throw new ArgumentNullException("directory");
			this.store = store;
			this.domainModelId = domainModelId;
			this.directory = directory;
		}

		/// <summary>A fully qualified moniker starts at the root ("/...").</summary>
		public static bool IsFullyQualified(string moniker)
		{
			return !string.IsNullOrEmpty(moniker) && moniker[0] == '/';
		}

		/// <summary>
		/// Adds the element under its qualified name. Throws AmbiguousMonikerException (naming the element already there)
		/// when another element of a related class already has that name.
		/// </summary>
		public virtual void ProcessAddedElement(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			this.CheckNotDisposed();
			string name = this.GetQualifiedName(element);
			if (name == null)
			{
				return;
			}
			List<ModelElement> holders;
			if (!this.elementsByName.TryGetValue(name, out holders))
			{
				holders = new List<ModelElement>();
				this.elementsByName.Add(name, holders);
			}
			if (holders.Contains(element))
			{
				return;
			}
			DomainClassInfo elementClass = element.GetDomainClass();
			foreach (ModelElement holder in holders)
			{
				DomainClassInfo holderClass = holder.GetDomainClass();
				if (elementClass.IsDerivedFrom(holderClass.Id) || holderClass.IsDerivedFrom(elementClass.Id))
				{
					throw new AmbiguousMonikerException(name, holder);
				}
			}
			holders.Add(element);
		}

		/// <summary>The element named by the moniker's string whose class is (or derives from) the moniker's class.</summary>
		public virtual ModelElement ResolveMoniker(Moniker moniker)
		{
			if (moniker == null) throw new ArgumentNullException("moniker");
			this.CheckNotDisposed();
			List<ModelElement> holders;
			if (!this.elementsByName.TryGetValue(moniker.Key.MonikerString, out holders))
			{
				return null;
			}
			foreach (ModelElement holder in holders)
			{
				if (!holder.IsDeleted && holder.GetDomainClass().IsDerivedFrom(moniker.Key.ElementDomainClassId))
				{
					return holder;
				}
			}
			return null;
		}

		/// <summary>
		/// Resolves the store's pending role player monikers whose target class belongs to this resolver's domain model:
		/// the element a moniker names becomes the role player of its link; a moniker that names no element is reported
		/// as an error (with the file, line and column it was read at) and its link is deleted.
		/// </summary>
		public void ResolveMonikers(SerializationResult result)
		{
			if (result == null) throw new ArgumentNullException("result");
			this.CheckNotDisposed();
			DomainDataDirectory domainDataDirectory = this.store.DefaultPartition.DomainDataDirectory;
			List<Store.PendingRolePlayerMoniker> mine = new List<Store.PendingRolePlayerMoniker>();
			foreach (Store.PendingRolePlayerMoniker pending in this.store.PendingRolePlayerMonikers)
			{
				DomainClassInfo targetClass = domainDataDirectory.GetDomainClass(pending.Moniker.Key.ElementDomainClassId);
				if (targetClass != null && targetClass.DomainModel.Id == this.domainModelId)
				{
					mine.Add(pending);
				}
			}
			if (mine.Count == 0)
			{
				return;
			}

			foreach (ModelElement element in this.store.ElementDirectory.AllElements)
			{
				if (element.IsDeleted || element.GetDomainClass().DomainModel.Id != this.domainModelId)
				{
					continue;
				}
				try
				{
					this.ProcessAddedElement(element);
				}
				catch (AmbiguousMonikerException e)
				{
					// The first holder keeps the name; the model's own validation reports the ambiguity.
					result.AddMessage(new SerializationMessage(SerializationMessageKind.Warning,
						string.Format(CultureInfo.CurrentCulture, "The moniker '{0}' names both {1} and {2}.", e.Moniker,
							SerializationUtilities.GetElementName(e.Element), SerializationUtilities.GetElementName(element)),
						string.Empty, 0, 0));
				}
			}

			foreach (Store.PendingRolePlayerMoniker pending in mine)
			{
				this.store.PendingRolePlayerMonikers.Remove(pending);
				Moniker moniker = pending.Moniker;
				ModelElement target = this.ResolveMoniker(moniker);
				if (target != null)
				{
					if (!pending.Link.IsDeleted)
					{
						DomainRoleInfo.SetRolePlayer(pending.Link, pending.Role.Id, target);
					}
					continue;
				}
				DomainClassInfo targetClass = domainDataDirectory.GetDomainClass(moniker.Key.ElementDomainClassId);
				result.AddMessage(new SerializationMessage(SerializationMessageKind.Error,
					string.Format(CultureInfo.CurrentCulture, "Could not resolve the moniker '{0}': no {1} has that name.",
						moniker.Key.MonikerString, targetClass.Name),
					moniker.Location, moniker.Line, moniker.Column));
				if (!pending.Link.IsDeleted)
				{
					pending.Link.Delete();
				}
			}
		}

		/// <summary>Forgets every name.</summary>
		public void Dispose()
		{
			if (this.elementsByName != null)
			{
				this.elementsByName.Clear();
				this.elementsByName = null;
			}
		}

		private string GetQualifiedName(ModelElement element)
		{
			DomainClassXmlSerializer serializer = this.directory.GetSerializer(element.GetDomainClass().Id);
			if (serializer == null || string.IsNullOrEmpty(serializer.MonikerTagName))
			{
				return null;
			}
			string name = serializer.CalculateQualifiedName(this.directory, element);
			return string.IsNullOrEmpty(name) ? null : name;
		}

		private void CheckNotDisposed()
		{
			if (this.elementsByName == null)
			{
				throw new ObjectDisposedException(this.GetType().Name);
			}
		}
	}
}
