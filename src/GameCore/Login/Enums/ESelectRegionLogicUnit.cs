namespace GameCore.Login.Enums
{
	/// <summary>
	/// Member order fixes the underlying integer values, so new members belong at the end.
	/// </summary>
	public enum ESelectRegionLogicUnit
	{
		ListButtonPressed,
		SwitchListState,
		DrawCurrentRegion,
		AttachRegionRow
	}
}
