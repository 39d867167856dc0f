namespace Caldetix.Studio.Tml
{
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Validation;


	#region TmlDomainModel

	public partial class TmlDomainModel
	{
		#region Rule Helpers


		#endregion
	}

	#endregion
}
