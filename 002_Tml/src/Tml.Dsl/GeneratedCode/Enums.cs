namespace Caldetix.Studio.Tml
{
	#region Value Types

	/// <summary>
	/// Kind of a UserInput state; ConfidenceBasedConfirmation gives the state a Confirmation.
	/// </summary>
	public enum UserInputTypeEnum
	{
		Menu,
		ConfidenceBasedConfirmation,
	}
	/// <summary>
	/// Whether "go back" stops at a UserInput state (True), passes it (False) or ends there (End).
	/// </summary>
	public enum GobackStopsHereEnum
	{
		True,
		False,
		End,
	}
	/// <summary>
	/// Kind of a Decision state.
	/// </summary>
	public enum DecisionTypeEnum
	{
		Custom,
		xTimesThru,
		HighConfidence,
		LowConfidence,
	}
	/// <summary>
	/// HTTP method of a Fetch or SubDialog state.
	/// </summary>
	public enum FetchMethodEnum
	{
		@get,
	}
	/// <summary>
	/// Encoding of the data a Fetch or SubDialog state submits.
	/// </summary>
	public enum FetchEncodingTypeEnum
	{
		urlencoded,
	}
	/// <summary>
	/// When an audio item plays; ordered (AudioComparer sorts by it).
	/// </summary>
	public enum AudioHandlerEnum
	{
		Prompt,
	}
	/// <summary>
	/// How an Exit state leaves its module.
	/// </summary>
	public enum ExitTypeEnum
	{
		Return,
		Reprompt,
	}
	/// <summary>
	/// How the audio items of an AudioPresentation are played.
	/// </summary>
	public enum AudioTypeEnum
	{
		Sequential,
	}
	/// <summary>
	/// Kind of a Transfer state; only a Bridge transfer returns and has an outgoing transition.
	/// </summary>
	public enum TransferTypeEnum
	{
		Bridge,
		Blind,
	}
	/// <summary>
	/// Where the label of a transition connector is shown; Hidden hides it.
	/// </summary>
	public enum LabelPositionEnum
	{
		SourceTop,
		SourceBottom,
		TargetTop,
		TargetBottom,
		Hidden,
	}
	#endregion
}
