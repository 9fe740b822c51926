/*
 * Loads bot names from a path and returns a random name for a bot id.
 */
namespace GameCore.Game.Characters.Bots.Interfaces
{
    public interface IBotNamesProvider
    {
        void LoadData(string path);
        string GetRandomBotNameById(int id);
    }
}
