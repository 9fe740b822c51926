/*
 * Loads assets through Unity's Resources API, with paths relative to a Resources folder. Load
 * returns null when no asset of type T is found at the path, and LoadAll returns every T found
 * there.
 */
using System;
using General.ResourceProviders.Interfaces;
using UnityEngine;

namespace General.ResourceProviders
{
    public class UnityResourceProvider : IResourceProvider
    {
        public T LoadAsset<T>(string assetPath) where T : UnityEngine.Object
        {
            return Resources.Load<T>(assetPath);
        }

        public T[] LoadAssets<T>(string assetsPath) where T : UnityEngine.Object
        {
            return Resources.LoadAll<T>(assetsPath);
        }
    }
}
