/*
 * Inventory item whose use is a timed countdown. StartUse arms a timer from Cooldown and keeps the
 * finish callback. CustomUpdate, driven by the caller, advances Progress and calls the callback
 * with the kit's restore values when the timer reaches zero. StopUse cancels.
 */
using System;
using GameCore.Game.Characters.AidKits.Data;
using GameCore.Game.Characters.AidKits.Interfaces;
using GameCore.Game.Inventory.Structure.Implementations;
using GameCore.Game.Inventory.Structure.Interfaces;

namespace GameCore.Game.Characters.AidKits.Controllers
{
    public class AidKit : AbstractInventoryItem, IAidKit
    {
        private readonly AidKitData _aidKitData;
        
        private Action<int, int, float> _onFinishUse;

        private float? _useTimer;

        public AidKit(IInventoryItemData inventoryItemData, AidKitData aidKitData) : base(inventoryItemData)
        {
            _aidKitData = aidKitData;

            InUse = false;
            Progress = 0f;
        }
        
        public bool InUse { get; private set; }
        public float Progress { get; private set; }

        public override void Accept(IInventoryVisitor visitor)
        {
            visitor.VisitAidKit(this);
        }

        public void StartUse(Action<int, int, float> onFinishUse)
        {
            InUse = true;
            _onFinishUse = onFinishUse;
            _useTimer = _aidKitData.Cooldown;
        }

        public void StopUse()
        {
            InUse = false;
            _onFinishUse = null;
            _useTimer = null;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_useTimer.HasValue)
            {
                // Progress is computed before the subtraction, e.g. Cooldown 4 with 1 left gives
                // 0.75. With Cooldown 0, Progress is left as is and the callback fires on the
                // first update.
                if (_aidKitData.Cooldown != 0)
                    Progress = 1 - _useTimer.Value / _aidKitData.Cooldown;

                _useTimer -= deltaTime;
                
                if (_useTimer <= 0)
                {
                    // Clearing the timer here makes the callback fire once per StartUse.
                    _useTimer = null;
                    _onFinishUse?.Invoke(_aidKitData.RestoredHp, _aidKitData.MaxPlayerHp, _aidKitData.RestoreTime);
                }
            }
        }
    }
}
