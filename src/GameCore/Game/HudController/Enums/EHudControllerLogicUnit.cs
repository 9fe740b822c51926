/*
 * HUD logic units: view setup, showing and hiding all elements, toggling the root, and per-element
 * state, anchors and anchored position.
 */
using GameCore.Game.Enums;
using GameCore.Game.HudController.Enums;
using UnityEngine;

namespace GameCore.Game.HudController.Enums
{
    public enum EHudControllerLogicUnit
    {
        InitializeView,
        ShowAllElements,
        HideAllElements,
        ActivateHudRoot,
        DeactivateHudRoot,
        SetElementState,
        SetElementAnchors,
        SetElementAnchoredPosition
    }
}
