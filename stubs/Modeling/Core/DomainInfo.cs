// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// domain reflection (DomainDataDirectory and the Domain*Info classes), built from each DomainModel's
// GetGeneratedDomainModelTypes/Properties/Roles and the attributes on the generated classes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Base of every piece of domain metadata.</summary>
	public abstract partial class DomainObjectInfo
	{
		private readonly Guid id;
		private readonly string name;

		internal DomainObjectInfo(Guid id, string name)
		{
			this.id = id;
			this.name = name;
		}

		public Guid Id
		{
			get { return this.id; }
		}

		public string Name
		{
			get { return this.name; }
		}

		public override string ToString()
		{
			return this.name;
		}
	}

	/// <summary>Metadata of a domain model.</summary>
	public partial class DomainModelInfo : DomainObjectInfo
	{
		private readonly DomainModel instance;

		internal DomainModelInfo(Guid id, string name, DomainModel instance)
			: base(id, name)
		{
			this.instance = instance;
		}

		/// <summary>The instance loaded in the store (null for the built-in core model).</summary>
		internal DomainModel Instance
		{
			get { return this.instance; }
		}
	}

	/// <summary>Metadata of a domain class.</summary>
	public partial class DomainClassInfo : DomainObjectInfo
	{
		private readonly Type implementationClass;
		private readonly DomainModelInfo domainModel;
		private DomainClassInfo baseDomainClass;
		internal readonly List<DomainClassInfo> localDescendants = new List<DomainClassInfo>();
		internal readonly List<DomainPropertyInfo> localDomainProperties = new List<DomainPropertyInfo>();
		private ReadOnlyCollection<DomainClassInfo> allDescendants;

		internal DomainClassInfo(Guid id, Type implementationClass, DomainModelInfo domainModel)
			: base(id, implementationClass.Name)
		{
			this.implementationClass = implementationClass;
			this.domainModel = domainModel;
		}

		public DomainModelInfo DomainModel
		{
			get { return this.domainModel; }
		}

		public Type ImplementationClass
		{
			get { return this.implementationClass; }
		}

		internal bool IsAbstract
		{
			get { return this.implementationClass.IsAbstract; }
		}

		/// <summary>The base domain class (null for ModelElement).</summary>
		internal DomainClassInfo BaseDomainClass
		{
			// BaseDomainClass is internal here, unlike the SDK's DomainClassInfo, where it is
			// public. Outside code has to follow ImplementationClass.BaseType instead.
			get { return this.baseDomainClass; }
			set { this.baseDomainClass = value; }
		}

		/// <summary>All classes that derive from this one, directly or not (not this one).</summary>
		public ReadOnlyCollection<DomainClassInfo> AllDescendants
		{
			get
			{
				if (this.allDescendants == null)
				{
					List<DomainClassInfo> all = new List<DomainClassInfo>();
					CollectDescendants(this, all);
					this.allDescendants = all.AsReadOnly();
				}
				return this.allDescendants;
			}
		}

		internal void ResetDescendants()
		{
			this.allDescendants = null;
		}

		private static void CollectDescendants(DomainClassInfo info, List<DomainClassInfo> all)
		{
			foreach (DomainClassInfo child in info.localDescendants)
			{
				all.Add(child);
				CollectDescendants(child, all);
			}
		}

		/// <summary>The domain properties of this class and its bases (base ones first).</summary>
		internal ReadOnlyCollection<DomainPropertyInfo> AllDomainProperties
		{
			// AllDomainProperties is internal in this stub but public in the SDK. The stub also
			// builds a new list on each call instead of keeping one.
			get
			{
				List<DomainPropertyInfo> all = new List<DomainPropertyInfo>();
				List<DomainClassInfo> chain = new List<DomainClassInfo>();
				for (DomainClassInfo c = this; c != null; c = c.baseDomainClass)
				{
					chain.Insert(0, c);
				}
				foreach (DomainClassInfo c in chain)
				{
					all.AddRange(c.localDomainProperties);
				}
				return all.AsReadOnly();
			}
		}

		/// <summary>The property marked [ElementName] on this class or a base, or null.</summary>
		internal DomainPropertyInfo NameDomainProperty
		{
			get
			{
				for (DomainClassInfo c = this; c != null; c = c.baseDomainClass)
				{
					foreach (DomainPropertyInfo p in c.localDomainProperties)
					{
						if (p.IsElementName)
						{
							return p;
						}
					}
				}
				return null;
			}
		}

		public bool IsDerivedFrom(Guid domainClassId)
		{
			for (DomainClassInfo c = this; c != null; c = c.baseDomainClass)
			{
				if (c.Id == domainClassId)
				{
					return true;
				}
			}
			return false;
		}

		public DomainPropertyInfo FindDomainProperty(string propertyName, bool findInBaseClasses)
		{
			for (DomainClassInfo c = this; c != null; c = findInBaseClasses ? c.baseDomainClass : null)
			{
				foreach (DomainPropertyInfo p in c.localDomainProperties)
				{
					if (p.Name == propertyName)
					{
						return p;
					}
				}
			}
			return null;
		}

		/// <summary>The element that embeds the given one (through an embedding relationship), or null.</summary>
		public static ModelElement FindEmbeddingElement(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			ElementLink link = FindEmbeddingLink(element);
			return link != null ? link.GetRolePlayer(0) : null;
		}

		/// <summary>The embedding link in which the given element is the embedded (target) role player, or null.</summary>
		internal static ElementLink FindEmbeddingLink(ModelElement element)
		{
			foreach (ElementLink link in element.AllLinks)
			{
				DomainRelationshipInfo rel = link.GetDomainRelationship();
				if (rel != null && rel.IsEmbedding && link.GetRolePlayer(1) == element && link.GetRolePlayer(0) != null)
				{
					return link;
				}
			}
			return null;
		}

		public static bool HasNameProperty(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			DomainClassInfo info = element.GetDomainClass();
			return info != null && info.NameDomainProperty != null;
		}

		/// <summary>Gives the element a name (class name plus a number) that none of its siblings has.</summary>
		public static void SetUniqueName(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			DomainClassInfo info = element.GetDomainClass();
			DomainPropertyInfo nameProperty = info != null ? info.NameDomainProperty : null;
			if (nameProperty == null)
			{
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Domain class {0} has no name property.", info != null ? info.Name : element.GetType().Name));
			}
			HashSet<string> used = new HashSet<string>(StringComparer.Ordinal);
			foreach (ModelElement sibling in GetSiblings(element))
			{
				if (sibling != element && !sibling.IsDeleted)
				{
					DomainClassInfo siblingInfo = sibling.GetDomainClass();
					DomainPropertyInfo siblingName = siblingInfo != null ? siblingInfo.NameDomainProperty : null;
					if (siblingName != null)
					{
						string name = siblingName.GetValue(sibling) as string;
						if (name != null)
						{
							used.Add(name);
						}
					}
				}
			}
			string baseName = info.Name;
			int n = 1;
			while (used.Contains(baseName + n.ToString(CultureInfo.InvariantCulture)))
			{
				n++;
			}
			nameProperty.SetValue(element, baseName + n.ToString(CultureInfo.InvariantCulture));
		}

		private static IEnumerable<ModelElement> GetSiblings(ModelElement element)
		{
			ElementLink embedding = FindEmbeddingLink(element);
			if (embedding != null)
			{
				DomainRoleInfo parentRole = embedding.GetDomainRelationship().DomainRoles[0];
				foreach (ElementLink link in embedding.GetRolePlayer(0).GetLinks(parentRole))
				{
					ModelElement child = link.GetRolePlayer(1);
					if (child != null)
					{
						yield return child;
					}
				}
				yield break;
			}
			ElementLink asLink = element as ElementLink;
			if (asLink != null && asLink.GetRolePlayer(0) != null)
			{
				DomainRoleInfo sourceRole = asLink.GetDomainRelationship().DomainRoles[0];
				foreach (ElementLink link in asLink.GetRolePlayer(0).GetLinks(sourceRole))
				{
					yield return link;
				}
				yield break;
			}
			foreach (ModelElement other in element.Store.ElementDirectory.FindElements(element.GetDomainClass().Id))
			{
				yield return other;
			}
		}
	}

	/// <summary>Metadata of a domain relationship (an ElementLink class).</summary>
	public partial class DomainRelationshipInfo : DomainClassInfo
	{
		internal readonly List<DomainRoleInfo> domainRoles = new List<DomainRoleInfo>();
		private bool isEmbedding;

		internal DomainRelationshipInfo(Guid id, Type implementationClass, DomainModelInfo domainModel, bool isEmbedding)
			: base(id, implementationClass, domainModel)
		{
			this.isEmbedding = isEmbedding;
		}

		/// <summary>The roles: [0] the source role, [1] the target role.</summary>
		internal ReadOnlyCollection<DomainRoleInfo> DomainRoles
		{
			// DomainRoles is internal here, while the SDK's DomainRelationshipInfo exposes it
			// publicly. Only code in this assembly can index the source and target roles.
			get { return this.domainRoles.AsReadOnly(); }
		}

		/// <summary>
		/// IsEmbedding is internal in this stub, unlike the public property of the SDK's
		/// DomainRelationshipInfo.
		/// </summary>
		internal bool IsEmbedding
		{
			get { return this.isEmbedding; }
			set { this.isEmbedding = value; }
		}

		internal DomainRelationshipInfo BaseDomainRelationship
		{
			get { return this.BaseDomainClass as DomainRelationshipInfo; }
		}

		/// <summary>The role of this relationship that is, or derives from, the given role; null if none.</summary>
		internal DomainRoleInfo FindRole(Guid domainRoleId)
		{
			foreach (DomainRoleInfo role in this.domainRoles)
			{
				for (DomainRoleInfo r = role; r != null; r = r.BaseDomainRole)
				{
					if (r.Id == domainRoleId)
					{
						return role;
					}
				}
			}
			return null;
		}
	}

	/// <summary>Metadata of a domain role (one end of a relationship).</summary>
	public partial class DomainRoleInfo : DomainObjectInfo
	{
		private readonly DomainRelationshipInfo domainRelationship;
		private readonly DomainRoleAttribute attribute;
		private DomainRoleInfo baseDomainRole;

		internal DomainRoleInfo(Guid id, string name, DomainRelationshipInfo domainRelationship, DomainRoleAttribute attribute)
			: base(id, name)
		{
			this.domainRelationship = domainRelationship;
			this.attribute = attribute ?? new DomainRoleAttribute(DomainRoleOrder.Source);
		}

		/// <summary>
		/// DomainRelationship is internal in this stub but public on the SDK's DomainRoleInfo.
		/// </summary>
		internal DomainRelationshipInfo DomainRelationship
		{
			get { return this.domainRelationship; }
		}

		/// <summary>The same end of the base relationship, if the relationship derives from another.</summary>
		internal DomainRoleInfo BaseDomainRole
		{
			get { return this.baseDomainRole; }
			set { this.baseDomainRole = value; }
		}

		/// <summary>
		/// IsSource is internal in this stub, unlike the SDK, where DomainRoleInfo.IsSource is
		/// public.
		/// </summary>
		internal bool IsSource
		{
			get { return this.attribute.Order == DomainRoleOrder.Source; }
		}

		/// <summary>0 for the source role, 1 for the target role.</summary>
		internal int Index
		{
			get { return this.IsSource ? 0 : 1; }
		}

		/// <summary>
		/// OppositeDomainRole is internal here, though the SDK's DomainRoleInfo offers it publicly.
		/// The stub reads it from the relationship's two-entry role list, so it throws if that
		/// relationship was registered with fewer than two roles.
		/// </summary>
		internal DomainRoleInfo OppositeDomainRole
		{
			get { return this.domainRelationship.DomainRoles[1 - this.Index]; }
		}

		/// <summary>Whether deleting a link of the relationship deletes the player of this role ([DomainRole(PropagatesDelete = true)]).</summary>
		internal bool PropagatesDelete
		{
			get { return this.attribute.PropagatesDelete; }
		}

		/// <summary>This role's player embeds the opposite role player.</summary>
		internal bool IsEmbedding
		{
			get { return this.domainRelationship.IsEmbedding && this.IsSource; }
		}

		/// <summary>This role's player is embedded by the opposite role player.</summary>
		internal bool IsEmbedded
		{
			get { return this.domainRelationship.IsEmbedding && !this.IsSource; }
		}

		/// <summary>The player of the role opposite to this one, for an element that plays this role (the first one).</summary>
		public static ModelElement GetLinkedElement(ModelElement element, Guid domainRoleId)
		{
			if (element == null) throw new ArgumentNullException("element");
			DomainRoleInfo role = element.Store.DomainDataDirectory.GetDomainRole(domainRoleId);
			foreach (ElementLink link in element.GetLinks(role))
			{
				ModelElement opposite = link.GetOppositeRolePlayer(element, role);
				if (opposite != null)
				{
					return opposite;
				}
			}
			return null;
		}

		/// <summary>Replaces the links in which the element plays the role by one link to the given element (none if null).</summary>
		public static void SetLinkedElement(ModelElement element, Guid domainRoleId, ModelElement value)
		{
			if (element == null) throw new ArgumentNullException("element");
			DomainRoleInfo role = element.Store.DomainDataDirectory.GetDomainRole(domainRoleId);
			List<ElementLink> existing = element.GetLinks(role);
			if (existing.Count == 1 && value != null && existing[0].GetOppositeRolePlayer(element, role) == value)
			{
				return;
			}
			foreach (ElementLink link in existing)
			{
				if (!link.IsDeleted)
				{
					link.Delete();
				}
			}
			if (value != null)
			{
				element.Store.ElementFactory.CreateElementLink(role.DomainRelationship, element.Partition, null,
					new RoleAssignment(role.Id, element), new RoleAssignment(role.OppositeDomainRole.Id, value));
			}
		}

		/// <summary>The role of the link's relationship that is, or derives from, the given role (an ArgumentException if none).</summary>
		private static DomainRoleInfo FindRole(ElementLink link, Guid domainRoleId)
		{
			if (link == null) throw new ArgumentNullException("link");
			DomainRoleInfo role = link.GetDomainRelationship().FindRole(domainRoleId);
			if (role == null)
			{
				throw new ArgumentException("The link's relationship has no role " + domainRoleId.ToString("D"), "domainRoleId");
			}
			return role;
		}

		public static ModelElement GetRolePlayer(ElementLink link, Guid domainRoleId)
		{
			DomainRoleInfo role = FindRole(link, domainRoleId);
			return link.GetRolePlayer(role.Index);
		}

		public static void SetRolePlayer(ElementLink link, Guid domainRoleId, ModelElement rolePlayer)
		{
			DomainRoleInfo role = FindRole(link, domainRoleId);
			link.SetRolePlayer(role, rolePlayer);
		}

		/// <summary>Records a moniker for a role player that is resolved after loading (see Store.PendingRolePlayerMonikers).</summary>
		public static void SetRolePlayerMoniker(ElementLink link, Guid domainRoleId, Moniker rolePlayerMoniker)
		{
			DomainRoleInfo role = FindRole(link, domainRoleId);
			link.Store.AddPendingRolePlayerMoniker(link, role, rolePlayerMoniker);
		}

		/// <summary>The links of type T in which the element plays the given role (or a role derived from it), in order.</summary>
		public static ReadOnlyCollection<T> GetElementLinks<T>(ModelElement element, Guid domainRoleId) where T : ElementLink
		{
			if (element == null) throw new ArgumentNullException("element");
			DomainRoleInfo role = element.Store.DomainDataDirectory.GetDomainRole(domainRoleId);
			List<T> result = new List<T>();
			foreach (ElementLink link in element.GetLinks(role))
			{
				T typed = link as T;
				if (typed != null)
				{
					result.Add(typed);
				}
			}
			return result.AsReadOnly();
		}
	}

	/// <summary>Metadata of a domain property.</summary>
	public partial class DomainPropertyInfo : DomainObjectInfo
	{
		private readonly DomainClassInfo domainClass;
		private readonly DomainPropertyValueHandler valueHandler;
		private readonly PropertyInfo clrProperty;
		private readonly DomainPropertyKind kind;
		private readonly bool isElementName;

		internal DomainPropertyInfo(Guid id, string name, DomainClassInfo domainClass, DomainPropertyValueHandler valueHandler, PropertyInfo clrProperty)
			: base(id, name)
		{
			this.domainClass = domainClass;
			this.valueHandler = valueHandler;
			this.clrProperty = clrProperty;
			if (clrProperty != null)
			{
				DomainPropertyAttribute attribute = (DomainPropertyAttribute)Attribute.GetCustomAttribute(clrProperty, typeof(DomainPropertyAttribute));
				this.kind = attribute != null ? attribute.Kind : DomainPropertyKind.Normal;
				this.isElementName = Attribute.IsDefined(clrProperty, typeof(ElementNameAttribute));
			}
			if (valueHandler != null && valueHandler.IsCalculated)
			{
				this.kind = DomainPropertyKind.Calculated;
			}
		}

		public DomainPropertyValueHandler ValueHandler
		{
			get { return this.valueHandler; }
		}

		/// <summary>
		/// DomainClass is internal in this stub, while the SDK's DomainPropertyInfo exposes it
		/// publicly.
		/// </summary>
		internal DomainClassInfo DomainClass
		{
			get { return this.domainClass; }
		}

		/// <summary>
		/// Kind is internal in this stub, unlike the public property on the SDK's
		/// DomainPropertyInfo.
		/// </summary>
		internal DomainPropertyKind Kind
		{
			get { return this.kind; }
		}

		/// <summary>The CLR property of the domain property (null when it has none).</summary>
		internal PropertyInfo ClrProperty
		{
			get { return this.clrProperty; }
		}

		internal bool IsElementName
		{
			get { return this.isElementName; }
		}

		public object GetValue(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			if (this.valueHandler != null)
			{
				return this.valueHandler.GetValueAsObject(element);
			}
			return this.clrProperty.GetValue(element, null);
		}

		/// <summary>Sets the value through the element's handler (with its change events and checks).</summary>
		internal void SetValue(ModelElement element, object value)
		{
			// DomainPropertyInfo.SetValue is internal in this stub, while the SDK's is public, so
			// code outside this assembly that sets a domain property through its metadata will not
			// compile against the stub.
			if (element == null) throw new ArgumentNullException("element");
			if (this.kind == DomainPropertyKind.Calculated)
			{
				throw new InvalidOperationException("Domain property " + this.Name + " is calculated and cannot be set.");
			}
			if (this.valueHandler != null)
			{
				this.valueHandler.SetValueAsObject(element, value);
			}
			else
			{
				this.clrProperty.SetValue(element, value, null);
			}
		}
	}

	/// <summary>All the domain metadata of the models loaded in one store.</summary>
	public partial class DomainDataDirectory
	{
		/// <summary>Id of the built-in core domain model (ModelElement, ElementLink).</summary>
		internal static readonly Guid CoreDomainModelId = new Guid("2b13f3e6-3f3c-4a8d-b2f1-6c8e4e1b0c01");
		internal static readonly Guid ModelElementDomainClassId = new Guid("2b13f3e6-3f3c-4a8d-b2f1-6c8e4e1b0c02");
		internal static readonly Guid ElementLinkDomainClassId = new Guid("2b13f3e6-3f3c-4a8d-b2f1-6c8e4e1b0c03");

		private readonly Dictionary<Guid, DomainObjectInfo> byId = new Dictionary<Guid, DomainObjectInfo>();
		private readonly Dictionary<Type, DomainClassInfo> byType = new Dictionary<Type, DomainClassInfo>();
		private readonly List<DomainClassInfo> classes = new List<DomainClassInfo>();
		private readonly List<DomainRoleInfo> roles = new List<DomainRoleInfo>();

		internal DomainDataDirectory()
		{
			DomainModelInfo core = new DomainModelInfo(CoreDomainModelId, "CoreDomainModel", null);
			this.byId.Add(core.Id, core);
			this.AddClass(new DomainClassInfo(ModelElementDomainClassId, typeof(ModelElement), core));
			this.AddClass(new DomainRelationshipInfo(ElementLinkDomainClassId, typeof(ElementLink), core, false));
		}

		/// <summary>
		/// DomainClasses is internal here but public in the SDK's DomainDataDirectory.
		/// </summary>
		internal ReadOnlyCollection<DomainClassInfo> DomainClasses
		{
			get { return this.classes.AsReadOnly(); }
		}

		public DomainClassInfo GetDomainClass(Guid domainClassId)
		{
			return Found(this.FindDomainClass(domainClassId), "Domain class", domainClassId, "domainClassId");
		}

		/// <summary>
		/// FindDomainClass(Guid) is internal in this stub, while the SDK's DomainDataDirectory
		/// offers it publicly. Only GetDomainClass(Guid) is reachable from outside this assembly.
		/// </summary>
		internal DomainClassInfo FindDomainClass(Guid domainClassId)
		{
			return this.Find<DomainClassInfo>(domainClassId);
		}

		private T Find<T>(Guid id) where T : DomainObjectInfo
		{
			DomainObjectInfo info;
			this.byId.TryGetValue(id, out info);
			return info as T;
		}

		/// <summary>The metadata found, or an ArgumentException naming what is not in the store's domain models.</summary>
		private static T Found<T>(T info, string kind, Guid id, string paramName) where T : DomainObjectInfo
		{
			if (info == null)
			{
				throw new ArgumentException(kind + " " + id.ToString("D") + " is not in the store's domain models.", paramName);
			}
			return info;
		}

		/// <summary>The domain class of a CLR type: the type's own, else its nearest registered base.</summary>
		internal DomainClassInfo GetDomainClass(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				DomainClassInfo info;
				if (this.byType.TryGetValue(t, out info))
				{
					return info;
				}
			}
			return null;
		}

		/// <summary>The domain class registered for exactly this CLR type, or null.</summary>
		internal DomainClassInfo FindDomainClass(Type type)
		{
			DomainClassInfo info;
			this.byType.TryGetValue(type, out info);
			return info;
		}

		/// <summary>
		/// FindDomainRelationship is internal in this stub, unlike the SDK, where it is public.
		/// </summary>
		internal DomainRelationshipInfo FindDomainRelationship(Guid domainRelationshipId)
		{
			return this.FindDomainClass(domainRelationshipId) as DomainRelationshipInfo;
		}

		/// <summary>
		/// GetDomainRelationship is internal in this stub but public in the SDK.
		/// </summary>
		internal DomainRelationshipInfo GetDomainRelationship(Guid domainRelationshipId)
		{
			return Found(this.FindDomainRelationship(domainRelationshipId), "Domain relationship", domainRelationshipId, "domainRelationshipId");
		}

		/// <summary>
		/// FindDomainRole is internal here, though the SDK's DomainDataDirectory makes it public.
		/// </summary>
		internal DomainRoleInfo FindDomainRole(Guid domainRoleId)
		{
			return this.Find<DomainRoleInfo>(domainRoleId);
		}

		/// <summary>
		/// GetDomainRole is internal in this stub, while the SDK's
		/// DomainDataDirectory.GetDomainRole is public. Outside callers cannot look up role
		/// metadata by Id through the store's directory.
		/// </summary>
		internal DomainRoleInfo GetDomainRole(Guid domainRoleId)
		{
			return Found(this.FindDomainRole(domainRoleId), "Domain role", domainRoleId, "domainRoleId");
		}

		/// <summary>
		/// FindDomainProperty is internal in this stub but public in the SDK.
		/// </summary>
		internal DomainPropertyInfo FindDomainProperty(Guid domainPropertyId)
		{
			return this.Find<DomainPropertyInfo>(domainPropertyId);
		}

		/// <summary>
		/// GetDomainProperty is internal in this stub, unlike the SDK, where
		/// DomainDataDirectory.GetDomainProperty is public.
		/// </summary>
		internal DomainPropertyInfo GetDomainProperty(Guid domainPropertyId)
		{
			return Found(this.FindDomainProperty(domainPropertyId), "Domain property", domainPropertyId, "domainPropertyId");
		}

		private void AddClass(DomainClassInfo info)
		{
			this.byId[info.Id] = info;
			this.byType[info.ImplementationClass] = info;
			this.classes.Add(info);
		}

		/// <summary>Reads a loaded domain model's generated lists and the attributes on its classes.</summary>
		internal void AddDomainModel(DomainModel model)
		{
			Type modelType = model.GetType();
			DomainModelInfo modelInfo = new DomainModelInfo(model.DomainModelId, modelType.Name, model);
			this.byId[modelInfo.Id] = modelInfo;

			Type[] types = model.InternalGetGeneratedDomainModelTypes() ?? new Type[0];
			foreach (Type type in types)
			{
				if (type == null || !typeof(ModelElement).IsAssignableFrom(type) || this.byType.ContainsKey(type))
				{
					continue;
				}
				Guid id = GetObjectId(type, "DomainClassId");
				if (typeof(ElementLink).IsAssignableFrom(type))
				{
					DomainRelationshipAttribute rel = (DomainRelationshipAttribute)Attribute.GetCustomAttribute(type, typeof(DomainRelationshipAttribute), false);
					this.AddClass(new DomainRelationshipInfo(id, type, modelInfo, rel != null && rel.IsEmbedding));
				}
				else
				{
					this.AddClass(new DomainClassInfo(id, type, modelInfo));
				}
			}
			this.ResolveClassHierarchy();

			DomainModel.DomainMemberInfo[] properties = model.InternalGetGeneratedDomainProperties() ?? new DomainModel.DomainMemberInfo[0];
			foreach (DomainModel.DomainMemberInfo member in properties)
			{
				DomainClassInfo owner = this.FindDomainClass(member.ImplementingType);
				if (owner == null || this.byId.ContainsKey(member.DomainPropertyId))
				{
					continue;
				}
				PropertyInfo clrProperty = member.ImplementingType.GetProperty(member.PropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					?? member.ImplementingType.GetProperty(member.PropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				DomainPropertyValueHandler handler = CreateHandler(member.ValueHandlerType);
				DomainPropertyInfo propertyInfo = new DomainPropertyInfo(member.DomainPropertyId, member.PropertyName, owner, handler, clrProperty);
				owner.localDomainProperties.Add(propertyInfo);
				this.byId[propertyInfo.Id] = propertyInfo;
			}

			DomainModel.DomainRolePlayerInfo[] rolePlayers = model.InternalGetGeneratedDomainRoles() ?? new DomainModel.DomainRolePlayerInfo[0];
			foreach (DomainModel.DomainRolePlayerInfo member in rolePlayers)
			{
				DomainRelationshipInfo relationship = this.FindDomainClass(member.ImplementingType) as DomainRelationshipInfo;
				if (relationship == null || this.byId.ContainsKey(member.DomainRoleId))
				{
					continue;
				}
				PropertyInfo linkProperty = member.ImplementingType.GetProperty(member.PropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					?? member.ImplementingType.GetProperty(member.PropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				DomainRoleAttribute attribute = linkProperty != null ? (DomainRoleAttribute)Attribute.GetCustomAttribute(linkProperty, typeof(DomainRoleAttribute)) : null;
				if (attribute == null)
				{
					attribute = new DomainRoleAttribute(relationship.domainRoles.Count == 0 ? DomainRoleOrder.Source : DomainRoleOrder.Target);
				}
				DomainRoleInfo role = new DomainRoleInfo(member.DomainRoleId, member.PropertyName, relationship, attribute);
				if (role.IsSource)
				{
					relationship.domainRoles.Insert(0, role);
				}
				else
				{
					relationship.domainRoles.Add(role);
				}
				this.byId[role.Id] = role;
				this.roles.Add(role);
			}
			this.ResolveRoles();
		}

		private void ResolveClassHierarchy()
		{
			foreach (DomainClassInfo info in this.classes)
			{
				info.localDescendants.Clear();
			}
			foreach (DomainClassInfo info in this.classes)
			{
				DomainClassInfo baseInfo = info.ImplementationClass == typeof(ModelElement) ? null : this.GetDomainClass(info.ImplementationClass.BaseType);
				info.BaseDomainClass = baseInfo;
				if (baseInfo != null)
				{
					baseInfo.localDescendants.Add(info);
				}
				DomainRelationshipInfo rel = info as DomainRelationshipInfo;
				if (rel != null && rel.BaseDomainRelationship != null && rel.BaseDomainRelationship.IsEmbedding)
				{
					rel.IsEmbedding = true;
				}
			}
			foreach (DomainClassInfo info in this.classes)
			{
				info.ResetDescendants();
			}
		}

		private void ResolveRoles()
		{
			foreach (DomainRoleInfo role in this.roles)
			{
				DomainRelationshipInfo baseRelationship = role.DomainRelationship.BaseDomainRelationship;
				role.BaseDomainRole = null;
				if (baseRelationship != null && baseRelationship.domainRoles.Count == 2)
				{
					role.BaseDomainRole = baseRelationship.domainRoles[role.Index];
				}
			}
		}

		/// <summary>
		/// The class's own [DomainObjectId] or DomainClassId field; else (a concrete class of a double-derived pair,
		/// e.g. ExitShape : ExitShapeBase) the inherited one, when no other registered class has it.
		/// </summary>
		private Guid GetObjectId(Type type, string idFieldName)
		{
			DomainObjectIdAttribute attribute = (DomainObjectIdAttribute)Attribute.GetCustomAttribute(type, typeof(DomainObjectIdAttribute), false);
			if (attribute != null)
			{
				return attribute.Id;
			}
			FieldInfo field = type.GetField(idFieldName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (field != null && field.FieldType == typeof(Guid))
			{
				return (Guid)field.GetValue(null);
			}
			for (Type t = type.BaseType; t != null && t != typeof(object); t = t.BaseType)
			{
				Guid inherited = Guid.Empty;
				attribute = (DomainObjectIdAttribute)Attribute.GetCustomAttribute(t, typeof(DomainObjectIdAttribute), false);
				if (attribute != null)
				{
					inherited = attribute.Id;
				}
				else
				{
					field = t.GetField(idFieldName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					if (field != null && field.FieldType == typeof(Guid))
					{
						inherited = (Guid)field.GetValue(null);
					}
				}
				if (inherited != Guid.Empty)
				{
					if (!this.byId.ContainsKey(inherited))
					{
						return inherited;
					}
					break;
				}
			}
			// no usable id: one derived from the class name, the same in every store
			using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(type.FullName)));
			}
		}

		private static DomainPropertyValueHandler CreateHandler(Type handlerType)
		{
			if (handlerType == null)
			{
				return null;
			}
			FieldInfo instance = handlerType.GetField("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
			if (instance != null && typeof(DomainPropertyValueHandler).IsAssignableFrom(instance.FieldType))
			{
				return (DomainPropertyValueHandler)instance.GetValue(null);
			}
			return (DomainPropertyValueHandler)Activator.CreateInstance(handlerType, true);
		}
	}
}
