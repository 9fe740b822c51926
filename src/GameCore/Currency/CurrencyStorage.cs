/*
 * Keeps an in-memory balance for each currency type, saves it as a JSON object in PlayerPrefs and
 * maps each type to an icon sprite. Icons are loaded once in the constructor. Balances start empty
 * and are filled only by Load, which the owner has to call to restore saved values. Each accepted
 * add or spend updates the dictionary, raises OnChange with the new total and then rewrites the
 * whole saved object.
 */
using System;
using System.Collections.Generic;
using General.ResourceProviders.Interfaces;
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using MiniJson;
using UnityEngine;

namespace GameCore.Currency
{
	public class CurrencyStorage:ICurrencyStorage
	{
		private readonly IResourceProvider _resourceProvider;
		private const String CurrencyPrefsKey = "currencyStorage";
		private const String CurrencyIconPath = "CurrencyIcons/";
		private readonly IDictionary<ECurrencyType,int> _currencies;
		private readonly IDictionary<ECurrencyType,Sprite> _currencyIcons;
		public event CurrencyChangeDelegate OnChange;
		
		public CurrencyStorage(IResourceProvider resourceProvider)
		{
			_resourceProvider = resourceProvider;
			_currencies=new Dictionary<ECurrencyType, int>();
			_currencyIcons=new Dictionary<ECurrencyType, Sprite>();
			LoadCurrencyIcons();
		}

		private void LoadCurrencyIcons()
		{
			// Every enum value gets an entry, so an icon's asset name under CurrencyIcons/ has to
			// match the enum member's name; whatever LoadAsset returns is stored as is.
			foreach (var currencyType in (ECurrencyType[])Enum.GetValues(typeof(ECurrencyType)))
			{
				var pathToIcon = CurrencyIconPath + currencyType;
				var currencyIcon=_resourceProvider.LoadAsset<Sprite>(pathToIcon);
				_currencyIcons[currencyType] = currencyIcon;
			}
		}

		public int GetCurrency(ECurrencyType currencyType)
		{
			// A type that was never added or loaded reads as 0 instead of throwing.
			return _currencies.ContainsKey(currencyType)?_currencies[currencyType]:0;
		}

		public Sprite GetCurrencyIcon(ECurrencyType currencyType)
		{
			return _currencyIcons.ContainsKey(currencyType) ? _currencyIcons[currencyType] : null;
		}

		public string GetCurrencyText(ICurrencyEntity currencyEntity)
		{
			switch (currencyEntity.CurrencyType)
			{
				case ECurrencyType.Soft:
				case ECurrencyType.Hard:
				case ECurrencyType.Ad:
					// This custom format has a literal space, so 1500 becomes "1 500".
					return currencyEntity.CurrencyValue.ToString("## ###");
				case ECurrencyType.IAP:
					// IAP ignores the entity's value and always shows the same fixed price text.
					return "1.99$";
				default:
					// Any enum value not listed above throws, so a new currency type needs a case
					// here.
					throw new ArgumentOutOfRangeException();
			}
		}

		public void AddCurrency(ICurrencyEntity currencyEntity)
		{
			// A negative amount is rejected with a logged error, and no event or save follows.
			if(!CheckCurrency(currencyEntity))return;
			if (_currencies.ContainsKey(currencyEntity.CurrencyType))
			{
				_currencies[currencyEntity.CurrencyType] += currencyEntity.CurrencyValue;
			}
			else
			{
				_currencies[currencyEntity.CurrencyType] = currencyEntity.CurrencyValue;
			}
			// The event carries the new total, not the change: 30 plus 20 reports 50.
			OnChange?.Invoke(currencyEntity.CurrencyType,_currencies[currencyEntity.CurrencyType]);
			Save();
		}

		public void AddCurrency(ECurrencyType currencyType, int value)
		{
			if(!CheckCurrency(currencyType,value))return;
			if (_currencies.ContainsKey(currencyType))
			{
				_currencies[currencyType] += value;
			}
			else
			{
				_currencies[currencyType] = value;
			}
			OnChange?.Invoke(currencyType,_currencies[currencyType]);
			Save();
		}

