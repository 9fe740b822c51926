using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameCore.Currency;
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using GameCore.Game.Pool;
using GameCore.Game.Pool.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.Shop.Bank.Controllers;
using GameCore.Lobby.Shop.Bank.Interfaces;
using GameCore.Lobby.Shop.Bank.Views;
using General.AnalyticsEvents.Implementations;
using General.AnalyticsEvents.Interfaces;
using General.AudioController.Controllers;
using General.AudioController.Interfaces;
using General.WindowController.Controllers;
using General.WindowController.Interfaces;
using General.WindowFSM.Controllers;
using General.WindowFSM.Interfaces;
using MVC;
using PluginWrappers.Localization.Controllers;
using PluginWrappers.Localization.Interfaces;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Plugins
{
    public class ShopBankPurchaseTests
    {
        [Fact]
        public void PurchaseStartedInTheShopBankEndsUnpaidAndTheBalanceIsUnchanged()
        {
            var rig = new PluginsRig();
            var container = rig.Container;
            container.Bind<ITranslator>().To<Translator>().AsSingle();
            container.Bind<IAudioController>().To<AudioController>().AsSingle();
            container.Bind<IShopIAPsDataProvider>().To<ShopIAPsDataProvider>().AsSingle();
            container.Bind<IPoolWrapper>().To<PoolWrapper>().AsSingle();
            container.Bind<ICurrencyStorage>().To<CurrencyStorage>().AsSingle();
            container.Bind<IAnalyticsEvents>().To<AnalyticsEvents>().AsSingle();
            var windowController = new WindowControllerLobby<ELobbyWindowType>();
            var windowFsm = new LobbyWindowFsm(windowController);
            container.Bind<IWindowFSM<ELobbyWindowType>>().FromInstance(windowFsm);
            container.Bind<IShopBankController>().To<ShopBankController>().AsSingle();
            container.Resolve<ITranslator>().Initialize();
            container.Resolve<IShopIAPsDataProvider>().LoadData("Jsons/ShopBank");
            container.Resolve<IAnalyticsEvents>().Initialize();
            var currency = container.Resolve<ICurrencyStorage>();
            currency.Load();
            currency.AddCurrency(ECurrencyType.Soft, 250);

            SceneManager.RegisterScene("Bank", typeof(ShopBankView));
            SceneManager.LoadScene("Bank");
            Engine.Tick(0.02f);
            var bank = container.Resolve<IShopBankController>();
            bank.Bind(Object.FindObjectOfType<ShopBankView>());
            var shown = new List<string>();
            windowController.AddWindow(ELobbyWindowType.General, new Window("General", shown));
            windowController.AddWindow(ELobbyWindowType.ShopBank, new Window("ShopBank", shown, bank));
            windowController.AddWindow(ELobbyWindowType.PurchaseInProgress, new Window("PurchaseInProgress", shown));
            windowFsm.Initialize(ELobbyWindowType.ShopBank);
            bank.Initialization();
            YandexAppMetricaAndroid.ReportedEvents.Clear();

            var packView = Object.FindObjectsOfType<ShopIAPView>().First();
            var buyButton = (Button)typeof(ShopIAPView).GetField("_buyButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(packView);
            Assert.True(packView.IsButtonBuyEnable);
            buyButton.onClick.Invoke();

            Assert.Equal(250, currency.GetCurrency(ECurrencyType.Soft));
            Assert.Equal(new[] { "PurchaseInProgress", "General", "ShopBank" }, shown);
            Assert.Empty(YandexAppMetricaAndroid.ReportedEvents);
        }

        // A lobby window beside the bank: records that it was shown and hands the call on.
        private class Window : IWindow
        {
            private readonly string _name;
            private readonly List<string> _shown;
            private readonly IWindow _window;

            public Window(string name, List<string> shown, IWindow window = null)
            {
                _name = name;
                _shown = shown;
                _window = window;
            }

            public void Show()
            {
                _shown.Add(_name);
                _window?.Show();
            }

            public void Close()
            {
                _window?.Close();
            }
        }
    }
}
