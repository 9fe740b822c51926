/*
 * Drives the message box controller against the view of a loaded MessageBox scene. Each test shows
 * a request or a plain message, checks the texts and buttons the view holds, then invokes a
 * button's onClick as a tap would. It then checks the callback result and that the box is hidden.
 * The constructor builds a fresh scene, audio controller and controller for every test and binds
 * the controller to the view it finds in that scene.
 */
using System.Linq;
using General.AudioController.Controllers;
using General.MessageBox.Controllers;
using General.MessageBox.Views;
using General.ResourceProviders;
using MVC;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Core
{
    public class MessageBoxTests
    {
        private readonly MessageBoxController _messageBox;
        private readonly MessageBoxControllerView _view;

        public MessageBoxTests()
        {
            // Reset comes first so that nothing from an earlier test remains. The view is looked
            // up only after one tick, because a loaded scene becomes active only after a tick, as
            // the scene navigation tests show.
            Engine.Reset();
            SceneManager.RegisterScene("MessageBox", typeof(MessageBoxControllerView));
            SceneManager.LoadScene("MessageBox");
            Engine.Tick(0.1f);
            _view = Object.FindObjectOfType<MessageBoxControllerView>();

            var audioController = new AudioController(new UnityResourceProvider());
            audioController.Initialize("Sounds/Login", 2);
            _messageBox = new MessageBoxController(audioController);
            _messageBox.Bind(_view);
        }

        /// <summary>
        /// Inactive children are searched too, because the action button and the box itself are
        /// hidden in some states. First throws if no child of that type carries the name.
        /// </summary>
        private T Child<T>(string fieldName) where T : Component
        {
            return _view.gameObject.GetComponentsInChildren<T>(true).First(c => c.gameObject.name == fieldName);
        }

        private GameObject Box => _view.gameObject.GetComponentsInChildren<Transform>(true)
            .First(t => t.gameObject.name == "_messageBox").gameObject;

        [Fact]
        public void RequestAcceptedThroughTheActionButton()
        {
            // Stays null until the callback runs. The nullable overloads of Assert.True and
            // Assert.False fail on null, so a callback that never fires cannot pass.
            bool? answer = null;

            _messageBox.ShowRequestMessage("Leave", "Leave the room?", result => answer = result, "Yes", "No");

            Assert.True(Box.activeSelf);
            Assert.True(Child<Button>("_actionButton").gameObject.activeSelf);
            Assert.Equal("Leave the room?", Child<Text>("_messageText").text);
            Assert.Equal("Yes", Child<Text>("_actionButtonText").text);
            Assert.Equal("No", Child<Text>("_cancelButtonText").text);

            Child<Button>("_actionButton").onClick.Invoke();

            Assert.True(answer);
            Assert.False(Box.activeSelf);
        }

        [Fact]
        public void RequestCancelledThroughTheCloseButton()
        {
            bool? answer = null;

            _messageBox.ShowRequestMessage("Leave", "Leave the room?", result => answer = result, "Yes", "No");
            Child<Button>("_closeButton").onClick.Invoke();

            Assert.False(answer);
            Assert.False(Box.activeSelf);
        }

        [Fact]
        public void MessageHasNoActionButtonAndCallsBackOnCancel()
        {
            var closed = false;

            _messageBox.ShowMessage("Error", "Connection failed", () => closed = true, "OK");

            Assert.False(Child<Button>("_actionButton").gameObject.activeSelf);
            Assert.Equal("Error", Child<Text>("_captionText").text);
            Child<Button>("_cancelButton").onClick.Invoke();

            Assert.True(closed);
            Assert.False(Box.activeSelf);
        }
    }
}
