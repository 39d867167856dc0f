/*
 * Hands out one shared TmlSerializationHelper, built on the first read of Instance through the
 * private constructor, so callers reuse a single object instead of making their own.
 */
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.Runtime;

namespace Caldetix.Studio.Tml
{
	/// <summary>
	/// TmlSerializationHelper.
	/// </summary>
	public sealed class TmlSerializationHelper : TmlSerializationHelperBase
	{
		#region Constructor, domain model info
		
	    /// <summary>
	    /// Creates an instance of TmlSerializationHelper
	    /// </summary>
	    private TmlSerializationHelper() : base()
	    {
	    }
		#endregion
		
		#region Singleton pattern
		/// <summary>
		/// Null until Instance is first read; once set, nothing here assigns it again.
		/// </summary>
		private static TmlSerializationHelper instance;
	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    public static TmlSerializationHelper Instance
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				if (instance == null)
				{
					instance = new TmlSerializationHelper();
				}

				return instance;
			}
		}
		#endregion
	}
}
