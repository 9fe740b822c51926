namespace GameCore.Login.Enums
{
	/// <summary>
	/// Normal is the zero value, so an unset field of this type reads as Normal.
	/// </summary>
	public enum ELoginState
	{
		Normal,
		Blocked
	}
}
