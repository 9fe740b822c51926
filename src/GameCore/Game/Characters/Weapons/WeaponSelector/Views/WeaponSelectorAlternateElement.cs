/*
 * Serializable set of UI references for one weapon slot, filled in the Unity inspector; WeaponKey
 * is a property, so Unity does not serialize it and code sets it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Characters.Weapons.WeaponSelector.Views
{
    [Serializable]
    public class WeaponSelectorAlternateElement
    {
        public Button SelectButton;
        public Image WeaponIcon;
        public Text BulletCountText;
        public Image NoWeaponImage;
        public GameObject WeaponArea;
        public GameObject ProgressBar;
        public Image FillImage;
        public Transform Transform;
        public Text ReloadText;
        public GameObject ReloadTextArea;
        public string WeaponKey { get; set; }
    }
}
