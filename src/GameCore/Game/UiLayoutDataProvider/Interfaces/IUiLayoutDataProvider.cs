/*
 * Declares loading layout data from a JSON path and selecting an EGameUiLayoutMode.
 */
using GameCore.Game.Enums;
using UnityEngine;

namespace GameCore.Game.UiLayoutDataProvider.Interfaces
{
    public interface IUiLayoutDataProvider
    {
        void LoadData(string jsonCommonPath);
        void SelectMode(EGameUiLayoutMode layoutMode);
    }
}
