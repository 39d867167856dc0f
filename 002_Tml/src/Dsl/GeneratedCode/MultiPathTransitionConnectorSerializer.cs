/*
 * Declares the public, concrete serializer for MultiPathTransitionConnector elements. All reading,
 * writing, tag names and derived-type lookup come from MultiPathTransitionConnectorSerializerBase,
 * and this class adds only a public parameterless constructor.
 */
#pragma warning disable 1591

namespace Caldetix.Studio.Tml
{
	#region MultiPathTransitionConnectorSerializer
	/// <summary>
	/// TmlSerializationBehaviorBase registers this type as the serializer for
	/// MultiPathTransitionConnectorBase.DomainClassId.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Generated code."), global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class MultiPathTransitionConnectorSerializer : global::Caldetix.Studio.Tml.MultiPathTransitionConnectorSerializerBase {
		#region Constructor

		/// <summary>
		/// MultiPathTransitionConnectorSerializer Constructor.
		/// </summary>
		public MultiPathTransitionConnectorSerializer()
			: base() {
		}

		#endregion //Constructor
	}
	#endregion //MultiPathTransitionConnectorSerializer
}
#pragma warning restore 1591
