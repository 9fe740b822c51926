/*
 * Controls HUD elements named by EHudControllerElement. It shows or hides all elements, toggles
 * the root, and sets one element's state, anchor range or anchored position. Each of these has a
 * matching logic unit. SetWeaponButtonsState has none, so it is reachable only as a direct call.
 */
using GameCore.Game.HudController.Enums;
using GameCore.Game.Inventory.Structure.Enums;
using MVC.Interfaces;
using UnityEngine;

namespace GameCore.Game.HudController.Interfaces
{
    public interface IHudController : ILogic<EHudControllerLogicUnit>
    {
        void Initialize();
        void ShowAllElements();
        void HideAllElements();
        void ActivateHudRoot();
        void DeactivateHudRoot();
        void SetElementState(EHudControllerElement elementName, bool state);
        void SetElementAnchors(EHudControllerElement elementName, Vector2 anchorMin, Vector2 anchorMax);
        void SetElementAnchoredPosition(EHudControllerElement elementName, Vector2 position);
        void SetWeaponButtonsState(bool state);
    }
}
