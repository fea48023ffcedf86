/*
 * Tests cover the SelectModel scene that Play starts in: the initial windows, the remote console
 * notice, hover image swaps, mode buttons recording the operation model and loading Main, loading
 * progress, the exit confirmation and button sound logging.
 */
using System;
using FlyingWormConsole3;
using Microsoft.MixedReality.Toolkit.UI;
using RenviVel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SelectModelTests : Play
    {
        [Fact]
        public void StartLoadsModeSelectionWithTheModeWindow()
        {
            Assert.Equal("SelectModel", SceneName);
            Assert.True(Shown<Introduce>());
            Assert.False(Shown<ExitSure>());
            Assert.False(Shown<SceneAssetBundleLoad>());
        }

        [Fact]
        public void RemoteConsoleLogsItsNoticeWhenItWakes()
        {
            // Adding the component is enough for its notice to appear in Heard.
            new GameObject("console").AddComponent<ConsoleProRemoteServer>();
            Assert.Contains("Console Pro Remote Server is disabled in release mode", Heard);
        }

        [Fact]
        public void HoverSwapsImagesAndAlreadyKnownHidesTheWindow()
        {
            var intro = View<Introduce>();
            // The focus receiver is taken from the first event of the PracticeMode Interactable,
            // and its focus events are invoked directly.
            var focus = (InteractableOnFocusReceiver)At(intro, "PracticeMode").GetComponent<Interactable>().InteractableEvents[0].Receiver;
            focus.OnFocusOn.Invoke();
            Assert.True(At(intro, "PracticeModeSelect").activeSelf);
            Assert.False(At(intro, "PracticeModeUnSelect").activeSelf);
            focus.OnFocusOff.Invoke();
            Assert.False(At(intro, "PracticeModeSelect").activeSelf);
            Assert.True(At(intro, "PracticeModeUnSelect").activeSelf);

            Do("press Introduce/AlreadyKnown");
            Assert.False(Shown<Introduce>());
            // AlreadyKnown closes the window without choosing a mode, so operationModel stays
            // None.
            Assert.Equal(RuntimeDataFrameComponent.OperationModel.None, RuntimeDataFrameComponent.Instance.operationModel);
        }

        [Theory]
        [InlineData("PracticeMode", RuntimeDataFrameComponent.OperationModel.PracticeMode)]
        [InlineData("AssessmentMode", RuntimeDataFrameComponent.OperationModel.AssessmentMode)]
        public void EachModeIsRecordedAndLoadsMainBehindTheLoadingView(string button, RuntimeDataFrameComponent.OperationModel mode)
        {
            // The loading view's GameObject is captured before the press so that its active state
            // can be checked after Main has loaded.
            var loading = View<SceneAssetBundleLoad>().gameObject;
            Do("press Introduce/" + button);
            Assert.Equal(mode, RuntimeDataFrameComponent.Instance.operationModel);
            Assert.True(loading.activeSelf);
            Assert.Equal("Main", SceneName);
            Assert.True(Shown<MainHandMenu>());
        }

        [Fact]
        public void LoadingViewFollowsTheLoadsProgress()
        {
            var loading = View<SceneAssetBundleLoad>();
            var text = At(loading, "SceneLoad/ProgressContent").GetComponent<Text>();
            var slider = At(loading, "SceneLoad/SceneLoadSliderProgress").GetComponent<Slider>();
            // Starting a load shows 0%. One engine step reaches 30% with the slider at 0.3, and
            // 0.1 more reaches 100% with Main loaded.
            SceneLoadFrameComponent.Instance.SceneLoad("Main", LoadSceneMode.Single);
            Assert.Equal("0%", text.text);
            Engine.Step();
            Assert.Equal("30%", text.text);
            Assert.Equal(0.3f, slider.value);
            Engine.Run(0.1f);
            Assert.Equal("100%", text.text);
            Assert.Equal("Main", SceneName);
        }

        [Fact]
        public void ExitOpensTheConfirmationWhereCancelClosesItAndSureQuits()
        {
            var quits = 0;
            Action quit = () => quits++;
            // A counter is hooked to Application.quitting and unhooked in finally so later tests
            // are not affected. Cancel must leave the count at zero, and Sure must raise it to
            // exactly one.
            Application.quitting += quit;
            try
            {
                Do("press Introduce/Exit");
                Assert.True(Shown<ExitSure>());
                Do("press ExitSure/Cancel");
                Assert.False(Shown<ExitSure>());
                Assert.Equal(0, quits);
                Do("press Introduce/Exit", "press ExitSure/Sure");
                Assert.Equal(1, quits);
                Assert.False(Shown<ExitSure>());
            }
            finally
            {
                Application.quitting -= quit;
            }
        }

        [Fact]
        public void ButtonSoundsPlayOnTheEffectChannelThatStopEffectAudioStops()
        {
            Do("press Introduce/AlreadyKnown");
            // Carriage returns are stripped so the newline-joined expectation matches either line
            // ending. Press is logged before Unpress.
            Assert.Contains("[sound] play MRTK_ButtonPress\n[sound] play MRTK_ButtonUnpress\n", Heard.Replace("\r", ""));
            View<Introduce>().A_StopEffectAudio();
            // Stopping effect audio logs a stop of the last clip played, which is the unpress
            // sound.
            Assert.EndsWith("[sound] stop MRTK_ButtonUnpress\n", Heard.Replace("\r", ""));
        }
    }
}
