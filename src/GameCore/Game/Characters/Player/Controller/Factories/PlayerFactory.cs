/*
 * Creates a bare player with a new character model at 100 hp, fresh empty containers and an empty
 * inventory, which PlayerBuilder then fills in.
 */
using GameCore.Game.Characters.Containers;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Player.Controller.Factories
{
    public class PlayerFactory : IPlayerFactory
    {
        private readonly IInventoryFactory _inventoryFactory;
        public PlayerFactory(IInventoryFactory inventoryFactory)
        {
            _inventoryFactory = inventoryFactory;
        }
        
        public IPlayer CreatePlayer(string nickname, bool isLocal)
        {
            int hp = 100;
            CharacterModel model = new CharacterModel(nickname, hp);
            
            // The isLocal flag goes both to the player and to its new network container, so both
            // are created with the same flag.
            return new Player (
                isLocal: isLocal, 
                model: model, 
                networkContainer: new NetworkContainer(isLocal), 
                avatarsContainer: new AvatarsContainer(), 
                weaponsContainer: new WeaponsContainer(), 
                inventory: _inventoryFactory.CreateEmptyInventory());
        }

    }
}
