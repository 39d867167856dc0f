// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// transactions that nest, commit (firing the rules queued for commit time) and roll back what they changed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Starts transactions on a store and knows the one in progress.</summary>
	public partial class TransactionManager
	{
		private readonly Store store;
		private readonly List<Transaction> stack = new List<Transaction>();

		internal TransactionManager(Store store)
		{
			this.store = store;
		}

		internal Store Store
		{
			get { return this.store; }
		}

		public Transaction BeginTransaction(string transactionName)
		{
			return this.BeginTransaction(transactionName, false);
		}

		/// <summary>Starts a transaction (nested in the current one, if any).</summary>
		public Transaction BeginTransaction(string transactionName, bool isSerializing)
		{
			Transaction parent = this.CurrentTransaction;
			Transaction transaction = new Transaction(this, transactionName, isSerializing || (parent != null && parent.IsSerializing), parent);
			this.stack.Add(transaction);
			return transaction;
		}

		/// <summary>The innermost transaction in progress, or null.</summary>
		internal Transaction CurrentTransaction
		{
			get { return this.stack.Count > 0 ? this.stack[this.stack.Count - 1] : null; }
		}

		internal bool InTransaction
		{
			get { return this.stack.Count > 0; }
		}

		internal void Pop(Transaction transaction)
		{
			this.stack.Remove(transaction);
		}
	}

	/// <summary>A unit of change: Commit keeps it; Rollback, or Dispose without Commit, undoes it.</summary>
	public partial class Transaction : IDisposable
	{
		private readonly TransactionManager manager;
		private readonly string name;
		private readonly bool isSerializing;
		private readonly Transaction parent;
		private readonly List<Action> undo = new List<Action>();
		private readonly List<PendingRule> topLevelCommitRules = new List<PendingRule>();
		private readonly List<ElementPropertyChangedEventArgs> events = new List<ElementPropertyChangedEventArgs>();
		private bool active = true;

		internal Transaction(TransactionManager manager, string name, bool isSerializing, Transaction parent)
		{
			this.manager = manager;
			this.name = name;
			this.isSerializing = isSerializing;
			this.parent = parent;
		}

		/// <summary>Whether the transaction (or the one it is nested in) loads a model from a file.</summary>
		internal bool IsSerializing
		{
			get { return this.isSerializing; }
		}

		internal Store Store
		{
			get { return this.manager.Store; }
		}

		internal void AddUndo(Action action)
		{
			this.undo.Add(action);
		}

		internal void AddEvent(ElementPropertyChangedEventArgs args)
		{
			this.events.Add(args);
		}

		internal void QueueRule(PendingRule pending)
		{
			this.topLevelCommitRules.Add(pending);
		}

		/// <summary>Keeps the changes: fires the rules due at this commit, then (outermost) raises the store's events.</summary>
		public void Commit()
		{
			if (!this.active)
			{
				throw new InvalidOperationException("The transaction '" + this.name + "' is no longer active.");
			}
			if (this.manager.CurrentTransaction != this)
			{
				throw new InvalidOperationException("The transaction '" + this.name + "' cannot commit while a nested transaction is in progress.");
			}
			if (this.parent == null)
			{
				this.FireQueued(this.topLevelCommitRules);
			}
			this.active = false;
			this.manager.Pop(this);
			Store store = this.Store;
			if (this.parent != null)
			{
				this.parent.undo.AddRange(this.undo);
				this.parent.topLevelCommitRules.AddRange(this.topLevelCommitRules);
				this.parent.events.AddRange(this.events);
			}
			else
			{
				foreach (ElementPropertyChangedEventArgs args in this.events)
				{
					store.RaiseEvent(args);
				}
				store.RaiseTransactionCommitted();
			}
		}

		private void FireQueued(List<PendingRule> queue)
		{
			while (queue.Count > 0)
			{
				List<PendingRule> batch = new List<PendingRule>(queue);
				queue.Clear();
				// stable sort by priority, lower values first
				foreach (PendingRule pending in batch.OrderBy(p => p.Entry.Priority))
				{
					this.Store.RuleManager.Invoke(pending);
				}
			}
		}

		/// <summary>Undoes every change made in the transaction, newest first.</summary>
		public void Rollback()
		{
			if (!this.active)
			{
				throw new InvalidOperationException("The transaction '" + this.name + "' is no longer active.");
			}
			Store store = this.Store;
			// a nested transaction still open is rolled back first
			while (this.manager.CurrentTransaction != null && this.manager.CurrentTransaction != this)
			{
				this.manager.CurrentTransaction.Rollback();
			}
			this.active = false;
			bool wasInRollback = store.InUndoRedoOrRollback;
			store.SetInUndoRedoOrRollback(true);
			try
			{
				for (int i = this.undo.Count - 1; i >= 0; i--)
				{
					this.undo[i]();
				}
			}
			finally
			{
				store.SetInUndoRedoOrRollback(wasInRollback);
				this.undo.Clear();
				this.topLevelCommitRules.Clear();
				this.events.Clear();
				this.manager.Pop(this);
			}
			if (this.parent == null)
			{
				store.RaiseTransactionRolledBack();
			}
		}

		/// <summary>Rolls the transaction back unless it has been committed or rolled back.</summary>
		public void Dispose()
		{
			if (this.active)
			{
				this.Rollback();
			}
		}
	}
}
