// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// the Store (domain models, partitions, element directory, factory, services, change notifications),
// Partition, ElementDirectory and ElementFactory.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Holds the elements of models together with the domain models that describe them.</summary>
	public partial class Store : IServiceProvider, IDisposable
	{
		private readonly IServiceProvider serviceProvider;
		private readonly DomainDataDirectory domainDataDirectory;
		private readonly List<DomainModel> domainModels = new List<DomainModel>();
		private readonly List<Partition> partitions = new List<Partition>();
		private readonly Partition defaultPartition;
		private readonly ElementDirectory elementDirectory;
		private readonly ElementFactory elementFactory;
		private readonly RuleManager ruleManager;
		private readonly TransactionManager transactionManager;
		private readonly List<PendingRolePlayerMoniker> pendingRolePlayerMonikers = new List<PendingRolePlayerMoniker>();
		private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
		private bool inUndoRedoOrRollback;
		private bool disposed;

		public Store(params Type[] domainModelTypes)
			: this(null, domainModelTypes)
		{
		}

		public Store(IServiceProvider serviceProvider, params Type[] domainModelTypes)
		{
			this.serviceProvider = serviceProvider;
			this.domainDataDirectory = new DomainDataDirectory(this);
			this.elementDirectory = new ElementDirectory(this, null);
			this.elementFactory = new ElementFactory(this);
			this.ruleManager = new RuleManager(this);
			this.transactionManager = new TransactionManager(this);
			this.defaultPartition = new Partition(this);
			if (domainModelTypes != null && domainModelTypes.Length > 0)
			{
				this.LoadDomainModels(domainModelTypes);
			}
		}

		/// <summary>Loads domain models (DomainModel subclasses with a (Store) constructor) into the store.</summary>
		public void LoadDomainModels(params Type[] domainModelTypes)
		{
			if (domainModelTypes == null) throw new ArgumentNullException("domainModelTypes");
			foreach (Type type in domainModelTypes)
			{
				if (type == null || this.domainModels.Exists(delegate(DomainModel m) { return m.GetType() == type; }))
				{
					continue;
				}
				if (!typeof(DomainModel).IsAssignableFrom(type))
				{
					throw new ArgumentException(type.FullName + " is not a DomainModel.", "domainModelTypes");
				}
				DomainModel model;
				try
				{
					model = (DomainModel)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { this }, null);
				}
				catch (TargetInvocationException ex)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
				}
				this.domainModels.Add(model);
				this.domainDataDirectory.AddDomainModel(model);
				foreach (Type member in model.InternalGetGeneratedDomainModelTypes() ?? new Type[0])
				{
					if (member != null && typeof(Rule).IsAssignableFrom(member) && !member.IsAbstract)
					{
						this.ruleManager.RegisterRule(member);
					}
				}
			}
		}

		public Partition DefaultPartition
		{
			get { return this.defaultPartition; }
		}

		public ElementDirectory ElementDirectory
		{
			get { return this.elementDirectory; }
		}

		public ElementFactory ElementFactory
		{
			get { return this.elementFactory; }
		}

		public RuleManager RuleManager
		{
			get { return this.ruleManager; }
		}

		public TransactionManager TransactionManager
		{
			get { return this.transactionManager; }
		}

		/// <summary>True while a transaction is being rolled back (values are being restored).</summary>
		public bool InUndoRedoOrRollback
		{
			get { return this.inUndoRedoOrRollback; }
		}

		internal void SetInUndoRedoOrRollback(bool value)
		{
			this.inUndoRedoOrRollback = value;
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == null) throw new ArgumentNullException("serviceType");
			object service;
			if (this.services.TryGetValue(serviceType, out service))
			{
				return service;
			}
			if (serviceType == typeof(Store))
			{
				return this;
			}
			return this.serviceProvider != null ? this.serviceProvider.GetService(serviceType) : null;
		}

		/// <summary>Adds a service that GetService hands out before asking the outer service provider.</summary>
		internal void AddService(Type serviceType, object service)
		{
			this.services[serviceType] = service;
		}

		public void Dispose()
		{
			if (this.disposed)
			{
				return;
			}
			this.disposed = true;
			this.StoreDisposing?.Invoke(this, EventArgs.Empty);
		}

		internal bool Disposed
		{
			get { return this.disposed; }
		}

		internal DomainDataDirectory DomainDataDirectory
		{
			get { return this.domainDataDirectory; }
		}

		internal ReadOnlyCollection<DomainModel> DomainModels
		{
			get { return this.domainModels.AsReadOnly(); }
		}

		/// <summary>The loaded domain model with the given id, or null.</summary>
		internal DomainModel GetDomainModel(Guid domainModelId)
		{
			return this.domainModels.Find(delegate(DomainModel m) { return m.DomainModelId == domainModelId; });
		}

		/// <summary>The loaded domain model of the given type, or null.</summary>
		internal T GetDomainModel<T>() where T : DomainModel
		{
			return (T)this.domainModels.Find(delegate(DomainModel m) { return m is T; });
		}

		internal ReadOnlyCollection<Partition> Partitions
		{
			get { return this.partitions.AsReadOnly(); }
		}

		internal void AddPartition(Partition partition)
		{
			this.partitions.Add(partition);
		}

		#region Element bookkeeping (called by ModelElement / ElementLink)
		internal void AddElement(ModelElement element)
		{
			if (this.elementDirectory.Contains(element.Id))
			{
				throw new InvalidOperationException("An element with Id " + element.Id.ToString("D") + " already exists in the store.");
			}
			int index = this.elementDirectory.Add(element);
			this.LogUndo(delegate
			{
				this.elementDirectory.Remove(element);
				element.MarkDeleted(true);
			});
		}

		internal void RemoveElement(ModelElement element)
		{
			int index = this.elementDirectory.Remove(element);
			if (index >= 0)
			{
				this.LogUndo(delegate { this.elementDirectory.Insert(index, element); });
			}
		}

		/// <summary>Records how to undo a change in the current transaction (nothing outside a transaction or during rollback).</summary>
		internal void LogUndo(Action undo)
		{
			if (this.inUndoRedoOrRollback)
			{
				return;
			}
			Transaction current = this.transactionManager.CurrentTransaction;
			if (current != null)
			{
				current.AddUndo(undo);
			}
		}
		#endregion

		#region Change notifications
		/// <summary>Raised after the outermost transaction commits (at once outside a transaction), for every element added.</summary>
		internal event EventHandler<ElementAddedEventArgs> ElementAdded;
		/// <summary>Raised after commit for every element deleted.</summary>
		internal event EventHandler<ElementDeletedEventArgs> ElementDeleted;
		/// <summary>Raised after commit for every domain property value changed.</summary>
		internal event EventHandler<ElementPropertyChangedEventArgs> ElementPropertyChanged;
		/// <summary>Raised at once (inside the transaction, not during rollback) for every domain property value changed.</summary>
		internal event EventHandler<ElementPropertyChangedEventArgs> ElementPropertyChangedInline;
		/// <summary>Raised after commit for every role player changed on an existing link.</summary>
		internal event EventHandler<RolePlayerChangedEventArgs> RolePlayerChanged;
		/// <summary>Raised after the outermost transaction has committed (after the element events).</summary>
		internal event EventHandler<TransactionEventArgs> TransactionCommitted;
		/// <summary>Raised after the outermost transaction has been rolled back.</summary>
		internal event EventHandler<TransactionEventArgs> TransactionRolledBack;
		/// <summary>Raised when the store is disposed.</summary>
		internal event EventHandler StoreDisposing;

		internal void OnElementAdded(ModelElement element)
		{
			ElementAddedEventArgs args = new ElementAddedEventArgs(element);
			this.ruleManager.Fire(RuleKind.Add, element, args);
			this.QueueEvent(args);
		}

		internal void OnElementDeleting(ModelElement element)
		{
			ElementDeletingEventArgs args = new ElementDeletingEventArgs(element);
			this.ruleManager.Fire(RuleKind.Deleting, element, args);
		}

		internal void OnElementDeleted(ModelElement element)
		{
			ElementDeletedEventArgs args = new ElementDeletedEventArgs(element);
			this.ruleManager.Fire(RuleKind.Delete, element, args);
			this.QueueEvent(args);
		}

		internal void OnPropertyChanged(ModelElement element, DomainPropertyInfo property, object oldValue, object newValue)
		{
			ElementPropertyChangedEventArgs args = new ElementPropertyChangedEventArgs(element, property, oldValue, newValue);
			this.ruleManager.Fire(RuleKind.Change, element, args);
			this.ElementPropertyChangedInline?.Invoke(this, args);
			this.QueueEvent(args);
		}

		internal void OnRolePlayerChanged(ElementLink link, DomainRoleInfo role, ModelElement oldPlayer, ModelElement newPlayer)
		{
			RolePlayerChangedEventArgs args = new RolePlayerChangedEventArgs(link, role, oldPlayer, newPlayer);
			this.ruleManager.Fire(RuleKind.RolePlayerChange, link, args);
			this.QueueEvent(args);
		}

		private void QueueEvent(ElementEventArgs args)
		{
			if (this.inUndoRedoOrRollback)
			{
				return;
			}
			Transaction current = this.transactionManager.CurrentTransaction;
			if (current != null)
			{
				current.AddEvent(args);
			}
			else
			{
				this.RaiseEvent(args);
			}
		}

		internal void RaiseEvent(ElementEventArgs args)
		{
			if (args is ElementAddedEventArgs)
			{
				this.ElementAdded?.Invoke(this, (ElementAddedEventArgs)args);
			}
			else if (args is ElementDeletedEventArgs)
			{
				this.ElementDeleted?.Invoke(this, (ElementDeletedEventArgs)args);
			}
			else if (args is ElementPropertyChangedEventArgs)
			{
				this.ElementPropertyChanged?.Invoke(this, (ElementPropertyChangedEventArgs)args);
			}
			else if (args is RolePlayerChangedEventArgs)
			{
				this.RolePlayerChanged?.Invoke(this, (RolePlayerChangedEventArgs)args);
			}
		}

		internal void RaiseTransactionCommitted(Transaction transaction)
		{
			this.TransactionCommitted?.Invoke(this, new TransactionEventArgs(transaction));
		}

		internal void RaiseTransactionRolledBack(Transaction transaction)
		{
			this.TransactionRolledBack?.Invoke(this, new TransactionEventArgs(transaction));
		}
		#endregion

		#region Role player monikers waiting for resolution
		/// <summary>A link role whose player was given as a moniker (RoleAssignment(Guid, Moniker) or SetRolePlayerMoniker).</summary>
		internal sealed class PendingRolePlayerMoniker
		{
			internal PendingRolePlayerMoniker(ElementLink link, DomainRoleInfo role, Moniker moniker)
			{
				this.Link = link;
				this.Role = role;
				this.Moniker = moniker;
			}

			internal ElementLink Link { get; private set; }
			internal DomainRoleInfo Role { get; private set; }
			internal Moniker Moniker { get; private set; }
		}

		internal void AddPendingRolePlayerMoniker(ElementLink link, DomainRoleInfo role, Moniker moniker)
		{
			PendingRolePlayerMoniker entry = new PendingRolePlayerMoniker(link, role, moniker);
			this.pendingRolePlayerMonikers.Add(entry);
			this.LogUndo(delegate { this.pendingRolePlayerMonikers.Remove(entry); });
		}

		/// <summary>The monikers still to resolve; the resolver sets the player with DomainRoleInfo.SetRolePlayer and removes the entry.</summary>
		internal List<PendingRolePlayerMoniker> PendingRolePlayerMonikers
		{
			get { return this.pendingRolePlayerMonikers; }
		}
		#endregion
	}

	/// <summary>A part of a store's contents.</summary>
	public sealed partial class Partition
	{
		private readonly Store store;
		private readonly Guid id = Guid.NewGuid();
		private readonly ElementDirectory elementDirectory;

		internal Partition(Store store)
		{
			if (store == null) throw new ArgumentNullException("store");
			this.store = store;
			this.elementDirectory = new ElementDirectory(store, this);
			store.AddPartition(this);
		}

		public Store Store
		{
			get { return this.store; }
		}

		public DomainDataDirectory DomainDataDirectory
		{
			get { return this.store.DomainDataDirectory; }
		}

		internal Guid Id
		{
			get { return this.id; }
		}

		/// <summary>The elements of this partition.</summary>
		internal ElementDirectory ElementDirectory
		{
			get { return this.elementDirectory; }
		}
	}

	/// <summary>Finds the elements of a store (or of one partition).</summary>
	public partial class ElementDirectory
	{
		private readonly Store store;
		private readonly Partition partition;
		// only the store-wide directory keeps the elements; a partition's directory filters it
		private readonly List<ModelElement> elements;
		private readonly Dictionary<Guid, ModelElement> byId;

		internal ElementDirectory(Store store, Partition partition)
		{
			this.store = store;
			this.partition = partition;
			if (partition == null)
			{
				this.elements = new List<ModelElement>();
				this.byId = new Dictionary<Guid, ModelElement>();
			}
		}

		private IEnumerable<ModelElement> Elements
		{
			get
			{
				foreach (ModelElement element in this.store.ElementDirectory.elements)
				{
					if (this.partition == null || element.Partition == this.partition)
					{
						yield return element;
					}
				}
			}
		}

		public ReadOnlyCollection<ModelElement> AllElements
		{
			get { return new List<ModelElement>(this.Elements).AsReadOnly(); }
		}

		/// <summary>The elements of the domain class or of classes derived from it.</summary>
		public ReadOnlyCollection<ModelElement> FindElements(Guid domainClassId)
		{
			List<ModelElement> result = new List<ModelElement>();
			foreach (ModelElement element in this.Elements)
			{
				DomainClassInfo info = element.GetDomainClass();
				if (info != null && info.IsDerivedFrom(domainClassId))
				{
					result.Add(element);
				}
			}
			return result.AsReadOnly();
		}

		public ReadOnlyCollection<T> FindElements<T>() where T : ModelElement
		{
			List<T> result = new List<T>();
			foreach (ModelElement element in this.Elements)
			{
				T typed = element as T;
				if (typed != null)
				{
					result.Add(typed);
				}
			}
			return result.AsReadOnly();
		}

		/// <summary>The element with the given Id, or null.</summary>
		internal ModelElement FindElement(Guid id)
		{
			ModelElement element;
			if (this.store.ElementDirectory.byId.TryGetValue(id, out element) && (this.partition == null || element.Partition == this.partition))
			{
				return element;
			}
			return null;
		}

		internal bool Contains(Guid id)
		{
			return this.store.ElementDirectory.byId.ContainsKey(id);
		}

		internal int Add(ModelElement element)
		{
			this.elements.Add(element);
			this.byId[element.Id] = element;
			return this.elements.Count - 1;
		}

		internal void Insert(int index, ModelElement element)
		{
			this.elements.Insert(Math.Min(index, this.elements.Count), element);
			this.byId[element.Id] = element;
		}

		internal int Remove(ModelElement element)
		{
			int index = this.elements.IndexOf(element);
			if (index >= 0)
			{
				this.elements.RemoveAt(index);
				this.byId.Remove(element.Id);
			}
			return index;
		}
	}

	/// <summary>Creates elements and links of the store's domain classes.</summary>
	public partial class ElementFactory
	{
		/// <summary>The property id under which a PropertyAssignment gives a new element its Id.</summary>
		public static readonly Guid IdPropertyAssignment = new Guid("6b3c3b9e-8c59-4f62-9c33-4b8f1e1e7a01");

		private readonly Store store;

		internal ElementFactory(Store store)
		{
			this.store = store;
		}

		/// <summary>Creates an element of the domain class in the store's default partition.</summary>
		public ModelElement CreateElement(Guid domainClassId)
		{
			return this.CreateElement(this.store.DomainDataDirectory.GetDomainClass(domainClassId), this.store.DefaultPartition, null);
		}

		/// <summary>Creates an element of the domain class through its domain model's CreateElement.</summary>
		internal ModelElement CreateElement(DomainClassInfo domainClass, Partition partition, PropertyAssignment[] propertyAssignments)
		{
			if (domainClass == null) throw new ArgumentNullException("domainClass");
			DomainModel model = domainClass.DomainModel.Instance;
			if (model != null)
			{
				return model.CreateElement(partition ?? this.store.DefaultPartition, domainClass.ImplementationClass, propertyAssignments);
			}
			return DomainModel.CreateElementByReflection(partition ?? this.store.DefaultPartition, domainClass.ImplementationClass, propertyAssignments);
		}

		/// <summary>Creates a link of the relationship through its domain model's CreateElementLink.</summary>
		internal ElementLink CreateElementLink(DomainRelationshipInfo relationship, Partition partition, PropertyAssignment[] propertyAssignments, params RoleAssignment[] roleAssignments)
		{
			if (relationship == null) throw new ArgumentNullException("relationship");
			if (relationship.IsAbstract)
			{
				throw new InvalidOperationException("Relationship " + relationship.Name + " is abstract; a link of it cannot be created.");
			}
			DomainModel model = relationship.DomainModel.Instance;
			if (model != null)
			{
				return model.CreateElementLink(partition ?? this.store.DefaultPartition, relationship.ImplementationClass, roleAssignments, propertyAssignments);
			}
			return DomainModel.CreateElementLinkByReflection(partition ?? this.store.DefaultPartition, relationship.ImplementationClass, roleAssignments, propertyAssignments);
		}
	}
}
