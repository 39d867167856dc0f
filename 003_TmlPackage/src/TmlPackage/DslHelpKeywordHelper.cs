using System;

using Microsoft.VisualStudio.Modeling;

namespace Caldetix.Studio.Tml
{
	#region TmlHelpKeywordHelper
	/// <summary>
	/// Gives the F1 help keyword of a model or diagram element: the full name of the element's domain class.
	/// </summary>
	internal sealed class TmlHelpKeywordHelper
	{
		private static TmlHelpKeywordHelper instance;

		/// <summary>
		/// Single instance of the helper.
		/// </summary>
		public static TmlHelpKeywordHelper Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new TmlHelpKeywordHelper();
				}
				return instance;
			}
		}

		private TmlHelpKeywordHelper()
		{
		}

		/// <summary>
		/// Returns the help keyword of the element (empty for no element).
		/// </summary>
		/// <param name="element">The selected element.</param>
		public string GetHelpKeyword(ModelElement element)
		{
			if (element == null)
			{
				return string.Empty;
			}
			return element.GetDomainClass().ImplementationClass.FullName;
		}
	}
	#endregion
}
