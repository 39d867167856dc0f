/*
 * Exception for regular expression parse failures, with the standard constructor set: default
 * message, custom message, wrapped inner exception, and the protected serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace GrammarControls
{
    [Serializable]
    public class RegexpParsingException : Exception
    {
        public RegexpParsingException()
            : base("Failed to parse the regular expression") { }
        public RegexpParsingException(string message)
            : base(message) { }
        public RegexpParsingException(string message, Exception innerException)
            : base(message, innerException) { }
        protected RegexpParsingException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
