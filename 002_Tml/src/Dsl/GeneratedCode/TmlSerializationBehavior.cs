/*
 * Supplies one shared TmlSerializationBehavior object, the sealed concrete form of
 * TmlSerializationBehaviorBase, which inherits its serializer table unchanged.
 */
#pragma warning disable 1591

namespace Caldetix.Studio.Tml
{
	#region TmlSerializationBehavior
	/// <summary>
	/// Sealed, with a private constructor, so Instance is the only way to get an object of this
	/// type.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Generated code.")]
	public sealed class TmlSerializationBehavior : global::Caldetix.Studio.Tml.TmlSerializationBehaviorBase {
		#region Singleton support

		/// <summary>
		/// TmlSerializationBehavior Singleton
		/// </summary>
		#region Customize Instance property declaration
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		#endregion //Customize Instance property declaration
		public static TmlSerializationBehavior Instance {
		// Reads the static field once into temp. On the first access it is null, so a new object
		// is created and stored, and every later access returns that stored object.
		get { TmlSerializationBehavior temp = instance; if (temp == null) instance = temp = new TmlSerializationBehavior(); return temp;}
		}
		/// <summary>
		/// Stays null until Instance is first read.
		/// </summary>
		private static TmlSerializationBehavior instance = null;

		/// <summary>
		/// TmlSerializationBehavior Private Constructor for Singleton
		/// </summary>
		private TmlSerializationBehavior()
			: base() {
		}
		#endregion // Singleton support
	}
	#endregion //TmlSerializationBehavior
}
#pragma warning restore 1591
