namespace GameCore.Lobby.Shop.Skins.Interfaces
{
    /// <summary>
    /// Skins and their progress are keyed by skin name. Save and Load persist and restore that
    /// state.
    /// </summary>
    public interface IShopSkinsStorage
    {
        void AddSkin(string skinName);
        void AddGetProgress(string skinName, int amount);
        int GetGetProgress(string skinName);
        bool SkinThereIs(string skinName);
        void Save();
        void Load();
    }
}
