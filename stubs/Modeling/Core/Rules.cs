// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// rules (registered from the domain models' types, fired as their [RuleOn] says, enabled or disabled per
// store by the RuleManager) and the element event arguments.
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Modeling
{
	/// <summary>Base of all rules.</summary>
	public abstract partial class Rule
	{
		internal abstract RuleKind Kind { get; }

		internal abstract void Invoke(ElementEventArgs e);
	}

	/// <summary>Fires when an element (or link) of the watched class is added.</summary>
	public abstract partial class AddRule : Rule
	{
		public virtual void ElementAdded(ElementAddedEventArgs e)
		{
		}

		internal override RuleKind Kind
		{
			get { return RuleKind.Add; }
		}

		internal override void Invoke(ElementEventArgs e)
		{
			this.ElementAdded((ElementAddedEventArgs)e);
		}
	}

	/// <summary>Fires when a domain property of an element of the watched class changes.</summary>
	public abstract partial class ChangeRule : Rule
	{
		public virtual void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
		{
		}

		internal override RuleKind Kind
		{
			get { return RuleKind.Change; }
		}

		internal override void Invoke(ElementEventArgs e)
		{
			this.ElementPropertyChanged((ElementPropertyChangedEventArgs)e);
		}
	}

	/// <summary>Fires when an element of the watched class is about to be deleted.</summary>
	public abstract partial class DeletingRule : Rule
	{
		public virtual void ElementDeleting(ElementDeletingEventArgs e)
		{
		}

		internal override RuleKind Kind
		{
			get { return RuleKind.Deleting; }
		}

		internal override void Invoke(ElementEventArgs e)
		{
			this.ElementDeleting((ElementDeletingEventArgs)e);
		}
	}

	/// <summary>Fires when a role player of a link of the watched relationship changes.</summary>
	public abstract partial class RolePlayerChangeRule : Rule
	{
		public virtual void RolePlayerChanged(RolePlayerChangedEventArgs e)
		{
		}

		internal override RuleKind Kind
		{
			get { return RuleKind.RolePlayerChange; }
		}

		internal override void Invoke(ElementEventArgs e)
		{
			this.RolePlayerChanged((RolePlayerChangedEventArgs)e);
		}
	}

	internal enum RuleKind
	{
		Add,
		Change,
		Deleting,
		RolePlayerChange,
	}

	/// <summary>One [RuleOn] of a rule: the class watched, when and in which order to fire.</summary>
	internal sealed class RuleEntry
	{
		internal RuleEntry(Rule rule, Type ruleType, Type typeRuleOn, TimeToFire fireTime, int priority)
		{
			this.Rule = rule;
			this.RuleType = ruleType;
			this.TypeRuleOn = typeRuleOn;
			this.FireTime = fireTime;
			this.Priority = priority;
		}

		internal Rule Rule { get; private set; }
		internal Type RuleType { get; private set; }
		internal Type TypeRuleOn { get; private set; }
		internal TimeToFire FireTime { get; private set; }
		internal int Priority { get; private set; }
	}

	/// <summary>A rule waiting in a transaction for its commit.</summary>
	internal sealed class PendingRule
	{
		internal PendingRule(RuleEntry entry, ElementEventArgs args)
		{
			this.Entry = entry;
			this.Args = args;
		}

		internal RuleEntry Entry { get; private set; }
		internal ElementEventArgs Args { get; private set; }
	}

	/// <summary>The rules of a store, and which of them are enabled.</summary>
	public partial class RuleManager
	{
		private readonly Store store;
		private readonly List<RuleEntry> entries = new List<RuleEntry>();
		private readonly Dictionary<Type, Rule> rules = new Dictionary<Type, Rule>();
		private readonly HashSet<Type> disabled = new HashSet<Type>();

		internal RuleManager(Store store)
		{
			this.store = store;
		}

		/// <summary>Creates the rule and records its [RuleOn]s (a rule with InitiallyDisabled starts disabled).</summary>
		internal void RegisterRule(Type ruleType)
		{
			if (this.rules.ContainsKey(ruleType))
			{
				return;
			}
			Rule rule = (Rule)Activator.CreateInstance(ruleType, true);
			this.rules.Add(ruleType, rule);
			foreach (RuleOnAttribute attribute in (RuleOnAttribute[])ruleType.GetCustomAttributes(typeof(RuleOnAttribute), false))
			{
				this.entries.Add(new RuleEntry(rule, ruleType, attribute.TypeRuleOn, attribute.FireTime, attribute.Priority));
				if (attribute.InitiallyDisabled)
				{
					this.disabled.Add(ruleType);
				}
			}
		}

		public void EnableRule(Type ruleType)
		{
			if (ruleType == null) throw new ArgumentNullException("ruleType");
			this.disabled.Remove(ruleType);
		}

		public void DisableRule(Type ruleType)
		{
			if (ruleType == null) throw new ArgumentNullException("ruleType");
			this.disabled.Add(ruleType);
		}

		/// <summary>Fires (Inline) or queues (TopLevelCommit) the enabled rules that watch the element's class.</summary>
		internal void Fire(RuleKind kind, ModelElement element, ElementEventArgs args)
		{
			if (this.store.InUndoRedoOrRollback)
			{
				return;
			}
			HashSet<Rule> fired = new HashSet<Rule>();
			foreach (RuleEntry entry in this.entries.ToArray())
			{
				if (entry.Rule.Kind != kind || this.disabled.Contains(entry.RuleType) || fired.Contains(entry.Rule))
				{
					continue;
				}
				if (!entry.TypeRuleOn.IsInstanceOfType(element))
				{
					continue;
				}
				fired.Add(entry.Rule);
				PendingRule pending = new PendingRule(entry, args);
				Transaction current = this.store.TransactionManager.CurrentTransaction;
				if (entry.FireTime == TimeToFire.Inline || current == null)
				{
					this.Invoke(pending);
				}
				else
				{
					current.QueueRule(pending);
				}
			}
		}

		/// <summary>Runs a queued rule if it is still enabled.</summary>
		internal void Invoke(PendingRule pending)
		{
			if (this.disabled.Contains(pending.Entry.RuleType))
			{
				return;
			}
			pending.Entry.Rule.Invoke(pending.Args);
		}
	}

	/// <summary>Arguments of an event about one element.</summary>
	public abstract partial class ElementEventArgs : EventArgs
	{
		private readonly ModelElement modelElement;

		internal ElementEventArgs(ModelElement modelElement)
		{
			this.modelElement = modelElement;
		}

		public ModelElement ModelElement
		{
			get { return this.modelElement; }
		}
	}

	public partial class ElementAddedEventArgs : ElementEventArgs
	{
		public ElementAddedEventArgs(ModelElement modelElement)
			: base(modelElement)
		{
		}
	}

	public partial class ElementDeletingEventArgs : ElementEventArgs
	{
		internal ElementDeletingEventArgs(ModelElement modelElement)
			: base(modelElement)
		{
		}
	}

	public partial class ElementPropertyChangedEventArgs : ElementEventArgs
	{
		private readonly DomainPropertyInfo domainProperty;
		private readonly object newValue;

		internal ElementPropertyChangedEventArgs(ModelElement modelElement, DomainPropertyInfo domainProperty, object newValue)
			: base(modelElement)
		{
			this.domainProperty = domainProperty;
			this.newValue = newValue;
		}

		public DomainPropertyInfo DomainProperty
		{
			get { return this.domainProperty; }
		}

		internal object NewValue
		{
			get { return this.newValue; }
		}
	}

	public partial class RolePlayerChangedEventArgs : ElementEventArgs
	{
		private readonly ModelElement newRolePlayer;

		internal RolePlayerChangedEventArgs(ElementLink link, ModelElement newRolePlayer)
			: base(link)
		{
			this.newRolePlayer = newRolePlayer;
		}

		public ElementLink ElementLink
		{
			get { return (ElementLink)this.ModelElement; }
		}

		public ModelElement NewRolePlayer
		{
			get { return this.newRolePlayer; }
		}
	}

	/// <summary>Arguments of the store's transaction events.</summary>
	internal sealed class TransactionEventArgs : EventArgs
	{
		internal TransactionEventArgs()
		{
		}
	}
}
