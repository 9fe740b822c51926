/*
 * Fans lifecycle callbacks out to listeners. A host calls CustomUpdate, OnEnable, OnDisable,
 * OnApplicationQuit and ApplicationPause on this object, and each call loops over the matching
 * list in registration order. The Register and UnRegister overloads cover update, quit and pause
 * listeners, and Dispose empties those three lists.
 */
using System;
using System.Collections.Generic;
using General.Interfaces;
using UnityEngine;

namespace General.UnityEventMediator
{
	public class UnityEventMediator : IUnityEventMediator,
		IUpdatable, IEnableListener, IDisableListener, IApplicationQuitListener, IApplicationPauseListener, IDisposable
	{
		private readonly IList<IUpdatable> _updatables;
		private readonly IList<IEnableListener> _enableListeners;
		private readonly IList<IDisableListener> _disableListeners;
		private readonly IList<IApplicationQuitListener> _quitListeners;
		private readonly IList<IApplicationPauseListener> _pauseListeners;

		public UnityEventMediator()
		{
			_updatables = new List<IUpdatable>();
			_enableListeners = new List<IEnableListener>();
			_disableListeners = new List<IDisableListener>();
			_quitListeners = new List<IApplicationQuitListener>();
			_pauseListeners = new List<IApplicationPauseListener>();
		}

		/// <summary>
		/// Count is read on each pass, so an updatable registered during the loop also runs in the
		/// same frame.
		/// </summary>
		public void CustomUpdate(float deltaTime) { for (var i = 0; i < _updatables.Count; i++) _updatables[i].CustomUpdate(deltaTime); }

		public void OnEnable() { for (var i = 0; i < _enableListeners.Count; i++) _enableListeners[i].OnEnable(); }
		public void OnDisable() { for (var i = 0; i < _disableListeners.Count; i++) _disableListeners[i].OnDisable(); }

		public void OnApplicationQuit() { for (var i = 0; i < _quitListeners.Count; i++) _quitListeners[i].OnApplicationQuit(); }
		public void ApplicationPause(bool state) { for (var i = 0; i < _pauseListeners.Count; i++) _pauseListeners[i].ApplicationPause(state); }


		/// <summary>
		/// Registration is idempotent: adding the same instance twice leaves one entry, so it is
		/// called once per event.
		/// </summary>
		public void Register(IUpdatable updatable) { if (!_updatables.Contains(updatable)) _updatables.Add(updatable); }
		public void Register(IApplicationQuitListener applicationQuitListener) { if (!_quitListeners.Contains(applicationQuitListener)) _quitListeners.Add(applicationQuitListener); }
		public void Register(IApplicationPauseListener applicationPauseListener) { if (!_pauseListeners.Contains(applicationPauseListener)) _pauseListeners.Add(applicationPauseListener); }

		/// <summary>
		/// Removing an instance that was never registered does nothing.
		/// </summary>
		public void UnRegister(IUpdatable updatable) { if (_updatables.Contains(updatable)) _updatables.Remove(updatable); }
		public void UnRegister(IApplicationQuitListener applicationQuitListener) { if (_quitListeners.Contains(applicationQuitListener)) _quitListeners.Remove(applicationQuitListener); }
		public void UnRegister(IApplicationPauseListener applicationPauseListener) { if (_pauseListeners.Contains(applicationPauseListener)) _pauseListeners.Remove(applicationPauseListener); }

		/// <summary>
		/// The object stays usable afterwards: later Register calls add to the emptied lists.
		/// </summary>
		public void Dispose()
		{
			_updatables.Clear();
			_quitListeners.Clear();
			_pauseListeners.Clear();
		}
	}
}
