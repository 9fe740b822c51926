/*
 * Drives the lobby as a player would, by clicking named buttons on a LobbyRig, and checks the
 * soft-currency balance, owned skins, selected skin and saved daily-task progress that follow.
 * Each test seeds PlayerPrefs through WithSoft before its rig is built, so the lobby loads that
 * balance and any saved task progress. Task progress is prepared by Tasks with a throwaway rig and
 * passed to the rig under test only as the saved string. Progress parses the string read back
 * afterwards so assertions can look at single tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Currency.Enums;
using GameCore.Currency.Interfaces;
using GameCore.Lobby.Shop.Bank.Views;
using GameCore.Lobby.Shop.Skins.Interfaces;
using GameCore.Lobby.Shop.Skins.Views;
using GameCore.Shared;
using General.DailyTasks.General.Data;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using General.DailyTasks.Lobby.Views;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Lobby.LobbyRig;

namespace Game.Tests.Lobby
{
    public class ShopTests
    {
        /// <summary>
        /// PlayerPrefs key for daily-task progress; tests write it before a rig loads and read it
        /// after clicks to see what the lobby saved.
        /// </summary>
        private const string TasksKey = "dailyTaskProgress";

        /// <summary>
        /// The currency JSON is written first and seed runs after it, so seed can add more saved
        /// state such as task progress; for soft 1700 the stored string is {"Soft":1700}.
        /// </summary>
        private static LobbyRig WithSoft(int soft, Action seed = null)
        {
            return new LobbyRig(() =>
            {
                PlayerPrefs.SetString("currencyStorage", "{\"Soft\":" + soft + "}");
                seed?.Invoke();
            });
        }

        /// <summary>
        /// GetComponentsInChildren returns components in hierarchy order, so index 0 and 1 pick the
        /// first and second rows under the named parent.
        /// </summary>
        private static T[] Rows<T>(object view, string parent) where T : Component
        {
            return Get<Transform>(view, parent).GetComponentsInChildren<T>();
        }

        [Fact]
        public void ABankPackIsAnsweredUnpaidByTheStoreAndTheBalanceStays()
        {
            var rig = WithSoft(1700);
            Click(rig.Storage.MainMenuView, "_bankShowButton");
            var pack = Rows<ShopIAPView>(rig.Storage.ShopBankView, "_iapsParent")[0];

            // Buying a pack adds nothing: the bank stays shown, the stored balance stays 1700, and
            // the balance text shows it with a space as thousands separator, "1 700".
            Click(pack, "_buyButton");

            Assert.True(Shown(rig.Storage.ShopBankView));
            Assert.Equal(1700, rig.Resolve<ICurrencyStorage>().GetCurrency(ECurrencyType.Soft));
            Assert.Equal("1 700", Text(rig.Storage.DrawBalanceView, "_softCurrencyCountText"));
        }

        [Fact]
        public void ASkinIsBoughtWhenAffordableElseTheBankOpens()
        {
            // The second row costs 500, as 700 falling to 200 below shows; 499 is one short, so
            // the click opens the bank and nothing is bought or charged.
            var poor = WithSoft(499);
            var commando = Rows<ShopSkinView>(poor.Storage.ShopSkinsView, "_skinsParent")[1];
            Click(commando, "_buyButton");
            Assert.True(Shown(poor.Storage.ShopBankView));
            Assert.False(poor.Shared.Container.Resolve<IShopSkinsStorage>().SkinThereIs("Commando"));
            Assert.Equal(499, poor.Resolve<ICurrencyStorage>().GetCurrency(ECurrencyType.Soft));

            var rig = WithSoft(700);
            commando = Rows<ShopSkinView>(rig.Storage.ShopSkinsView, "_skinsParent")[1];
            Click(commando, "_buyButton");

            Assert.Equal(200, rig.Resolve<ICurrencyStorage>().GetCurrency(ECurrencyType.Soft));
            Assert.True(rig.Shared.Container.Resolve<IShopSkinsStorage>().SkinThereIs("Commando"));
            Assert.True(Shown(rig.Storage.ItemAwardWindowView));
            Assert.Equal("Commando", Text(rig.Storage.ItemAwardWindowView, "_textTitle"));

            // Selecting from the award window closes it, makes Commando the shared skin, disables
            // that row's select button and leaves exactly one active model, named Commando.
            Click(rig.Storage.ItemAwardWindowView, "_buttonSelect");

            Assert.False(Shown(rig.Storage.ItemAwardWindowView));
            Assert.Equal("Commando", rig.Shared.Container.Resolve<SharedData>().SkinName);
            Assert.False(Get<Button>(commando, "_selectButton").interactable);
            var models = Get<Transform>(rig.Storage.ShopSkinsView, "_skinModelParent");
            var shown = Enumerable.Range(0, models.childCount).Select(models.GetChild).Single(m => m.gameObject.activeSelf);
            Assert.Equal("Commando", shown.name);

            // A drag of -100 on x turns the shown model to a y angle of 50, compared to two
            // decimal places.
            rig.Storage.LobbyAvatarInputView.OnBeginDrag(new PointerEventData());
            rig.Storage.LobbyAvatarInputView.OnDrag(new PointerEventData { delta = new Vector2(-100f, 0f) });

            Assert.Equal(50f, shown.eulerAngles.y, 2);
        }

        [Fact]
        public void ACompletedDailyTaskIsAwardedOnceIntoTheBalance()
        {
            // Every task type gets progress, 1 for types whose name starts with "HitTheTop" and
            // 100 for the rest, so the first row loads ready to take with its button reading
            // "Take".
            var saved = Tasks(tasks =>
            {
                foreach (EDailyTasksType type in Enum.GetValues(typeof(EDailyTasksType)))
                {
                    tasks.AddProgress(type, type.ToString().StartsWith("HitTheTop") ? 1 : 100);
                }
            });
            var rig = WithSoft(0, () => PlayerPrefs.SetString(TasksKey, saved));
            var task = Rows<DailyTaskView>(rig.Storage.DailyTasksWindowView, "_parent")[0];
            Assert.Equal("Take", Text(task, "_actionButtonText"));

            // Taking pays 100 into the zero balance, locks the row and shows the award window; the
            // progress saved by that is then loaded into a new rig.
            Click(task, "_actionButton");

            Assert.Equal(100, rig.Resolve<ICurrencyStorage>().GetCurrency(ECurrencyType.Soft));
            Assert.True(Get<GameObject>(task, "_lockArea").activeSelf);
            Assert.True(Shown(rig.Storage.ItemAwardWindowView));
            saved = PlayerPrefs.GetString(TasksKey, "");

            // Loaded from the saved taken state, the row is still locked and a second click leaves
            // the balance at 100, so the award is paid only once.
            var again = WithSoft(100, () => PlayerPrefs.SetString(TasksKey, saved));
            task = Rows<DailyTaskView>(again.Storage.DailyTasksWindowView, "_parent")[0];
            Click(task, "_actionButton");

            Assert.True(Get<GameObject>(task, "_lockArea").activeSelf);
            Assert.Equal(100, again.Resolve<ICurrencyStorage>().GetCurrency(ECurrencyType.Soft));
        }

        [Fact]
        public void ATaskIsSkippedForItsPriceOnlyWhenAffordableAndNoAdFinishes()
        {
            var yesterday = DateTime.UtcNow.AddDays(-1);
            var saved = Tasks(tasks =>
            {
                // Two tasks, rank 1 and rank 3, with creation times a day back.
                tasks.SetDailyTaskProgressData(new DailyTaskProgressData { Rank = 1, TaskId = 1, TargetProgress = 3, CreateTaskTime = yesterday });
                tasks.SetDailyTaskProgressData(new DailyTaskProgressData { Rank = 3, TaskId = 6, TargetProgress = 20, CreateTaskTime = yesterday });
            });
            var poor = WithSoft(100, () => PlayerPrefs.SetString(TasksKey, saved));
            poor.Frames(1);
            var tasks = Rows<DailyTaskView>(poor.Storage.DailyTasksWindowView, "_parent");
            var skip = poor.Storage.DailyTaskSkipMessageView;
            // With 100 soft the apply button of the skip message is not interactable for the third
            // row or the first; cancel hides the message.
            Click(tasks[2], "_actionButton");
            Assert.True(Shown(skip));
            Assert.False(Get<Button>(skip, "_buttonApply").interactable);
            Click(skip, "_buttonCancel");
            Assert.False(Shown(skip));
            Click(tasks[0], "_actionButton");
            Assert.False(Get<Button>(skip, "_buttonApply").interactable);
            // Clicking the disabled apply changes nothing: the balance stays 100 and the task
            // under key "1" keeps id 1.
            Click(skip, "_buttonApply");
            Assert.Equal(100, poor.Resolve<ICurrencyStorage>().GetCurrency(ECurrencyType.Soft));
            Assert.Equal(1, Progress(PlayerPrefs.GetString(TasksKey, ""))["1"].TaskId);

            var rig = WithSoft(1000, () => PlayerPrefs.SetString(TasksKey, saved));
            rig.Frames(1);
            // With 1000 soft, applying on the third row replaces its task, id 6 becoming id 5
            // under key "3", closes the message and leaves 1000 + 500 - 200 = 1300.
            Click(Rows<DailyTaskView>(rig.Storage.DailyTasksWindowView, "_parent")[2], "_actionButton");
            Click(rig.Storage.DailyTaskSkipMessageView, "_buttonApply");

            Assert.Equal(1000 + 500 - 200, rig.Resolve<ICurrencyStorage>().GetCurrency(ECurrencyType.Soft));
            Assert.Equal(5, Progress(PlayerPrefs.GetString(TasksKey, ""))["3"].TaskId);
            Assert.False(Shown(rig.Storage.DailyTaskSkipMessageView));
        }

        // The tasks a first Lobby entry picks, changed as the game's progress or an earlier day left them, as saved.
        private static string Tasks(Action<IDailyTasksProgressStorage> change)
        {
            // The rig is dropped after saving; only the PlayerPrefs string carries the tasks on,
            // and an empty string comes back if nothing was saved.
            var rig = new LobbyRig();
            var storage = rig.Resolve<IDailyTasksProgressStorage>();
            change(storage);
            storage.SaveTasks();
            return PlayerPrefs.GetString(TasksKey, "");
        }

        private static Dictionary<string, DailyTaskProgressData> Progress(string saved)
        {
            // LitJson maps the saved JSON to string keys; the keys "1" and "3" read by the tests
            // match the ranks they seeded.
            return JsonMapper.ToObject<Dictionary<string, DailyTaskProgressData>>(saved);
        }
    }
}
