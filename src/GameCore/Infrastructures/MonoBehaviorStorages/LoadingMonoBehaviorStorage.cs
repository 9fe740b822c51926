/*
 * Gives the loading scene's progress bar view one serialized reference for lookup.
 */
using GameCore.Loading.ProgressBar.Views;
using UnityEngine;

namespace GameCore.Infrastructures.MonoBehaviorStorages
{
    public class LoadingMonoBehaviorStorage : MonoBehaviour
    {
        public ProgressBarControllerView ProgressBarControllerView;
    }
}
