/*
 * Drives the input controller through a recording view and through a loaded scene, checking where
 * each input ends up. The phase builders decide the routing: the landing builder sends aim to the
 * airplane camera, and a later airdrop builder sends aim, move and escape to the player's avatar
 * and the window state machine instead. The controller's lock state, its lock subscribers and its
 * cursor lock are tested on their own. The last test uses the real scene view, so button clicks
 * and stick drags pass through the same path the game uses.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Characters.Avatars.Interfaces;
using GameCore.Game.Characters.Player.Interfaces;
using GameCore.Game.Enums;
using GameCore.Game.InputController.Controllers;
using GameCore.Game.InputController.Enums;
using GameCore.Game.InputController.Views;
using GameCore.Game.Landing.Airplane.Interfaces;
using General.WindowFSM.Interfaces;
using MVC;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Game
{
    public class InputTests
    {
        [Fact]
        public void InputGoesWhereTheBuilderOfTheCurrentPhaseSendsIt()
        {
            // The view's Binder is the entry point for raw input: InvokeEvent stands in for the
            // view reporting a press or an axis.
            var input = new InputController();
            var view = new RecordingView<EInputLogicUnit>();
            input.Bind(view);
            IAirplaneController airplane = Fake.Of<IAirplaneController>();
            IPlayer player = Fake.Of<IPlayer>();
            IWindowFSM<EGameWindowType> windows = Fake.Of<IWindowFSM<EGameWindowType>>(out Fake windowsFake);

            // During landing, aim is sent to the airplane camera and movement goes nowhere, so the
            // avatar controller records nothing.
            new LandingInputBuilder(input, airplane, windows).BuildLocalPlayerInput(player);
            view.Binder.InvokeEvent(EInputLogicUnit.UpdateAimAxis, new Vector2(10f, 0f));
            view.Binder.InvokeEvent(EInputLogicUnit.UpdateMoveAxis, new Vector2(0f, 1f));

            // An aim of (10, 0) arrives as (2, 0); in the airdrop phase below, (5, 5) arrives as
            // (1, 1), so the axis is expected to be divided by five.
            Assert.Equal(new object[] { new Vector2(2f, 0f) },
                Fake.Of(airplane.AirplaneCameraController).CallsTo(nameof(IAirplaneCameraController.SetAimDirection))[0]);
            Assert.Empty(Fake.Of(player.AvatarsContainer.AvatarController).Calls);

            // Building the airdrop input replaces the landing routing rather than adding to it, so
            // the airplane camera keeps its single call.
            new AirdropInputBuilder(input, windows).BuildLocalPlayerInput(player);
            view.Binder.InvokeEvent(EInputLogicUnit.UpdateAimAxis, new Vector2(5f, 5f));
            view.Binder.InvokeEvent(EInputLogicUnit.UpdateMoveAxis, new Vector2(0f, 1f));
            view.Binder.InvokeEvent(EInputLogicUnit.PressEscapeButton, null);

            Assert.Single(Fake.Of(airplane.AirplaneCameraController).CallsTo(nameof(IAirplaneCameraController.SetAimDirection)));
            Assert.Equal(new object[] { new Vector2(0f, 1f) },
                Fake.Of(player.AvatarsContainer.AvatarController).CallsTo(nameof(IAvatarController.InputMoveAxis))[0]);
            Assert.Equal(new object[] { new Vector2(1f, 1f) },
                Fake.Of(player.AvatarsContainer.AvatarCameraController).CallsTo(nameof(IAvatarCameraController.SetAimDirection))[0]);
            // Escape in this phase is expected to move the window state machine to the general
            // settings window.
            Assert.Equal(new object[] { EGameWindowType.SettingsGeneral }, windowsFake.CallsTo(nameof(IWindowFSM<EGameWindowType>.Advance))[0]);
        }

        [Fact]
        public void LockedInputReachesNoOneAndItsSubscribersHearTheLock()
        {
            var input = new InputController();
            var view = new RecordingView<EInputLogicUnit>();
            input.Bind(view);
            int jumps = 0;
            bool? locked = null;
            input.SubscribeButtons(EInputEvents.JumpButton, () => jumps++);
            input.SubscribeChangeLockState(state => locked = state);

            // Jump is pressed once while locked and once after unlocking, so exactly one jump
            // reaches the subscriber.
            input.SetInputLockState(true);
            view.Binder.InvokeEvent(EInputLogicUnit.PressJumpButton, null);
            input.SetInputLockState(false);
            view.Binder.InvokeEvent(EInputLogicUnit.PressJumpButton, null);
            input.SetCursorLockState(true);

            Assert.Equal(1, jumps);
            // The lock subscriber keeps the last state it heard, false after the unlock.
            Assert.False(locked);
            // The cursor lock does not go through the lock subscribers; it is pushed to the view
            // as SetLockCursor.
            Assert.Equal(new object[] { true }, view.ValuesOf(EInputLogicUnit.SetLockCursor).ToArray());
        }

        [Fact]
        public void TheSceneViewSendsButtonsTheMoveStickAndItsDoubleTapToTheSubscribers()
        {
            Engine.Reset();
            SceneManager.RegisterScene("Input", typeof(InputControllerView));
            SceneManager.LoadScene("Input");
            // One tick lets the loaded scene create its InputControllerView before it is looked
            // up.
            Engine.Tick(0.1f);
            var view = Object.FindObjectOfType<InputControllerView>();
            var input = new InputController();
            input.Bind(view);
            var moves = new List<Vector2>();
            var buttons = new List<EInputEvents>();
            input.SubscribeAxis(EInputEvents.MoveAxis, moves.Add);
            foreach (var button in new[] { EInputEvents.JumpButton, EInputEvents.MoveAreaDoubleTapStart, EInputEvents.MoveAreaDoubleTapFinish })
            {
                // Each subscription records which button fired, so the order in which they fire
                // can be checked.
                input.SubscribeButtons(button, () => buttons.Add(button));
            }
            var stick = view.GetComponentInChildren<Common.StickController>();

            view.GetComponentsInChildren<Button>().First(b => b.gameObject.name == "_jumpButton").onClick.Invoke();
            // Dragging the stick from (0, 0) to (0, 300) is expected to produce a move of (0, 1),
            // a unit-length direction rather than the raw distance.
            stick.OnPointerDown(new PointerEventData { position = Vector2.zero });
            stick.OnDrag(new PointerEventData { position = new Vector2(0f, 300f) });
            Engine.Tick(0.1f);
            // Releasing and pressing again 0.1 seconds after the first press counts as a double
            // tap on the move area.
            stick.OnPointerUp(new PointerEventData());
            stick.OnPointerDown(new PointerEventData());
            // After a one-second pause the stick is pressed once more, and the buttons list
            // expects jump, double-tap start and double-tap finish, each exactly once and in that
            // order.
            Engine.Tick(1f);
            stick.OnPointerDown(new PointerEventData());

            Assert.Equal(new Vector2(0f, 1f), moves.Last(m => m != Vector2.zero));
            Assert.Equal(new[] { EInputEvents.JumpButton, EInputEvents.MoveAreaDoubleTapStart, EInputEvents.MoveAreaDoubleTapFinish }, buttons);
        }
    }
}
