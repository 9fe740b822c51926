using System;
using General.Interfaces;

namespace General.UnityEventMediator
{
	/// <summary>
	/// Registration covers updatables, quit and pause listeners; enable and disable come only to
	/// the mediator itself.
	/// </summary>
	public interface IUnityEventMediator : IUpdatable, IEnableListener, IDisableListener, IApplicationQuitListener,
		IApplicationPauseListener, IDisposable
	{
		void Register(IUpdatable updatable);
		void Register(IApplicationQuitListener applicationQuitListener);
		void Register(IApplicationPauseListener applicationPauseListener);
		void UnRegister(IUpdatable updatable);
		void UnRegister(IApplicationQuitListener applicationQuitListener);
		void UnRegister(IApplicationPauseListener applicationPauseListener);
	}
}
