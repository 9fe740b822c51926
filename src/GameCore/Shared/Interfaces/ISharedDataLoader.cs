namespace GameCore.Shared.Interfaces
{
	/// <summary>
	/// Returns the SharedData that other code, such as DailyTaskAwardBehavior, changes and saves.
	/// </summary>
	public interface ISharedDataLoader
	{
		SharedData Load();
	}
}
