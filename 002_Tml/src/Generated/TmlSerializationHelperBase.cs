using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Helper class for serializing and deserializing Tml models (.tml) and their diagrams (.tml.diagram).
	/// </summary>
	public abstract class TmlSerializationHelperBase
	{
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		protected TmlSerializationHelperBase()
		{
		}
		#endregion

		#region Schema and version
		/// <summary>
		/// Target namespace of the model file schema (written on the model root only).
		/// </summary>
		private const string SchemaTargetNamespace = "http://schemas.microsoft.com/dsltools/Tml";

		/// <summary>
		/// Version of the model and diagram files written by this designer.
		/// </summary>
		private static readonly Version CurrentVersion = new Version(1, 0, 0, 0);
		#endregion

		#region Serializer directory and moniker resolvers
		/// <summary>
		/// Creates the serializer directory used for one load or save: the design surface serializers and the Tml ones.
		/// </summary>
		private DomainXmlSerializerDirectory CreateSerializerDirectory()
		{
			DomainXmlSerializerDirectory directory = new DomainXmlSerializerDirectory();
			directory.AddBehavior(CoreDesignSurfaceSerializationBehavior.Instance);
			directory.AddBehavior(TmlSerializationBehavior.Instance);
			return directory;
		}

		/// <summary>
		/// Returns a new moniker resolver for each domain model whose elements are in the store (always one for the Tml
		/// domain model). The caller owns (and disposes) the resolvers.
		/// </summary>
		/// <param name="store">Store whose elements the resolvers name.</param>
		public virtual IDictionary<Guid, IMonikerResolver> GetMonikerResolvers(Store store)
		{
			#region Check Parameters
			Debug.Assert(store != null);
			if (store == null)
				throw new ArgumentNullException("store");
			#endregion

			return this.GetMonikerResolvers(store, this.CreateSerializerDirectory());
		}

		private IDictionary<Guid, IMonikerResolver> GetMonikerResolvers(Store store, DomainXmlSerializerDirectory directory)
		{
			Dictionary<Guid, IMonikerResolver> result = new Dictionary<Guid, IMonikerResolver>();
			result.Add(TmlDomainModel.DomainModelId, new SimpleMonikerResolver(store, TmlDomainModel.DomainModelId, directory));
			result.Add(CoreDesignSurfaceDomainModel.DomainModelId, new SimpleMonikerResolver(store, CoreDesignSurfaceDomainModel.DomainModelId, directory));
			foreach (ModelElement element in store.ElementDirectory.AllElements)
			{
				Guid domainModelId = element.GetDomainClass().DomainModel.Id;
				if (!result.ContainsKey(domainModelId))
				{
					result.Add(domainModelId, new SimpleMonikerResolver(store, domainModelId, directory));
				}
			}
			return result;
		}

		/// <summary>
		/// Resolves the monikers read so far: each one becomes the role player it stands for; one that names no element
		/// is reported as an error in the result.
		/// </summary>
		private void ResolveMonikers(SerializationResult serializationResult, Store store, DomainXmlSerializerDirectory directory)
		{
			foreach (IMonikerResolver resolver in this.GetMonikerResolvers(store, directory).Values)
			{
				SimpleMonikerResolver simpleMonikerResolver = resolver as SimpleMonikerResolver;
				if (simpleMonikerResolver != null)
				{
					simpleMonikerResolver.ResolveMonikers(serializationResult);
					simpleMonikerResolver.Dispose();
				}
			}
		}
		#endregion

		#region Load model
		/// <summary>
		/// Loads a Tml model from the given file into the default partition of the store. Messages are not kept.
		/// The caller may have a transaction open; the load runs in a (nested) serializing transaction of its own.
		/// </summary>
		/// <returns>The loaded model, or null when the file could not be read.</returns>
		public virtual VoiceApplicationModel LoadModel(Store store, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			#region Check Parameters
			if (store == null)
				throw new ArgumentNullException("store");
			#endregion

			return this.LoadModel(new SerializationResult(), store, fileName, schemaResolver, validationController);
		}

		/// <summary>
		/// Loads a Tml model from the given file into the default partition of the store.
		/// </summary>
		/// <param name="serializationResult">Receives the messages; Failed is set when the file could not be read.</param>
		/// <returns>The loaded model, or null when the load failed (no element of the file stays in the store then).</returns>
		private VoiceApplicationModel LoadModel(SerializationResult serializationResult, Store store, string fileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			#region Check Parameters
			if (serializationResult == null)
				throw new ArgumentNullException("serializationResult");
			if (store == null)
				throw new ArgumentNullException("store");
			if (string.IsNullOrEmpty(fileName))
				throw new ArgumentNullException("fileName");
			#endregion

			DomainXmlSerializerDirectory directory = this.CreateSerializerDirectory();
			VoiceApplicationModel modelRoot = null;
			using (Transaction transaction = store.TransactionManager.BeginTransaction("Load model from " + fileName, true))
			{
				modelRoot = this.ReadModelFile(serializationResult, store.DefaultPartition, fileName, schemaResolver, directory);
				if (!serializationResult.Failed)
				{
					this.ResolveMonikers(serializationResult, store, directory);
				}
				if (serializationResult.Failed)
				{
					// Disposing without commit rolls back whatever was read.
					return null;
				}
				transaction.Commit();
			}
			this.ValidateAfterLoad(store, validationController);
			return modelRoot;
		}

		/// <summary>
		/// Loads a Tml model and its diagram. A missing, empty or unreadable diagram file gives a new diagram with a shape
		/// for each element of the model. Diagram problems are reported as warnings; only model problems fail the load.
		/// </summary>
		/// <returns>The loaded model (its diagram is in the store and presents it), or null when the model failed.</returns>
		public virtual VoiceApplicationModel LoadModelAndDiagram(SerializationResult serializationResult, Store store, string modelFileName, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			#region Check Parameters
			if (serializationResult == null)
				throw new ArgumentNullException("serializationResult");
			if (store == null)
				throw new ArgumentNullException("store");
			if (string.IsNullOrEmpty(modelFileName))
				throw new ArgumentNullException("modelFileName");
			if (string.IsNullOrEmpty(diagramFileName))
				throw new ArgumentNullException("diagramFileName");
			#endregion

			DomainXmlSerializerDirectory directory = this.CreateSerializerDirectory();
			VoiceApplicationModel modelRoot = null;
			using (Transaction transaction = store.TransactionManager.BeginTransaction("Load model and diagram from " + modelFileName, true))
			{
				modelRoot = this.ReadModelFile(serializationResult, store.DefaultPartition, modelFileName, schemaResolver, directory);
				if (!serializationResult.Failed)
				{
					this.ResolveMonikers(serializationResult, store, directory);
				}
				if (serializationResult.Failed)
				{
					// The diagram is not read when the model failed; disposing without commit rolls back the model.
					return null;
				}

				TmlDiagram diagram = null;
				if (File.Exists(diagramFileName) && !IsBlankFile(diagramFileName))
				{
					diagram = this.LoadDiagram(serializationResult, store, modelRoot, diagramFileName, directory);
				}
				if (diagram == null)
				{
					diagram = this.CreateDiagram(store.DefaultPartition, modelRoot);
				}
				// Binds the connectors to their transitions, drops shapes of missing elements, adds the missing shapes.
				diagram.PostDeserialization(true);
				transaction.Commit();
			}
			this.ValidateAfterLoad(store, validationController);
			return modelRoot;
		}

		/// <summary>
		/// Reads the diagram file in a nested transaction. When it cannot be read (broken XML, unknown root, dangling
		/// monikers...) its messages are kept as warnings, the transaction is rolled back and null is returned.
		/// </summary>
		private TmlDiagram LoadDiagram(SerializationResult serializationResult, Store store, VoiceApplicationModel modelRoot, string diagramFileName, DomainXmlSerializerDirectory directory)
		{
			SerializationResult diagramResult = new SerializationResult();
			TmlDiagram diagram = null;
			using (Transaction transaction = store.TransactionManager.BeginTransaction("Load diagram from " + diagramFileName, true))
			{
				diagram = this.ReadDiagramFile(diagramResult, store.DefaultPartition, diagramFileName, directory);
				if (!diagramResult.Failed)
				{
					this.ResolveMonikers(diagramResult, store, directory);
				}
				if (!diagramResult.Failed)
				{
					if (diagram.Subject != modelRoot)
					{
						diagram.Subject = modelRoot;
					}
					transaction.Commit();
				}
				else
				{
					diagram = null;
				}
			}

			foreach (SerializationMessage message in diagramResult)
			{
				SerializationMessageKind kind = message.Kind == SerializationMessageKind.Error ? SerializationMessageKind.Warning : message.Kind;
				serializationResult.AddMessage(new SerializationMessage(kind, message.Message, message.Location, message.Line, message.Column));
			}
			if (diagram == null)
			{
				serializationResult.AddMessage(new SerializationMessage(SerializationMessageKind.Warning,
					string.Format(CultureInfo.CurrentCulture, "The diagram file '{0}' could not be read; a new diagram was made.", diagramFileName),
					diagramFileName, 0, 0));
			}
			return diagram;
		}

		/// <summary>
		/// Creates a new, empty diagram presenting the model; PostDeserialization then gives it a shape for each state
		/// (error handlers and confirmations as ports of their owner's shape) and a connector for each transition.
		/// </summary>
		private TmlDiagram CreateDiagram(Partition partition, VoiceApplicationModel modelRoot)
		{
			TmlDiagram diagram = new TmlDiagram(partition);
			diagram.Subject = modelRoot;
			return diagram;
		}

		private void ValidateAfterLoad(Store store, ValidationController validationController)
		{
			if (validationController != null)
			{
				validationController.Validate(store, ValidationCategories.Load);
			}
		}
		#endregion

		#region Reading files
		private VoiceApplicationModel ReadModelFile(SerializationResult serializationResult, Partition partition, string fileName, ISchemaResolver schemaResolver, DomainXmlSerializerDirectory directory)
		{
			SerializationContext serializationContext = new SerializationContext(directory, fileName, serializationResult);
			if (!File.Exists(fileName))
			{
				serializationResult.AddMessage(new SerializationMessage(SerializationMessageKind.Error,
					string.Format(CultureInfo.CurrentCulture, "The model file '{0}' does not exist.", fileName), fileName, 0, 0));
				return null;
			}
			if (IsBlankFile(fileName))
			{
				// A blank file holds an empty model.
				return new VoiceApplicationModel(partition);
			}

			DomainClassXmlSerializer rootSerializer = directory.GetSerializer(VoiceApplicationModel.DomainClassId);
			Debug.Assert(rootSerializer != null, "Cannot find serializer for VoiceApplicationModel!");
			return this.ReadRootElement(serializationContext, rootSerializer, partition, fileName, schemaResolver, SchemaTargetNamespace) as VoiceApplicationModel;
		}

		private TmlDiagram ReadDiagramFile(SerializationResult serializationResult, Partition partition, string fileName, DomainXmlSerializerDirectory directory)
		{
			SerializationContext serializationContext = new SerializationContext(directory, fileName, serializationResult);
			DomainClassXmlSerializer rootSerializer = directory.GetSerializer(TmlDiagram.DomainClassId);
			Debug.Assert(rootSerializer != null, "Cannot find serializer for TmlDiagram!");
			TmlDiagram diagram = this.ReadRootElement(serializationContext, rootSerializer, partition, fileName, null, null) as TmlDiagram;
			if (diagram == null && !serializationResult.Failed)
			{
				serializationResult.AddMessage(new SerializationMessage(SerializationMessageKind.Error,
					string.Format(CultureInfo.CurrentCulture, "The file '{0}' holds no Tml diagram.", fileName), fileName, 0, 0));
			}
			return diagram;
		}

		/// <summary>
		/// Reads the root element of a file with its serializer. XML errors and the exceptions that property handlers raise
		/// for invalid values become error messages (with line and column).
		/// </summary>
		private ModelElement ReadRootElement(SerializationContext serializationContext, DomainClassXmlSerializer rootSerializer, Partition partition, string fileName, ISchemaResolver schemaResolver, string targetNamespace)
		{
			ModelElement rootElement = null;
			XmlReaderSettings settings = this.CreateXmlReaderSettings(serializationContext, schemaResolver, targetNamespace);
			using (FileStream stream = File.OpenRead(fileName))
			using (XmlReader reader = XmlReader.Create(stream, settings, fileName))
			{
				try
				{
					reader.MoveToContent();
					this.CheckVersion(serializationContext, reader);
					if (!serializationContext.Result.Failed)
					{
						rootElement = rootSerializer.TryCreateInstance(serializationContext, reader, partition);
						if (rootElement != null)
						{
							rootSerializer.Read(serializationContext, rootElement, reader);
						}
						else if (!serializationContext.Result.Failed)
						{
							AddError(serializationContext, reader, string.Format(CultureInfo.CurrentCulture,
								"The root element '{0}' is not a '{1}' element.", reader.LocalName, rootSerializer.XmlTagName));
						}
					}
				}
				catch (XmlException e)
				{
					serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Error, e.Message, fileName, e.LineNumber, e.LinePosition));
				}
				catch (Exception e)
				{
					// Property handlers reject invalid values by throwing (ArgumentOutOfRangeException...).
					if (e is OutOfMemoryException || e is StackOverflowException)
						throw;
					AddError(serializationContext, reader, e.Message);
				}
			}
			return serializationContext.Result.Failed ? null : rootElement;
		}

		private XmlReaderSettings CreateXmlReaderSettings(SerializationContext serializationContext, ISchemaResolver schemaResolver, string targetNamespace)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			settings.IgnoreWhitespace = true;
			if (schemaResolver != null && !string.IsNullOrEmpty(targetNamespace))
			{
				IList<string> schemaFiles = schemaResolver.ResolveSchema(targetNamespace);
				if (schemaFiles != null && schemaFiles.Count > 0)
				{
					foreach (string schemaFile in schemaFiles)
					{
						settings.Schemas.Add(targetNamespace, schemaFile);
					}
					settings.ValidationType = ValidationType.Schema;
					settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
					settings.ValidationEventHandler += delegate(object sender, ValidationEventArgs args)
					{
						// Schema validation only warns: the serializers decide what they can read.
						serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Warning, args.Message,
							serializationContext.Location, args.Exception != null ? args.Exception.LineNumber : 0, args.Exception != null ? args.Exception.LinePosition : 0));
					};
				}
			}
			return settings;
		}

		/// <summary>
		/// Checks the dslVersion of the root element: a file of another major/minor version cannot be read.
		/// </summary>
		private void CheckVersion(SerializationContext serializationContext, XmlReader reader)
		{
			string dslVersionStr = reader.GetAttribute("dslVersion");
			if (dslVersionStr == null)
			{
				return;
			}
			Version dslVersion;
			try
			{
				dslVersion = new Version(dslVersionStr);
			}
			catch (Exception e)
			{
				if (e is ArgumentException || e is FormatException || e is OverflowException)
				{
					TmlSerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(Version), dslVersionStr);
					return;
				}
				throw;
			}
			if (dslVersion.Major != CurrentVersion.Major || dslVersion.Minor != CurrentVersion.Minor)
			{
				AddError(serializationContext, reader, string.Format(CultureInfo.CurrentCulture,
					"The file was written in version {0} of the Tml language; this designer reads version {1}.", dslVersion, CurrentVersion));
			}
		}

		private static void AddError(SerializationContext serializationContext, XmlReader reader, string message)
		{
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			int line = lineInfo != null && lineInfo.HasLineInfo() ? lineInfo.LineNumber : 0;
			int column = lineInfo != null && lineInfo.HasLineInfo() ? lineInfo.LinePosition : 0;
			serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Error, message, serializationContext.Location, line, column));
		}

		private static bool IsBlankFile(string fileName)
		{
			FileInfo fileInfo = new FileInfo(fileName);
			if (fileInfo.Length == 0)
			{
				return true;
			}
			return File.ReadAllText(fileName).Trim('\uFEFF', ' ', '\t', '\r', '\n', '\0').Length == 0;
		}
		#endregion

		#region Save
		/// <summary>
		/// Saves the model to the file; nothing is written unless the whole model could be serialized.
		/// </summary>
		public virtual void SaveModel(SerializationResult serializationResult, VoiceApplicationModel modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			#region Check Parameters
			if (serializationResult == null)
				throw new ArgumentNullException("serializationResult");
			if (modelRoot == null)
				throw new ArgumentNullException("modelRoot");
			if (string.IsNullOrEmpty(fileName))
				throw new ArgumentNullException("fileName");
			#endregion

			byte[] content = this.SerializeModel(serializationResult, modelRoot, fileName, encoding, writeOptionalPropertiesWithDefaultValue);
			if (!serializationResult.Failed)
			{
				File.WriteAllBytes(fileName, content);
			}
		}

		/// <summary>
		/// Saves the diagram to the file; nothing is written unless the whole diagram could be serialized.
		/// </summary>
		public virtual void SaveDiagram(SerializationResult serializationResult, TmlDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			#region Check Parameters
			if (serializationResult == null)
				throw new ArgumentNullException("serializationResult");
			if (diagram == null)
				throw new ArgumentNullException("diagram");
			if (string.IsNullOrEmpty(diagramFileName))
				throw new ArgumentNullException("diagramFileName");
			#endregion

			byte[] content = this.SerializeDiagram(serializationResult, diagram, diagramFileName, encoding, writeOptionalPropertiesWithDefaultValue);
			if (!serializationResult.Failed)
			{
				File.WriteAllBytes(diagramFileName, content);
			}
		}

		/// <summary>
		/// Saves the model and its diagram; neither file is written unless both could be serialized.
		/// </summary>
		public virtual void SaveModelAndDiagram(SerializationResult serializationResult, VoiceApplicationModel modelRoot, string modelFileName, TmlDiagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			#region Check Parameters
			if (serializationResult == null)
				throw new ArgumentNullException("serializationResult");
			if (modelRoot == null)
				throw new ArgumentNullException("modelRoot");
			if (string.IsNullOrEmpty(modelFileName))
				throw new ArgumentNullException("modelFileName");
			if (diagram == null)
				throw new ArgumentNullException("diagram");
			if (string.IsNullOrEmpty(diagramFileName))
				throw new ArgumentNullException("diagramFileName");
			#endregion

			byte[] modelContent = this.SerializeModel(serializationResult, modelRoot, modelFileName, encoding, writeOptionalPropertiesWithDefaultValue);
			if (serializationResult.Failed)
			{
				return;
			}
			byte[] diagramContent = this.SerializeDiagram(serializationResult, diagram, diagramFileName, encoding, writeOptionalPropertiesWithDefaultValue);
			if (serializationResult.Failed)
			{
				return;
			}
			File.WriteAllBytes(modelFileName, modelContent);
			File.WriteAllBytes(diagramFileName, diagramContent);
		}

		/// <summary>
		/// The model as the text of its file (without byte order mark).
		/// </summary>
		public virtual string GetSerializedModelString(VoiceApplicationModel modelRoot, Encoding encoding)
		{
			#region Check Parameters
			if (modelRoot == null)
				throw new ArgumentNullException("modelRoot");
			#endregion

			if (encoding == null)
			{
				encoding = Encoding.UTF8;
			}
			SerializationResult serializationResult = new SerializationResult();
			byte[] content = this.SerializeModel(serializationResult, modelRoot, string.Empty, encoding, false);
			if (serializationResult.Failed)
			{
				return string.Empty;
			}
			return encoding.GetString(content).TrimStart('\uFEFF').TrimEnd('\0');
		}

		private byte[] SerializeModel(SerializationResult serializationResult, VoiceApplicationModel modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			RootElementSettings rootElementSettings = new RootElementSettings();
			rootElementSettings.SchemaTargetNamespace = SchemaTargetNamespace;
			rootElementSettings.Version = CurrentVersion;
			return this.SerializeRootElement(serializationResult, modelRoot, fileName, encoding, writeOptionalPropertiesWithDefaultValue, rootElementSettings);
		}

		private byte[] SerializeDiagram(SerializationResult serializationResult, TmlDiagram diagram, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			RootElementSettings rootElementSettings = new RootElementSettings();
			rootElementSettings.Version = CurrentVersion;
			return this.SerializeRootElement(serializationResult, diagram, fileName, encoding, writeOptionalPropertiesWithDefaultValue, rootElementSettings);
		}

		private byte[] SerializeRootElement(SerializationResult serializationResult, ModelElement rootElement, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue, RootElementSettings rootElementSettings)
		{
			DomainXmlSerializerDirectory directory = this.CreateSerializerDirectory();
			SerializationContext serializationContext = new SerializationContext(directory, fileName, serializationResult);
			serializationContext.WriteOptionalPropertiesWithDefaultValue = writeOptionalPropertiesWithDefaultValue;

			DomainClassXmlSerializer rootSerializer = directory.GetSerializer(rootElement.GetDomainClass().Id);
			Debug.Assert(rootSerializer != null, "Cannot find serializer for " + rootElement.GetDomainClass().Name + "!");

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = encoding ?? Encoding.UTF8;
			using (MemoryStream stream = new MemoryStream())
			{
				using (XmlWriter writer = XmlWriter.Create(stream, settings))
				{
					rootSerializer.Write(serializationContext, rootElement, writer, rootElementSettings);
				}
				return stream.ToArray();
			}
		}
		#endregion
	}
}
