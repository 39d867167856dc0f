/*
 * Exception type for lexicon failures, thrown by LexicalItem and Webster; it offers the standard
 * constructors, including the protected one that serialization uses to rebuild it.
 */
using System;
using System.Runtime.Serialization;

namespace GrammarControls
{
	[Serializable]
	public class DorsarixLexiconException : Exception
	{
		public DorsarixLexiconException()
			: base("Failed to parse the regular expression")
		{ }
		public DorsarixLexiconException(string message)
			: base(message)
		{ }
		public DorsarixLexiconException(string message, Exception innerException)
			: base(message, innerException)
		{ }
		protected DorsarixLexiconException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
