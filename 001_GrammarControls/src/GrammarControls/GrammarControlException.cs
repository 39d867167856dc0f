/*
 * Exception whose Message property returns the text passed to its only constructor.
 */
using System;

namespace GrammarControls
{
	public class GrammarControlException : Exception
	{
		string _message;
		public GrammarControlException(string message)
		{
			_message = message;
		}

		public override string Message
		{
			get { return _message; }
		}
	}
}
