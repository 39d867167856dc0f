// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// the Store (domain models, partitions, element directory, factory, services, change notifications),
// Partition, ElementDirectory and ElementFactory.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Holds the elements of models together with the domain models that describe them.</summary>
	public partial class Store : IServiceProvider, IDisposable
	{
		private readonly IServiceProvider serviceProvider;
		private readonly DomainDataDirectory domainDataDirectory;
		private readonly List<DomainModel> domainModels = new List<DomainModel>();
		private readonly Partition defaultPartition;
		private readonly ElementDirectory elementDirectory;
		private readonly ElementFactory elementFactory;
		private readonly RuleManager ruleManager;
		private readonly TransactionManager transactionManager;
		private readonly List<PendingRolePlayerMoniker> pendingRolePlayerMonikers = new List<PendingRolePlayerMoniker>();
		private bool inUndoRedoOrRollback;

		public Store(params Type[] domainModelTypes)
			: this(null, domainModelTypes)
		{
		}

		public Store(IServiceProvider serviceProvider, params Type[] domainModelTypes)
		{
			this.serviceProvider = serviceProvider;
			this.domainDataDirectory = new DomainDataDirectory();
			this.elementDirectory = new ElementDirectory();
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
				DomainModel model = (DomainModel)DomainModel.CreateByReflection(type, this);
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

		/// <summary>True while a model is being loaded from a file.</summary>
		public bool InSerializationTransaction
		{
			get { return this.transactionManager.InTransaction && this.transactionManager.CurrentTransaction.IsSerializing; }
		}

		internal void SetInUndoRedoOrRollback(bool value)
		{
			this.inUndoRedoOrRollback = value;
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == null) throw new ArgumentNullException("serviceType");
			if (serviceType == typeof(Store))
			{
				return this;
			}
			return this.serviceProvider != null ? this.serviceProvider.GetService(serviceType) : null;
		}

		/// <summary>
		/// Dispose does nothing in this stub, unlike the Modeling SDK's Store, whose Dispose
		/// releases the store and its contents.
		/// </summary>
		public void Dispose()
		{
		}

		internal DomainDataDirectory DomainDataDirectory
		{
			get { return this.domainDataDirectory; }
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
		/// <summary>Raised after the outermost transaction commits (at once outside a transaction), for every domain property value changed.</summary>
		internal event EventHandler<ElementPropertyChangedEventArgs> ElementPropertyChanged;
		/// <summary>Raised after the outermost transaction has committed (after the element events).</summary>
		internal event EventHandler<TransactionEventArgs> TransactionCommitted;
		/// <summary>Raised after the outermost transaction has been rolled back.</summary>
		internal event EventHandler<TransactionEventArgs> TransactionRolledBack;

		internal void OnElementAdded(ModelElement element)
		{
			ElementAddedEventArgs args = new ElementAddedEventArgs(element);
			this.ruleManager.Fire(RuleKind.Add, element, args);
		}

		internal void OnElementDeleting(ModelElement element)
		{
			ElementDeletingEventArgs args = new ElementDeletingEventArgs(element);
			this.ruleManager.Fire(RuleKind.Deleting, element, args);
		}

		internal void OnPropertyChanged(ModelElement element, DomainPropertyInfo property, object newValue)
		{
			ElementPropertyChangedEventArgs args = new ElementPropertyChangedEventArgs(element, property, newValue);
			this.ruleManager.Fire(RuleKind.Change, element, args);
			this.QueueEvent(args);
		}

		internal void OnRolePlayerChanged(ElementLink link, ModelElement newPlayer)
		{
			RolePlayerChangedEventArgs args = new RolePlayerChangedEventArgs(link, newPlayer);
			this.ruleManager.Fire(RuleKind.RolePlayerChange, link, args);
		}

		private void QueueEvent(ElementPropertyChangedEventArgs args)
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

		internal void RaiseEvent(ElementPropertyChangedEventArgs args)
		{
			this.ElementPropertyChanged?.Invoke(this, args);
		}

		internal void RaiseTransactionCommitted()
		{
			this.TransactionCommitted?.Invoke(this, new TransactionEventArgs());
		}

		internal void RaiseTransactionRolledBack()
		{
			this.TransactionRolledBack?.Invoke(this, new TransactionEventArgs());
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

		internal Partition(Store store)
		{
			if (store == null) throw new ArgumentNullException("store");
			this.store = store;
		}

		public Store Store
		{
			get { return this.store; }
		}

		public DomainDataDirectory DomainDataDirectory
		{
			get { return this.store.DomainDataDirectory; }
		}
	}

	/// <summary>Finds the elements of a store.</summary>
	public partial class ElementDirectory
	{
		private readonly List<ModelElement> elements = new List<ModelElement>();
		private readonly Dictionary<Guid, ModelElement> byId = new Dictionary<Guid, ModelElement>();

		internal ElementDirectory()
		{
		}

		public ReadOnlyCollection<ModelElement> AllElements
		{
			get { return new List<ModelElement>(this.elements).AsReadOnly(); }
		}

		/// <summary>The elements of the domain class or of classes derived from it.</summary>
		public ReadOnlyCollection<ModelElement> FindElements(Guid domainClassId)
		{
			List<ModelElement> result = new List<ModelElement>();
			foreach (ModelElement element in this.elements)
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
			foreach (ModelElement element in this.elements)
			{
				T typed = element as T;
				if (typed != null)
				{
					result.Add(typed);
				}
			}
			return result.AsReadOnly();
		}

		internal bool Contains(Guid id)
		{
			return this.byId.ContainsKey(id);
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
