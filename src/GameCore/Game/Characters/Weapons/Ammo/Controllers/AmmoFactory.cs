/*
 * Creates Ammo inventory items by key, taking a fresh data copy from the ammo data provider for
 * each item; an unknown key throws from the provider's lookup.
 */
using GameCore.Game.Characters.Weapons.Ammo.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.Weapons.Ammo.Controllers
{
    public class AmmoFactory : IAmmoFactory
    {
        private readonly IAmmoDataProvider _ammoDataProvider;

        public AmmoFactory(IAmmoDataProvider ammoDataProvider)
        {
            _ammoDataProvider = ammoDataProvider;
        }

        public IInventoryItem CreateAmmo(string key)
        {
            var ammoData = _ammoDataProvider.GetAmmoData(key);

            return new Ammo(ammoData);
        }
    }
}
