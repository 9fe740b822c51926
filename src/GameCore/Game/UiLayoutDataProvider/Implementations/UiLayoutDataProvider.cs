/*
 * Loads saved HUD layouts and applies one to the scene. LoadData reads one JSON text asset for
 * each EGameUiLayoutMode value and maps it to a dictionary from element name to layout strings. It
 * also finds the direct children of the scene object named HUD. SelectMode then copies position,
 * size and anchors from the chosen mode onto each of those children. If LoadData has not run, the
 * mode lookup fails and SelectMode throws.
 */
using General.ResourceProviders.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameCore.Game.Enums;
using GameCore.Game.UiLayoutDataProvider.Data;
using GameCore.Game.UiLayoutDataProvider.Interfaces;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.UiLayoutDataProvider.Implementations
{
    public class UiLayoutDataProvider : IUiLayoutDataProvider
    {
        private const string HudObjectName = "HUD";
        
        private readonly IResourceProvider _resourceProvider;

        private IDictionary<EGameUiLayoutMode, IDictionary<string, RectTransformInfoData>>
            _transformInfoAllModesDictionary;

        private IEnumerable<Transform> _hudComponentsFirstLevel;

        public UiLayoutDataProvider(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;

            _transformInfoAllModesDictionary = new Dictionary<EGameUiLayoutMode, IDictionary<string, RectTransformInfoData>>();
        }

        public void LoadData(string jsonsUiLayoutFolderPath)
        {
            foreach (var val in (EGameUiLayoutMode[])Enum.GetValues(typeof(EGameUiLayoutMode)))
            {
                // The asset path is the folder path joined directly to the enum name, so the
                // folder path needs its own trailing separator.
                var textAsset = _resourceProvider.LoadAsset<TextAsset>(jsonsUiLayoutFolderPath + val);
                
                if (textAsset == null)
                {
                    throw new Exception($"Error. Text asset {jsonsUiLayoutFolderPath + val} has not found");
                }

                var transformInfoDictionary =
                    JsonMapper.ToObject<Dictionary<string, RectTransformInfoData>>(textAsset.text);
                
                // A second LoadData call throws, because Dictionary.Add rejects a mode key that
                // already exists.
                _transformInfoAllModesDictionary.Add(val, transformInfoDictionary);
            }

            var hudGameObject = GameObject.Find(HudObjectName);

            if (hudGameObject == null)
            {
                throw new Exception($"Error. object {HudObjectName} doesn't exist in scene");
            }

            var findComponents = hudGameObject.GetComponentsInChildren<Transform>(true);
            
            // Filtering by parent name keeps the first-level children. The query is lazy, so each
            // SelectMode runs the filter again over the array captured here.
            _hudComponentsFirstLevel = findComponents.Where(c => c.parent.name == hudGameObject.name);
        }

        public void SelectMode(EGameUiLayoutMode layoutMode)
        {
            if (_transformInfoAllModesDictionary.ContainsKey(layoutMode))
            {
                foreach (var hudComponent in _hudComponentsFirstLevel)
                {
                    // Every first-level child must be a RectTransform and must have an entry in
                    // the mode's data. Otherwise the cast or the lookup throws, and the children
                    // handled before it keep their new layout.
                    var currentRectTransform = (RectTransform)hudComponent;
                    var rectTransformName = currentRectTransform.gameObject.name;
                    
                    if (_transformInfoAllModesDictionary[layoutMode].ContainsKey(rectTransformName))
                    {
                        var transformItemInfo = _transformInfoAllModesDictionary[layoutMode][rectTransformName];

                        currentRectTransform.anchoredPosition = Vector2Parse(transformItemInfo.AnchoredPosition);
                        currentRectTransform.sizeDelta = Vector2Parse(transformItemInfo.SizeDelta);
                        currentRectTransform.anchorMin = Vector2Parse(transformItemInfo.AnchorMin);
                        currentRectTransform.anchorMax = Vector2Parse(transformItemInfo.AnchorMax);
                    }
                    else
                    {
                        throw new Exception(
                            $"Error. No such value {rectTransformName} in transformInfoDictionary. Update data or jsons.");
                    }
                }
            }
            else
            {
                throw new Exception($"Error. Nu data for layout mode {layoutMode}. Update data or jsons.");
            }
        }
        
        private static Vector2 Vector2Parse(string value)
        {
            // Both '.' and ',' become the current culture's currency decimal separator, and
            // float.Parse then reads the text with the current culture.
            var decimalSeparator = NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;

            value = value.Replace(".", decimalSeparator);
            value = value.Replace(",", decimalSeparator);

            // Components are split on '!'. For example, "12.5!-3" becomes (12.5, -3) whether the
            // culture uses '.' or ','.
            var combinedVector = value.Split('!');
                
            var vector2 = new Vector2(float.Parse(combinedVector[0]), float.Parse(combinedVector[1]));

            return vector2;
        }
    }
}
