using System;
using System.ComponentModel.Design;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// Constants class
	/// </summary>
	internal static class Constants
	{
		#region File extension constants
		/// <summary>
		/// The registered extension for serialization of Tml designer files
		/// </summary>
		public const string DesignerFileExtension = "tml";
		#endregion

		#region ProvideBindingPath constants
		/// <summary>
		/// These three values go together into the binding path registration.
		/// </summary>
		public const string ProductName = "Voice Studio";
		public const string CompanyName = "Caldetix";
		public const string ProductVersion = "1.0.0.0";
		#endregion 

		#region Package and Factory Guids
		/// <summary>
		/// Guid for the Tml designer package
		/// </summary>
		public const string TmlPackageId = "a0cdc07c-a0f9-4933-ad1d-3d135dfce7c6";

		/// <summary>
		/// Guid of the editor factory for Tml designer
		/// </summary>
		public const string TmlEditorFactoryId = "bc6bf4f8-5775-496b-8b60-6dbdc96fe716";
		#endregion

		#region ModelExplorerToolWindow constants
		/// <summary>
		/// Guid of the tool window for this domain
		/// </summary>
		public const string TmlModelExplorerToolWindowId = "e1c80b52-f92e-4e09-8086-4679ff13c06b";
		#endregion

		#region DiagramExtension constants
		/// <summary>
		/// The default diagram extension if the user has not registered one
		/// </summary>
		public const string DefaultDiagramExtension = ".diagram";
		#endregion

		#region Context Menu Creator constants
		/// <summary>
		/// IDs 1 to 4 share TmlCommandSetId and must match the command table, so a new command
		/// needs an unused number.
		/// </summary>
		public static readonly CommandID GenerateApplicationCommand = new CommandID(
				new Guid(TmlCommandSetId),
				2);
		
		public static readonly CommandID GenerateModuleCommand = new CommandID(
				new Guid(TmlCommandSetId),
				3);

		public static readonly CommandID PublishApplicationCommand = new CommandID(
				new Guid(TmlCommandSetId),
				4);
		
		/// <summary>
		/// The menus use 0x00010000 and 0x00010001, kept apart from the small command numbers in
		/// the same set.
		/// </summary>
		public static readonly CommandID TmlDiagramMenu = new CommandID(
				new Guid(TmlCommandSetId),
				unchecked((int)0x00010000));

		public static readonly CommandID TmlExplorerMenu = new CommandID(
				new Guid(TmlCommandSetId),
				unchecked((int)0x00010001));
		#endregion

		#region DSL Commands
		#region CommandSet guids
		/// <summary>
		/// Command set guid for the commands defined in this domain (must match guid in vsct file).
		/// </summary>
		public const string TmlCommandSetId = "1161dc76-1811-4c4d-9af3-1c93463ab3b9";
		#endregion

		#region CommandIDs
		/// <summary>
		/// Command under View menu for opening/showing the model explorer tool window
		/// </summary>
		public static readonly CommandID ViewTmlExplorerCommand = new CommandID(
				new Guid(TmlCommandSetId),
				(int)1);
		#endregion
		#endregion
	}
}
