/*
 * Exception with a caller-supplied Message, thrown by Project.Save when no rule has been marked as
 * root.
 */
using System;

namespace GrammarControls
{
    public class NoRootException : Exception
    {
        string _message;
        public NoRootException(string message)
        {
            _message = message;
        }

        public override string Message
        {
            get { return _message; }
        }
    }
}
