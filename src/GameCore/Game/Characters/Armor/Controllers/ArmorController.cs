/*
 * Declares the armor controller type, which has no members of its own.
 */
using GameCore.Game.Characters.Armor.Interfaces;
using MVC.Interfaces;

namespace GameCore.Game.Characters.Armor.Controllers
{
    public class ArmorController : IArmorController
    {
    }
}
