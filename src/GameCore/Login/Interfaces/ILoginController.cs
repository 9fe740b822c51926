namespace GameCore.Login.Interfaces
{
	/// <summary>
	/// Declares no members and serves only as a type to bind against.
	/// </summary>
	public interface ILoginController
	{
	}
}
