// Stand-in for the Visual Studio Modeling SDK (DSL Tools runtime), Microsoft.VisualStudio.Modeling:
// the context handed to every serializer during one load or save.
using System;

namespace Microsoft.VisualStudio.Modeling
{
	public class SerializationContext
	{
		private readonly DomainXmlSerializerDirectory directory;
		private readonly string location;
		private readonly SerializationResult result;

		public SerializationContext(DomainXmlSerializerDirectory directory, string location, SerializationResult result)
		{
			if (directory == null) throw new ArgumentNullException("directory");
			this.directory = directory;
			this.location = location ?? string.Empty;
			this.result = result ?? new SerializationResult();
		}

		/// <summary>The serializers to use.</summary>
		public DomainXmlSerializerDirectory Directory
		{
			get { return this.directory; }
		}

		/// <summary>The file (or other source) being read or written; messages and monikers carry it.</summary>
		public string Location
		{
			get { return this.location; }
		}

		/// <summary>Where the messages go; Failed stops the serializers.</summary>
		public SerializationResult Result
		{
			get { return this.result; }
		}

		/// <summary>When true, properties are written even when they hold their default value.</summary>
		public bool WriteOptionalPropertiesWithDefaultValue { get; set; }
	}
}
