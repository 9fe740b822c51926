namespace GameCore.Login.Interfaces
{
	/// <summary>
	/// Any implementation must assign error on every return path, as with any out parameter.
	/// </summary>
	public interface INicknameValidator
	{
		bool Validate(string nickname, out string error);
	}
}
