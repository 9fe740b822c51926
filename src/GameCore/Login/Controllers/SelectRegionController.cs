/*
 * Runs the region picker on the login screen. InitializeRegions blocks the login state, creates
 * one row per region and gives each row's transform to the view. On the first CustomUpdate, and
 * again after each failed attempt, it connects to the name server. On success it fetches pings,
 * unblocks the login state, selects the stored current region and starts a coroutine that
 * refreshes pings every three seconds; on failure it blocks again and shows -1 on every row.
 * BinderInitialize must precede InitializeRegions, and InitializeRegions must precede the
 * connection so that _regions and the rows exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameCore.Login.Enums;
using General.Interfaces;
using General.ResourceProviders.Interfaces;
using General.SettingsWindow.Views;
using General.StateController.Interfaces;
using GameCore.Login.Interfaces;
using MVC.Interfaces;
using Network.Interfaces;
using Unity.API.Interfaces;
using UnityEngine;

namespace GameCore.Login.Controllers
{
	public class SelectRegionController<TRegion> : ISelectRegionController<TRegion>, ILogic<ESelectRegionLogicUnit>, IUpdatable, IDisposable where TRegion : struct
	{
		// Private

		private const string RegionRowView = "Login/RegionRow";
		private readonly IResourceProvider _resourceProvider;
		private readonly INetworkPingProvider<TRegion> _networkPingProvider;
		private readonly INetworkConnector _networkConnector;
		private readonly IStateController<ELoginState> _stateController;
		private readonly IUnityAPI _unityApi;
		/// <summary>
		/// Keyed by region so ping results reach the matching row; a region listed twice still
		/// creates and attaches two rows, but only the last is kept here.
		/// </summary>
		private readonly IDictionary<TRegion, SelectRegionRowView> _regionRowViews;
		
		/// <summary>
		/// Whether the region list is open; toggled by the list button and reset to false when a
		/// region is picked.
		/// </summary>
		private bool _regionsSelectListState;
		/// <summary>
		/// Cleared only by Dispose; the coroutine and the ping callback both check it, so results
		/// arriving after disposal are ignored.
		/// </summary>
		private bool _updatePings = true;
		/// <summary>
		/// True means a connection attempt is due on the next CustomUpdate; cleared when an attempt
		/// starts and set again only by the failure callback.
		/// </summary>
		private bool _tryConnect = true;
		private IBinder<ESelectRegionLogicUnit> _binder;
		private TRegion _currentRegion;
		private TRegion[] _regions;
		private IEnumerator _updatePingCourotine;


		// Constructor

		public SelectRegionController
		(
			IResourceProvider resourceProvider,
			INetworkPingProvider<TRegion> networkPingProvider,
			INetworkConnector networkConnector,
			IStateController<ELoginState> stateController,
			IUnityAPI unityApi
		)
		{
			_resourceProvider = resourceProvider;
			_networkPingProvider = networkPingProvider;
			_networkConnector = networkConnector;
			_stateController = stateController;
			_unityApi = unityApi;
			_regionRowViews = new Dictionary<TRegion, SelectRegionRowView>();
		}


		// Private

		private string CurrentRegionString => SelectedRegion.ToString().ToUpper();

		/// <summary>
		/// Holds the default TRegion value until a row is picked or the connection succeeds.
		/// </summary>
		public TRegion SelectedRegion { get; private set; }

		public void BinderInitialize(IBinder<ESelectRegionLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ESelectRegionLogicUnit.ListButtonPressed, ListButtonPressed);
		}

		private void ListButtonPressed(object someObject)
		{
			_regionsSelectListState = !_regionsSelectListState;
			_binder.InvokeEvent(ESelectRegionLogicUnit.SwitchListState, _regionsSelectListState);
		}

		public void InitializeRegions(TRegion[] regions, TRegion currentRegion)
		{
			_regions = regions;
			_currentRegion = currentRegion;
			_stateController.Advance(ELoginState.Blocked);
			// Sent without a region string; the region name is drawn only after the connection
			// succeeds.
			_binder.InvokeEvent(ESelectRegionLogicUnit.DrawCurrentRegion);

			foreach (TRegion region in regions)
			{
				SelectRegionRowView regionRowView = CreateRegionRow();
				// The foreach variable is captured fresh on each iteration, so each row's callback
				// selects its own region.
				regionRowView.SetSelectCallback(() => { SelectRegion(region); });
				regionRowView.SetPing(0);
				_regionRowViews[region] = regionRowView;
				_binder.InvokeEvent(ESelectRegionLogicUnit.AttachRegionRow, regionRowView.transform);
			}
		}

		private void UpdatePings()
		{
			_networkPingProvider.GetPings(_regions, regionPings =>
			{
				if (!_updatePings)
				{
					return;
				}
				
				// A null result counts as a failed measurement, and every row shows -1.
				if (regionPings != null)
				{
					// Any region in the result that has no row throws KeyNotFoundException; the
					// ordering only changes the sequence of SetPing calls.
					foreach (KeyValuePair<TRegion, int> pair in regionPings.OrderByDescending(k => k.Value))
					{
						_regionRowViews[pair.Key].SetPing(pair.Value);
					}
				}
				else
				{
					foreach (var pair in _regionRowViews)
					{
						pair.Value.SetPing(-1);
					}
				}
			}, 3f);
		}

		private IEnumerator UpdatePingsCoroutine()
		{
			const int oneUpdatePingSecond = 3;
			// It waits before each request and checks the flag again, so a Dispose during the wait
			// prevents one more request; the first refresh comes three seconds after the connect
			// callback's own UpdatePings.
			while (_updatePings)
			{
				yield return new WaitForSeconds(oneUpdatePingSecond);

				if (_updatePings)
				{
					UpdatePings();
				}
			}
		}

		private void SelectRegion(TRegion region)
		{
			SelectedRegion = region;
			_regionsSelectListState = false;
			_binder.InvokeEvent(ESelectRegionLogicUnit.SwitchListState, false);
			// CurrentRegionString upper-cases the region's ToString, so an enum value named eu is
			// drawn as EU.
			_binder.InvokeEvent(ESelectRegionLogicUnit.DrawCurrentRegion, CurrentRegionString);
		}

		private SelectRegionRowView CreateRegionRow()
		{
			GameObject prefab = _resourceProvider.LoadAsset<GameObject>(RegionRowView);
			var gameObj = UnityEngine.Object.Instantiate(prefab);
			var selectRegionRowView = gameObj.GetComponent<SelectRegionRowView>();
			// Activated explicitly, so the copy is visible whatever the prefab's own active flag
			// is.
			selectRegionRowView.gameObject.SetActive(true);
			return selectRegionRowView;
		}


		// Public API
		
		public void Dispose()
		{
			// Cleared before stopping the coroutine, so pending ping callbacks are ignored even if
			// the coroutine was never started.
			_updatePings = false;
			if (_updatePingCourotine != null)
			{
				_unityApi.StopCoroutineDelegate(_updatePingCourotine);
			}
		}

		public void CustomUpdate(float deltaTime)
		{
			// Only one attempt runs at a time, because the flag stays false while a connection is
			// pending.
			if (_tryConnect)
			{
				_tryConnect = false;
				_networkConnector.ConnectToNameServer(() =>
				{
					UpdatePings();
					_stateController.Advance(ELoginState.Normal);
					// Replaces any region picked from the list before the connection finished with
					// the one given to InitializeRegions.
					SelectedRegion = _currentRegion;
					_binder.InvokeEvent(ESelectRegionLogicUnit.DrawCurrentRegion, CurrentRegionString);
					_updatePingCourotine = UpdatePingsCoroutine();
					_unityApi.StartCoroutineDelegate(_updatePingCourotine);
				}, () =>
				{
					// Makes the next CustomUpdate tick retry the connection.
					_tryConnect = true;
					_stateController.Advance(ELoginState.Blocked);
					foreach (var pair in _regionRowViews)
					{
						pair.Value.SetPing(-1);
					}
				});
			}
		}
		
		// End
	}
}
