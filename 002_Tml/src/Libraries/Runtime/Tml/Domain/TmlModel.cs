/*
 * Defines the Grammar model element, which holds a grammar type, a mode and an input string, and
 * is linked to one AudioPresentation through the AudioPresentationHasGrammars relationship. Each
 * property setter goes through a singleton nested handler, which writes the backing field between
 * the ValueChanging and ValueChanged notifications. Changing Type rewrites Input with a default
 * suited to that type. That write passes through the Input handler, which throws
 * ArgumentOutOfRangeException for values that do not fit the element's current Type. Both the
 * defaulting and the validation are skipped while the store is undoing, redoing or rolling back.
 */
using System;
using System.ComponentModel;
using Caldetix.Studio.Tml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Caldetix.Studio.Tml
{
	#region Value Types

	/// <summary>
	/// Kinds of grammar; for each one, the Type handler picks a starting Input and the Input
	/// handler applies a matching format check.
	/// </summary>
	public enum GrammarTypeEnum
	{
		Custom,
		ItemList,
		ItemListBySpelling,
		AlphaNumericRegex,
		RangePositiveIntCardinal,
		RangePositiveIntOrdinal,
		SetPositiveIntCardinal,
		SetPositiveIntOrdinal,
		URL,
		JSExpression
	}
	/// <summary>
	/// Input channel of a grammar; its lower-case name becomes part of generated file names.
	/// </summary>
	public enum GrammarModeEnum
	{
		Dtmf,
		Voice,
	}
	#endregion
	
	/// <summary>
	/// The Grammar domain class.
	/// </summary>
	[DescriptionResource("Caldetix.Studio.Tml.Grammar.Description", typeof(Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[DomainObjectId("2b86f1f7-41a8-4d16-8d72-aebace0465e4")]
	[DisplayNameResource("Caldetix.Studio.Tml.Grammar.DisplayName", typeof(Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public class Grammar : ModelElement
	{
		#region Constructor, domain model Id
		
		/// <param name="store">Store in which this element is created.</param>
		/// <param name="propertyAssignments">Initial property assignments for the element.</param>
		public Grammar(Store store, params PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}
		/// <param name="partition">Partition in which this element is created.</param>
		/// <param name="propertyAssignments">Initial property assignments for the element.</param>
		public Grammar(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		/// <summary>
		/// Grammar DomainClass ID
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x2b86f1f7, 0x41a8, 0x4d16, 0x8d, 0x72, 0xae, 0xba, 0xce, 0x04, 0x65, 0xe4);
		#endregion
		#region Exposed Properties
		/// <summary>
		/// Backing field for Type, written only by TypePropertyHandler.SetValue; the Custom initial
		/// value matches the DefaultValue attribute below.
		/// </summary>
		private GrammarTypeEnum typePropertyStorage = GrammarTypeEnum.Custom;
		/// <summary>
		/// Type domain property Id.
		/// </summary>
		public static readonly Guid TypeDomainPropertyId = new Guid(0xb2e34b77, 0xb2a9, 0x45d9, 0x8a, 0x5e, 0xe9, 0x79, 0xb2, 0x33, 0xc6, 0x49);
	
		/// <summary>
		/// Gets or sets the value of the Type domain property.
		/// </summary>
		[DescriptionResource("Caldetix.Studio.Tml.Grammar/Type.Description", typeof(Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("b2e34b77-b2a9-45d9-8a5e-e979b233c649")]
		[DisplayNameResource("Caldetix.Studio.Tml.Grammar/Type.DisplayName", typeof(Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DefaultValue(GrammarTypeEnum.Custom)]
		[ReadOnly(true)]
		[CategoryResource("Caldetix.Studio.Tml.Grammar/Type.Category", typeof(Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		public GrammarTypeEnum Type
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.typePropertyStorage;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Routes through the handler so change notifications fire and, on a real change,
				// Input is reset to the new type's default.
				TypePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Starts empty, which every type's check would reject if assigned; the checks run only
		/// when a new value is set, not on construction.
		/// </summary>
		private string inputPropertyStorage = string.Empty;
		/// <summary>
		/// Input domain property Id.
		/// </summary>
		public static readonly Guid InputDomainPropertyId = new Guid(0x7b6494fa, 0xf779, 0x4578, 0xba, 0xad, 0xf5, 0x3e, 0xe7, 0xac, 0xac, 0xc7);
	
		/// <summary>
		/// Gets or sets the value of the Input domain property.
		/// </summary>
		[DescriptionResource("Caldetix.Studio.Tml.Grammar/Input.Description", typeof(Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("7b6494fa-f779-4578-baad-f53ee7acacc7")]
		[DisplayNameResource("Caldetix.Studio.Tml.Grammar/Input.DisplayName", typeof(Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[CategoryResource("Caldetix.Studio.Tml.Grammar/Input.Category", typeof(Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[ReadOnly(true)]
		public string Input
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.inputPropertyStorage;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Every assignment, including the defaults written by TypePropertyHandler, goes
				// through InputPropertyHandler and can throw ArgumentOutOfRangeException.
				InputPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// Defaults to Voice, so a generated file name reads like name-voice.grxml unless Mode is
		/// changed before Type.
		/// </summary>
		private GrammarModeEnum modePropertyStorage = GrammarModeEnum.Voice;
		/// <summary>
		/// Mode domain property Id.
		/// </summary>
		public static readonly Guid ModeDomainPropertyId = new Guid(0x96700ef5, 0xf28c, 0x4b27, 0xb7, 0xdf, 0xd8, 0x65, 0x25, 0x10, 0x6d, 0xd7);
	
		/// <summary>
		/// Gets or sets the value of the Mode domain property.
		/// </summary>
		[DescriptionResource("Caldetix.Studio.Tml.Grammar/Mode.Description", typeof(Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DomainObjectId("96700ef5-f28c-4b27-b7df-d86525106dd7")]
		[DisplayNameResource("Caldetix.Studio.Tml.Grammar/Mode.DisplayName", typeof(Caldetix.Studio.Tml.TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
		[DefaultValue(GrammarModeEnum.Voice)]
		public GrammarModeEnum Mode
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.modePropertyStorage;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				ModePropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion
		#region Linked elements
		/// <summary>
		/// The presentation that owns this grammar; the Type handler dereferences it to build file
		/// names, so it must be linked before Type changes to a file-based type.
		/// </summary>
		public virtual AudioPresentation AudioPresentation
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return DomainRoleInfo.GetLinkedElement(this, AudioPresentationHasGrammars.GrammarDomainRoleId) as AudioPresentation;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, AudioPresentationHasGrammars.GrammarDomainRoleId, value);
			}
		}
		#endregion
		#region Property Handlers
		/// <summary>
		/// Validates Input against the element's Type before the new value is stored; a throw here
		/// leaves SetValue before the backing field is assigned, so the old value stays in place.
		/// </summary>
		internal sealed class InputPropertyHandler : DomainPropertyValueHandler<Grammar, string>
		{
			protected override void OnValueChanging(Grammar element, string oldValue, string newValue)
			{
				// Undo, redo and rollback restore values that were already accepted, so they skip
				// validation.
				if(!element.Store.InUndoRedoOrRollback)
				{
					if(element.Type.Equals(GrammarTypeEnum.RangePositiveIntCardinal) ||
					   element.Type.Equals(GrammarTypeEnum.RangePositiveIntOrdinal))
				    {
						// Only the two captured numbers are compared: '1-20' passes, while '5-3'
						// and '3-3' throw because the first is not strictly smaller. Digit runs
						// too large for UInt32 make Convert.ToUInt32 throw OverflowException
						// instead of the range message.
						System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(newValue,@"(\d+)-(\d+)");
				       	if(!m.Success || Convert.ToUInt32(m.Groups[1].Value) >= Convert.ToUInt32(m.Groups[2].Value))
				       	{
				            	throw new ArgumentOutOfRangeException("A range must be two ascending positive integers separated by a hyphen '1-20' (no white space)");
				       	}
				    }
					else if(element.Type.Equals(GrammarTypeEnum.SetPositiveIntCardinal) ||
					   element.Type.Equals(GrammarTypeEnum.SetPositiveIntOrdinal))
				    {
						// The pattern is anchored only at the end; '1,3,5,7,9' matches, and an
						// empty string fails and throws.
						System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(newValue,@"(\d+,)*\d+$");
				       	if(!m.Success)
				       	{
				            	throw new ArgumentOutOfRangeException("A set must be a comma delimited list of positive intergers '1,2,3' (no white space)");
				       	}
				    }
					else if(element.Type.Equals(GrammarTypeEnum.AlphaNumericRegex))
				    {
						// Only emptiness is checked; the expression itself is not compiled here.
						if(0 == newValue.Length)
				       	{
				            	throw new ArgumentOutOfRangeException("GrammarInput field must not be empty");
				       	}
				    }
					else if(element.Type.Equals(GrammarTypeEnum.URL))
				    {
						if(0 == newValue.Length)
				       	{
				            	throw new ArgumentOutOfRangeException("The URL cannot be empty");
				       	}
				    }
					else if(element.Type.Equals(GrammarTypeEnum.JSExpression))
				    {
						if(0 == newValue.Length)
				       	{
				            	throw new ArgumentOutOfRangeException("The JSExpression cannot be empty");
				       	}
				    }
					else if(element.Type.Equals(GrammarTypeEnum.Custom) ||
					        element.Type.Equals(GrammarTypeEnum.ItemList) ||
					        element.Type.Equals(GrammarTypeEnum.ItemListBySpelling))
				    {
						// For file-based types the value is a file name, which must be non-empty
						// and free of characters the platform forbids in file names.
						if(0 == newValue.Length)
				       	{
				            	throw new ArgumentOutOfRangeException("The filename cannot be empty");
				       	}
				       	else
				       	{
							// The invalid characters form a single regex character class, so the
							// first offending character in the value is captured and named in the
							// message.
							String invalidChars = new String(System.IO.Path.GetInvalidFileNameChars());
							String regPattern = String.Format(@"([{0}])",invalidChars);
							System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(newValue,regPattern);
				       		if(m.Success)
				       		{
				            		throw new ArgumentOutOfRangeException(String.Format("The filename contains an invalid character '{0}'",m.Groups[1].Value));
				       		}
				       	}
				    }
				}
				// Runs after validation, so base change handling only sees values that passed.
				base.OnValueChanging (element, oldValue, newValue);
			}
			private InputPropertyHandler()
			{
			}
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get { return InputDomainPropertyId; }
			}
			public sealed override string GetValue(Grammar element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.inputPropertyStorage;
			}
			public sealed override void SetValue(Grammar element, string newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				// Assigning the current value is a no-op, so no change events fire.
				string oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					// The backing field is written between the two notifications, so
					// OnValueChanging runs while the old value is still stored and OnValueChanged
					// runs after the new one is stored.
					base.ValueChanging(element, oldValue, newValue);
						element.inputPropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly InputPropertyHandler Instance = new InputPropertyHandler();
		}
		/// <summary>
		/// After Type changes, replaces Input with a starting value for the new type; because
		/// typePropertyStorage is already updated, that value is validated against the new type.
		/// </summary>
		internal sealed class TypePropertyHandler : DomainPropertyValueHandler<Grammar, GrammarTypeEnum>
		{
			protected override void OnValueChanged(Grammar element, GrammarTypeEnum oldValue, GrammarTypeEnum newValue)
			{
				// Skipped during undo, redo and rollback so the restored Input is not overwritten
				// by a default.
				if(!element.Store.InUndoRedoOrRollback)
				{
					if(newValue.Equals(GrammarTypeEnum.RangePositiveIntCardinal) ||
					   newValue.Equals(GrammarTypeEnum.RangePositiveIntOrdinal))
				    {
				       	// The default range satisfies the ascending check: 1 is less than 20.
				       	element.Input = "1-20";
				    }
					else if(newValue.Equals(GrammarTypeEnum.SetPositiveIntCardinal) ||
					   newValue.Equals(GrammarTypeEnum.SetPositiveIntOrdinal))
				    {
				       	element.Input = "1,3,5,7,9";
				    }
					else if(newValue.Equals(GrammarTypeEnum.AlphaNumericRegex))
				    {
				       	element.Input = @"\d{9}";
				    }
					else if(newValue.Equals(GrammarTypeEnum.URL))
				    {
				       	element.Input = "http://";
				    }
					else if(newValue.Equals(GrammarTypeEnum.JSExpression))
				    {
				       	element.Input = "'http://test.com/grammar.cgi?var=' + jsvar";
				    }
				    else
				    {
						// Reached for Custom, ItemList and ItemListBySpelling; only Custom gets
						// the grxml extension.
						string fileType = "txt";
						if(newValue.Equals(GrammarTypeEnum.Custom))
						{
							fileType = "grxml";
						} 
				       	// Builds encodedName-mode.extension, e.g. EncodedName 'menu', Mode Voice
				       	// and Type Custom give 'menu-voice.grxml'; a null AudioPresentation or
				       	// Presentation makes this throw NullReferenceException.
				       	element.Input = String.Format("{0}-{1}.{2}",
				                                   	element.AudioPresentation.Presentation.EncodedName,
				                                   	element.Mode.ToString().ToLower(),
								   	fileType);
				    }
				}
				base.OnValueChanged(element, oldValue, newValue);
			}
			private TypePropertyHandler()
			{
			}
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get { return TypeDomainPropertyId; }
			}
			public sealed override GrammarTypeEnum GetValue(Grammar element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.typePropertyStorage;
			}
			public sealed override void SetValue(Grammar element, GrammarTypeEnum newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				GrammarTypeEnum oldValue = GetValue(element);
				// Re-selecting the current type leaves Input untouched because no change events
				// fire.
				if (newValue != oldValue)
				{
					base.ValueChanging(element, oldValue, newValue);
						element.typePropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly TypePropertyHandler Instance = new TypePropertyHandler();
		}
		/// <summary>
		/// Mode has no validation or side effects; changing it does not regenerate Input.
		/// </summary>
		internal sealed class ModePropertyHandler : DomainPropertyValueHandler<Grammar, GrammarModeEnum>
		{
			private ModePropertyHandler()
			{
			}
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get { return ModeDomainPropertyId; }
			}
			public sealed override GrammarModeEnum GetValue(Grammar element)
			{
				if (element == null) throw new ArgumentNullException("element");
				return element.modePropertyStorage;
			}
			public sealed override void SetValue(Grammar element, GrammarModeEnum newValue)
			{
				if (element == null) throw new ArgumentNullException("element");
				GrammarModeEnum oldValue = GetValue(element);
				if (newValue != oldValue)
				{
					base.ValueChanging(element, oldValue, newValue);
						element.modePropertyStorage = newValue;
					base.ValueChanged(element, oldValue, newValue);
				}
			}
			public static readonly ModePropertyHandler Instance = new ModePropertyHandler();
		}
		#endregion
	}	
}
