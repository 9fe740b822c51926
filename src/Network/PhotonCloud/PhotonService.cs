/*
 * Resumes Photon message processing after scene changes. On each scene load it waits one frame,
 * then turns a paused message queue back on, unless the new active scene is named "Loading".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Network.PhotonCloud
{
	public class PhotonService : MonoBehaviour
	{
		private void Awake()
		{
			SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
		}

		private void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
		{
			StartCoroutine(OnSceneLoadedCoroutine());
		}

		private IEnumerator OnSceneLoadedCoroutine()
		{
			//Ждем обновление комнат, чтобы при переключении сцены сообщения не потерялись
			yield return null;
			if (!PhotonNetwork.isMessageQueueRunning)
			{
				if (SceneManager.GetActiveScene().name != "Loading")
				{
					PhotonNetwork.isMessageQueueRunning = true;
				}
			}
		}

	}
}
