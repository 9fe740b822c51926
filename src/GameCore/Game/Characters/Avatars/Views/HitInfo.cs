/*
 * Plain carrier for one hit's source, damage, weapon and hit type, sent as a binder payload.
 */
using GameCore.Game.Characters.Avatars.Enums;
using GameCore.Game.Characters.Weapons.Data;

namespace GameCore.Game.Characters.Avatars.Views
{
    public class HitInfo
    {
        internal int OwnerId;
        internal int Damage;
        internal WeaponData WeaponData;
        internal EHitType HitType;
    }
}
