// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// the outcome of a load or save: its messages (kind, text, file, line, column) and whether it failed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.VisualStudio.Modeling
{
	public enum SerializationMessageKind
	{
		Warning,
		Error
	}

	public sealed class SerializationMessage
	{
		public SerializationMessage(SerializationMessageKind kind, string message, string location, int line, int column)
		{
			this.Kind = kind;
			this.Message = message ?? string.Empty;
			this.Location = location ?? string.Empty;
			this.Line = line;
			this.Column = column;
		}

		public SerializationMessageKind Kind { get; private set; }

		public string Message { get; private set; }

		public string Location { get; private set; }

		public int Line { get; private set; }

		public int Column { get; private set; }

		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "{0}({1},{2}): {3}: {4}", this.Location, this.Line, this.Column, this.Kind, this.Message);
		}
	}

	public class SerializationResult : IEnumerable<SerializationMessage>
	{
		private readonly List<SerializationMessage> messages = new List<SerializationMessage>();

		public SerializationResult()
		{
		}

		/// <summary>True once an error has been reported (or when set by the caller).</summary>
		public bool Failed { get; set; }

		/// <summary>Adds a message; an error marks the result failed.</summary>
		public void AddMessage(SerializationMessage message)
		{
			if (message == null) throw new ArgumentNullException("message");
			this.messages.Add(message);
			if (message.Kind == SerializationMessageKind.Error)
			{
				this.Failed = true;
			}
		}

		public IEnumerator<SerializationMessage> GetEnumerator()
		{
			return this.messages.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
