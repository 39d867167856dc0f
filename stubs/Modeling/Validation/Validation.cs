// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling.Validation:
// validation driven by [ValidationState] and [ValidationMethod] categories, its controller, context,
// messages and message observers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Microsoft.VisualStudio.Modeling.Validation
{
	/// <summary>When validation methods run.</summary>
	[Flags]
	public enum ValidationCategories
	{
		Open = 1,
		Save = 2,
		Menu = 4,
		Load = 16,
	}

	/// <summary>Whether validation of a domain class is enabled.</summary>
	public enum ValidationState
	{
		Enabled,
	}

	/// <summary>Kind of a validation message.</summary>
	public enum ViolationType
	{
		Error,
		Warning,
	}

	/// <summary>Enables (or disables) the validation methods of a domain class and of classes derived from it.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class ValidationStateAttribute : Attribute
	{
		private readonly ValidationState state;

		public ValidationStateAttribute(ValidationState state)
		{
			this.state = state;
		}

		internal ValidationState State
		{
			get { return this.state; }
		}
	}

	/// <summary>Marks a method (taking a ValidationContext) that validates an element in the given categories.</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public sealed class ValidationMethodAttribute : Attribute
	{
		private readonly ValidationCategories categories;

		public ValidationMethodAttribute(ValidationCategories categories)
		{
			this.categories = categories;
		}

		internal ValidationCategories Categories
		{
			get { return this.categories; }
		}
	}

	/// <summary>One result of validation.</summary>
	public partial class ValidationMessage
	{
		private readonly ViolationType type;
		private readonly string description;
		private readonly string code;

		internal ValidationMessage(ViolationType type, string description, string code)
		{
			this.type = type;
			this.description = description;
			this.code = code;
		}

		internal ViolationType Type
		{
			get { return this.type; }
		}

		internal string Description
		{
			get { return this.description; }
		}

		public override string ToString()
		{
			return this.type.ToString() + " " + this.code + ": " + this.description;
		}
	}

	/// <summary>Handed to each validation method: it logs the method's findings.</summary>
	public partial class ValidationContext
	{
		private readonly ValidationController controller;

		internal ValidationContext(ValidationController controller)
		{
			this.controller = controller;
		}

		public void LogError(string description, string code, params ModelElement[] elements)
		{
			this.LogViolation(ViolationType.Error, description, code, elements);
		}

		public void LogWarning(string description, string code, params ModelElement[] elements)
		{
			this.LogViolation(ViolationType.Warning, description, code, elements);
		}

		public void LogViolation(ViolationType type, string description, string code, params ModelElement[] elements)
		{
			// This stub ignores the elements argument and keeps only type, description and code,
			// unlike the Modeling SDK, where a logged message keeps the model elements it refers
			// to.
			this.controller.AddMessage(new ValidationMessage(type, description, code));
		}
	}

	/// <summary>Told of the messages a ValidationController produces (the error list observer derives from it).</summary>
	public abstract partial class ValidationMessageObserver
	{
		protected ValidationMessageObserver()
		{
		}

		/// <summary>Called when a validation run starts.</summary>
		protected virtual void OnValidationBegin()
		{
		}

		/// <summary>Called for each message logged.</summary>
		protected virtual void OnValidationMessageAdded(ValidationMessage addedMessage)
		{
		}

		/// <summary>Called when a validation run ends.</summary>
		protected virtual void OnValidationEnd()
		{
		}

		/// <summary>Called when the controller's messages are cleared.</summary>
		protected virtual void OnValidationMessagesCleared()
		{
		}

		internal void NotifyBegin() { this.OnValidationBegin(); }
		internal void NotifyMessageAdded(ValidationMessage message) { this.OnValidationMessageAdded(message); }
		internal void NotifyEnd() { this.OnValidationEnd(); }
		internal void NotifyCleared() { this.OnValidationMessagesCleared(); }
	}

	/// <summary>Runs the [ValidationMethod]s of elements for given categories and keeps the messages.</summary>
	public partial class ValidationController
	{
		private readonly List<ValidationMessage> messages = new List<ValidationMessage>();
		private readonly List<ValidationMessageObserver> observers = new List<ValidationMessageObserver>();
		private static readonly Dictionary<Type, List<KeyValuePair<MethodInfo, ValidationCategories>>> methodCache = new Dictionary<Type, List<KeyValuePair<MethodInfo, ValidationCategories>>>();

		public ValidationController()
		{
		}

		public ReadOnlyCollection<ValidationMessage> ErrorMessages
		{
			get { return this.messages.FindAll(delegate(ValidationMessage m) { return m.Type == ViolationType.Error; }).AsReadOnly(); }
		}

		public void AddObserver(ValidationMessageObserver observer)
		{
			if (observer == null) throw new ArgumentNullException("observer");
			if (!this.observers.Contains(observer))
			{
				this.observers.Add(observer);
			}
		}

		public void RemoveObserver(ValidationMessageObserver observer)
		{
			this.observers.Remove(observer);
		}

		/// <summary>Forgets the messages of earlier runs.</summary>
		public virtual void ClearMessages()
		{
			this.messages.Clear();
			foreach (ValidationMessageObserver observer in this.observers.ToArray())
			{
				observer.NotifyCleared();
			}
		}

		/// <summary>Validates every element of the store; true when no error was logged.</summary>
		public bool Validate(Store store, ValidationCategories categories)
		{
			if (store == null) throw new ArgumentNullException("store");
			return this.Validate(store.ElementDirectory.AllElements, categories);
		}

		/// <summary>Validates the elements; true when no error was logged.</summary>
		public bool Validate(IEnumerable<ModelElement> subjects, ValidationCategories categories)
		{
			if (subjects == null) throw new ArgumentNullException("subjects");
			this.ClearMessages();
			List<ModelElement> list = new List<ModelElement>(subjects);
			ValidationContext context = new ValidationContext(this);
			foreach (ValidationMessageObserver observer in this.observers.ToArray())
			{
				observer.NotifyBegin();
			}
			try
			{
				foreach (ModelElement element in list)
				{
					if (element == null || element.IsDeleted || !IsValidationEnabled(element.GetType()))
					{
						continue;
					}
					foreach (KeyValuePair<MethodInfo, ValidationCategories> method in GetValidationMethods(element.GetType()))
					{
						if ((method.Value & categories) == 0)
						{
							continue;
						}
						try
						{
							method.Key.Invoke(element, new object[] { context });
						}
						catch (TargetInvocationException ex)
						{
							System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
						}
					}
				}
			}
			finally
			{
				foreach (ValidationMessageObserver observer in this.observers.ToArray())
				{
					observer.NotifyEnd();
				}
			}
			return this.ErrorMessages.Count == 0;
		}

		internal void AddMessage(ValidationMessage message)
		{
			this.messages.Add(message);
			foreach (ValidationMessageObserver observer in this.observers.ToArray())
			{
				observer.NotifyMessageAdded(message);
			}
		}

		/// <summary>The nearest [ValidationState] on the class or a base decides; none means disabled.</summary>
		private static bool IsValidationEnabled(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				object[] attributes = t.GetCustomAttributes(typeof(ValidationStateAttribute), false);
				if (attributes.Length > 0)
				{
					return ((ValidationStateAttribute)attributes[0]).State == ValidationState.Enabled;
				}
			}
			return false;
		}

		/// <summary>The [ValidationMethod]s declared on the type and its bases (base ones first).</summary>
		private static List<KeyValuePair<MethodInfo, ValidationCategories>> GetValidationMethods(Type type)
		{
			lock (methodCache)
			{
				List<KeyValuePair<MethodInfo, ValidationCategories>> methods;
				if (methodCache.TryGetValue(type, out methods))
				{
					return methods;
				}
				methods = new List<KeyValuePair<MethodInfo, ValidationCategories>>();
				List<Type> chain = new List<Type>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					chain.Insert(0, t);
				}
				foreach (Type t in chain)
				{
					foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ValidationMethodAttribute attribute = (ValidationMethodAttribute)Attribute.GetCustomAttribute(method, typeof(ValidationMethodAttribute), false);
						if (attribute == null)
						{
							continue;
						}
						ParameterInfo[] parameters = method.GetParameters();
						if (parameters.Length != 1 || parameters[0].ParameterType != typeof(ValidationContext))
						{
							continue;
						}
						// an override replaces the base method it overrides
						if (method.IsVirtual && method.GetBaseDefinition() != method)
						{
							MethodInfo baseDefinition = method.GetBaseDefinition();
							methods.RemoveAll(delegate(KeyValuePair<MethodInfo, ValidationCategories> m) { return m.Key.GetBaseDefinition() == baseDefinition; });
						}
						methods.Add(new KeyValuePair<MethodInfo, ValidationCategories>(method, attribute.Categories));
					}
				}
				methodCache.Add(type, methods);
				return methods;
			}
		}
	}
}