		public void SpendCurrency(ICurrencyEntity currencyEntity)
		{
			if(!CheckCurrency(currencyEntity))return;
			// Spending a type that has no entry does nothing. No balance check is made here, so
			// the total can go below zero unless HaveCurrencyForCost is asked first.
			if (_currencies.ContainsKey(currencyEntity.CurrencyType))
			{
				_currencies[currencyEntity.CurrencyType] -= currencyEntity.CurrencyValue;
				OnChange?.Invoke(currencyEntity.CurrencyType,_currencies[currencyEntity.CurrencyType]);
				Save();
			}
		}

		public void SpendCurrency(ECurrencyType currencyType, int value)
		{
			if(!CheckCurrency(currencyType,value))return;
			if (_currencies.ContainsKey(currencyType))
			{
				_currencies[currencyType] -= value;
				OnChange?.Invoke(currencyType,_currencies[currencyType]);
				Save();
			}
		}

		public bool HaveCurrencyForCost(ICurrencyEntity currencyEntity)
		{
			// Ad and IAP costs always count as affordable without looking at any balance.
			if (currencyEntity.CurrencyType == ECurrencyType.Ad || currencyEntity.CurrencyType == ECurrencyType.IAP)
				return true;
			// A type with no entry fails even for a cost of 0. Otherwise an equal amount is
			// enough: holding 100 against a cost of 100 gives true.
			return _currencies.ContainsKey(currencyEntity.CurrencyType) && !(_currencies[currencyEntity.CurrencyType] < currencyEntity.CurrencyValue);
		}

		public bool HaveCurrencyForCost(ECurrencyType currencyType, int value)
		{
			if (currencyType == ECurrencyType.Ad || currencyType == ECurrencyType.IAP)
				return true;
			return _currencies.ContainsKey(currencyType) && !(_currencies[currencyType] < value);
		}

		public void Save()
		{
			// When nothing is held in memory nothing is written, so an earlier saved string stays
			// in PlayerPrefs.
			if(_currencies.Count==0)return;
			var dataForSave = new Dictionary<string, object>();
			foreach (var currency in _currencies)
			{
				// Keys are enum member names, which Load matches back by name.
				dataForSave.Add(currency.Key.ToString(),currency.Value);
			}
			var modeAsString= Json.Serialize(dataForSave);
			PlayerPrefs.SetString(CurrencyPrefsKey,modeAsString);
		}

		public void Load()
		{
			var currencyStorageAsString = PlayerPrefs.GetString(CurrencyPrefsKey,string.Empty);
			// When there is no saved data, the balances are left untouched.
			if(string.IsNullOrEmpty(currencyStorageAsString))return;
			var dataForLoad = Json.Deserialize(currencyStorageAsString) as IDictionary<string, object>;
			if (dataForLoad != null)
			{
				// The loop runs over the enum values, not the JSON keys. Unknown keys are ignored,
				// types missing from the data keep their current value, and no OnChange is raised.
				foreach (var currencyType in (ECurrencyType[])Enum.GetValues(typeof(ECurrencyType)))
				{
					var keyAsString = currencyType.ToString();
					if (dataForLoad.ContainsKey(keyAsString))
					{
						// Convert.ToInt32 accepts whatever numeric type the JSON parser produced
						// for the value.
						var storedCurrency = Convert.ToInt32(dataForLoad[keyAsString]);
						_currencies[currencyType] = storedCurrency;
					}
				}
			}
		}

		private bool CheckCurrency(ICurrencyEntity currencyEntity)
		{
			// Zero passes; only negative values fail.
			if (currencyEntity.CurrencyValue < 0)
			{
				Debug.LogError($"Error. Currency value {currencyEntity.CurrencyValue} for type {currencyEntity.CurrencyType} cannot be less than zero.");
				return false;
			}
			return true;
		}

		private bool CheckCurrency(ECurrencyType currencyType, int value)
		{
			if (value < 0)
			{
				Debug.LogError($"Error. Currency value {value} for type {currencyType} cannot be less than zero.");
				return false;
			}
			return true;
		}
	}
}
