namespace GrammarControls
{
	/// <summary>
	/// The SRGS scope of a rule: public rules can be referenced from other grammars.
	/// </summary>
	public enum RuleScope { PRIVATE = 0, PUBLIC }
}
