using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Characters.Weapons.Weapon.Interfaces;
using GameCore.Game.Inventory.Structure.Interfaces;
using General.Interfaces;

namespace GameCore.Game.Inventory.Structure.Implementations
{
    /// <summary>
    /// Aid kits visitor.
    /// </summary>
    public class AidKitsVisitor : IInventoryVisitor, IUpdatable
    {
        /// <summary>
        /// Filled only by VisitAidKit; visiting a weapon adds nothing.
        /// </summary>
        private IList<IAidKit> _aidKits;
        private IAidKit _aidKitForUse;

        /// <summary>
        /// Constructor. Create new instance.
        /// </summary>
        public AidKitsVisitor()
        {
            _aidKits = new List<IAidKit>();
        }

        /// <summary>
        /// Return free aid kits count.
        /// </summary>
        public int FreeAidKitsCount => _aidKits.Count(a => !a.InUse);

        /// <inheritdoc/>
        public void VisitWeapon(IWeapon weapon)
        {
            //Nothing
        }

        /// <inheritdoc/>
        public void VisitAidKit(IAidKit aidKit)
        {
            _aidKits.Add(aidKit);
        }

        /// <summary>
        /// Reset current inventory. When need reset - call this.
        /// </summary>
        public void Reset()
        {
            // Clears only the collected kits; the kit started last stays referenced, so updates
            // and stopping still reach it.
            _aidKits.Clear();
        }

        /// <summary>
        /// Try to use aid kit if currently not used aid kit.
        /// </summary>
        /// <returns>Return used IAidKit.</returns>
        public IAidKit TryToUseAidKit(Action<int, int, float> onFinishUse)
        {
            // A new kit starts only when no collected kit is in use; null is returned if one is,
            // or if none were collected.
            if (_aidKits.Count(a => a.InUse) == 0)
            {
                _aidKitForUse = _aidKits.FirstOrDefault();

                if (_aidKitForUse != null)
                {
                    _aidKitForUse.StartUse(onFinishUse);
                    return _aidKitForUse;
                }
            }

            return null;
        }

        /// <summary>
        /// Return current aid kit in use.
        /// </summary>
        public IAidKit GetCurrentAidKitInUse()
        {
            // Not cleared on stop, so this returns the last started kit even after it is no longer
            // in use.
            return _aidKitForUse;
        }

        /// <summary>
        /// Stop to use aid kit if in use.
        /// </summary>
        public void StopUseAidKit()
        {
            if (_aidKitForUse == null)
            {
                return;
            }
            
            _aidKitForUse.StopUse();
        }

        /// <inheritdoc/>
        public void CustomUpdate(float deltaTime)
        {
            if (_aidKitForUse != null && _aidKitForUse.InUse)
            {
                _aidKitForUse.CustomUpdate(deltaTime);
            }
        }
    }
}
