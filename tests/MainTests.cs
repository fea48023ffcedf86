/*
 * Tests drive the Main scene through the inherited Play helpers: command strings passed to Do,
 * lookups such as View, Entity, At and Text, and the log of sound and other lines in Heard. Most
 * tests start with the practice-mode button, and many call Scan before checking anything that is
 * tied to the Env object. The tests cover the intro and QR prompts, scan listeners, the hand menu,
 * fine-tuning persistence, the hazard check flow, the area warning, the countdown and outline
 * widths.
 */
using System.IO;
using System.Linq;
using Example;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
using RenviVel;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MainTests : Play
    {
        /// <summary>
        /// Test double for IQRCode. It counts first-scan and update callbacks and keeps the last
        /// content it was given, so one scan can be checked for exactly one FirstScan call
        /// alongside many UpdateScan calls.
        /// </summary>
        private class Listener : IQRCode
        {
            public int firstScans, updates;
            public string content;
            public void FirstScan(string scanContent) => firstScans++;
            public void UpdateScan(string scanContent) => updates++;
            public void IsRecogniszeSucceed(bool isRecogniszeSucceed) { }
            public void QRContent(string QRContent) => content = QRContent;
        }

        [Fact]
        public void PracticeIntroPlaysItsVoiceAndConfirmingOpensTheQrPrompt()
        {
            Do("press Introduce/PracticeMode");
            Assert.True(Shown<PracticeModeIntroduce>());
            Assert.Contains("[sound] play 请对精脱硫单元区进行认知漫游。", Heard);
            Do("press PracticeModeIntroduce/AlreadyKnown");
            Assert.False(Shown<PracticeModeIntroduce>());
            Assert.True(Shown<QRCodeTips>());
            // The stop entry must come before the play entry for the next voice clip, so the intro
            // voice is stopped before the QR prompt voice starts.
            Assert.Matches(@"\[sound\] stop \S+\s+\[sound\] play 精脱硫语音播放1", Heard);
        }

        [Fact]
        public void ScanShowsTheCodePutsEnvUnderItAndTellsEveryListenerOnce()
        {
            Do("press Introduce/PracticeMode", "scan PLANT-01");
            // Here the scan comes before the intro is confirmed, so it logs that tracking is off
            // and leaves the scan component uninitialised until AlreadyKnown is pressed.
            Assert.Contains("tracking is off", Heard);
            Assert.False(G_ScanQRCodeSceneComponent.GetInit());
            Do("press PracticeModeIntroduce/AlreadyKnown");
            Assert.True(G_ScanQRCodeSceneComponent.GetInit());
            var listener = new Listener();
            View<ScanQRCodeSceneComponent>().qrCode.Add(listener);

            Do("scan PLANT-01");
            Assert.Equal(1, listener.firstScans);
            // A single scan gives exactly one FirstScan callback but many UpdateScan callbacks.
            Assert.True(listener.updates > 10);
            Assert.Equal("PLANT-01", listener.content);
            Assert.True(G_ScanQRCodeSceneComponent.GetIsFirstScan());
            var code = Entity("QRCode");
            Assert.True(code.activeSelf);
            // Env is parented under the QRCode object, so it follows wherever the code was
            // detected.
            Assert.Same(code.transform, Entity("Env").transform.parent);
            Assert.True(Entity("Env").activeSelf);
            Assert.False(Shown<QRCodeTips>());
        }

        [Fact]
        public void RoamingPromptShowsAtTheScanAndConfirmingRevealsTheHazardCheckButton()
        {
            Do("press Introduce/PracticeMode");
            Assert.False(Shown<RoamingTips>());
            Scan();
            var menu = View<MainHandMenu>();
            Assert.True(Shown<RoamingTips>());
            Assert.False(At(menu, "HazardInvestigation").activeSelf);
            Do("press RoamingTips/Follow/AlreadyKnown");
            Assert.False(Shown<RoamingTips>());
            Assert.True(At(menu, "HazardInvestigation").activeSelf);
        }

        [Fact]
        public void HandMenuSitsOnTheCanvasTogglesFineTuningAndReturnsToModeSelection()
        {
            Do("press Introduce/PracticeMode");
            var menu = View<MainHandMenu>();
            Assert.Equal("HandMenuCanvas", menu.transform.parent.name);
            Assert.False(At(menu, "DeviceFineTuning").activeSelf);
            Scan();
            Assert.True(At(menu, "DeviceFineTuning").activeSelf);
            Do("press MainHandMenu/DeviceFineTuning");
            Assert.True(Shown<EnvMove>());
            Do("press MainHandMenu/DeviceFineTuning");
            Assert.False(Shown<EnvMove>());

            // While the loading view is shown, Return keeps the scene at Main; only after that
            // view is hidden does Return go back to SelectModel and show Introduce.
            menu.V_ShowView(typeof(SceneAssetBundleLoad));
            Do("press MainHandMenu/Return");
            Assert.Equal("Main", SceneName);
            menu.V_HideView(typeof(SceneAssetBundleLoad));
            Do("press MainHandMenu/Return");
            Assert.Equal("SelectModel", SceneName);
            Assert.True(Shown<Introduce>());
        }

        [Fact]
        public void AssessmentModeTurnsBoundingBoxesOffAndRefusesReturnAfterTheScan()
        {
            ToCheck("AssessmentMode");
            // In assessment mode every hazard's BoundingBox is disabled, and Return leaves the
            // scene at Main.
            Assert.All(Scenes.Hazards, h => Assert.False(Entity(h).GetComponent<BoundingBox>().enabled));
            Do("press MainHandMenu/Return");
            Assert.Equal("Main", SceneName);
        }

        [Fact]
        public void PracticeCheckRunsFromTheTipsToTheFinishAndBackToModeSelection()
        {
            Do("press Introduce/PracticeMode");
            Scan();
            Do("walk 0 0 0", "press RoamingTips/Follow/AlreadyKnown", "press MainHandMenu/HazardInvestigation");
            Assert.StartsWith("请在精脱硫装置区找出五处安全隐患", Text<SafetyHazardCheckTips>("Follow/Content"));
            Assert.Contains("[sound] play 精脱硫语音播放3", Heard);
            Do("press SafetyHazardCheckTips/Follow/AlreadyKnown");
            Assert.False(Shown<SafetyHazardCheckTips>());
            Assert.True(Shown<SafetyHazardCheckCount>());
            Assert.Equal("隐患排查数量:0/5", Text<SafetyHazardCheckCount>("Follow/Content"));

            // Exactly five distinct hazards are picked, and each hazard object is active only if
            // it was picked.
            var picked = View<SafetyHazardCheckSceneComponent>().RandomSafetyHazardCheckEntityName;
            Assert.Equal(5, picked.Distinct().Count());
            Assert.All(Scenes.Hazards, h => Assert.Equal(picked.Contains(h), Entity(h).activeSelf));
            Assert.All(Scenes.Hazards, h => Assert.True(Entity(h).GetComponent<BoundingBox>().enabled));

            var points = View<SafetyHazardCheckKnowledgePoints>();
            // Tapping the first hazard raises the counter to 1/5 and shows only that hazard's
            // knowledge point.
            Do("tap " + picked[0]);
            Assert.Equal("隐患排查数量:1/5", Text<SafetyHazardCheckCount>("Follow/Content"));
            Assert.All(Scenes.Hazards, h => Assert.Equal(h == picked[0], At(points, h).activeSelf));
            // A second hazard tapped while the first point is still open is not counted, and its
            // point stays hidden.
            Do("tap " + picked[1]);
            Assert.Equal("隐患排查数量:1/5", Text<SafetyHazardCheckCount>("Follow/Content"));
            Assert.False(At(points, picked[1]).activeSelf);

            var env = Entity("Env");
            // Each picked hazard, picked[0] included, is tapped and then closed through its own
            // Close button; closing hides the knowledge panel and deactivates that hazard. After
            // the last one the counter switches to the all-found text and the finished dialog
            // appears.
            foreach (var hazard in picked)
            {
                Do("tap " + hazard, $"press SafetyHazardCheckKnowledgePoints/{hazard}/{hazard}Close");
                Assert.False(Shown<SafetyHazardCheckKnowledgePoints>());
                Assert.False(Entity(hazard).activeSelf);
            }
            Assert.Equal("隐患已全部找出", Text<SafetyHazardCheckCount>("Follow/Content"));
            Assert.True(Shown<SafetyHazardCheckFinished>());
            Assert.Contains("[sound] play 精脱硫语音播放4", Heard);

            Do("press SafetyHazardCheckFinished/DialogSmall/Return");
            // Some stop entry must follow the play of the closing voice, so Return stops that
            // audio before Env is hidden and SelectModel loads.
            Assert.Matches(@"play 精脱硫语音播放4[\s\S]*\[sound\] stop", Heard);
            Assert.False(env.activeSelf);
            Assert.Equal("SelectModel", SceneName);
            Assert.True(Shown<Introduce>());
        }

        [Fact]
        public void EnvMoveStepsHoldsKeepsScaleAboveZeroAndIsKeptPerScene()
        {
            Do("press Introduce/PracticeMode");
            Scan();
            // Coefficient3 is selected before one Add press, which moves Env's local x to 1 and
            // sets the label to "1".
            Do("press MainHandMenu/DeviceFineTuning",
                "press EnvMove/Follow/Coefficient/CoefficientGroup/Coefficient3/Coefficient3",
                "press EnvMove/Follow/Group/Pos/MoveXValueAdd");
            var env = Entity("Env").transform;
            Assert.Equal("1", Text<EnvMove>("Follow/Group/Pos/MoveXValue"));
            Assert.Equal(1f, env.localPosition.x);
            // Holding Add with argument 3 keeps stepping, so x ends at 4 or more. Holding Sub on
            // scale x leaves it at 1, never reaching zero.
            Do("hold EnvMove/Follow/Group/Pos/MoveXValueAdd 3");
            Assert.True(env.localPosition.x >= 4);
            Do("hold EnvMove/Follow/Group/Scale/ScaleXValueSub 3");
            Assert.Equal(1f, env.localScale.x);
            Do("press EnvMove/Follow/Env/Hide/Hide");
            Assert.False(Entity("jingtl_grp").activeSelf);

            Do("press EnvMove/Follow/Close");
            // Closing the panel writes MainEnvMove.json. Position is stored as an integer scaled
            // by 10000, so an x of 4 is saved as 40000. The hidden state is saved as display
            // false.
            var file = Path.Combine(Application.persistentDataPath, "MainEnvMove.json");
            var saved = JsonUtility.FromJson<EnvMoveData>(File.ReadAllText(file));
            Assert.Equal(env.localPosition.x, saved.posx / 10000f);
            Assert.False(saved.display);

            // Two rounds of leaving and re-entering Main, followed by a new scan, restore both the
            // saved x and the hidden jingtl_grp.
            Do("press MainHandMenu/Return", "press Introduce/PracticeMode", "press MainHandMenu/Return", "press Introduce/PracticeMode");
            Scan();
            Assert.Equal(saved.posx / 10000f, Entity("Env").transform.localPosition.x);
            Assert.False(Entity("jingtl_grp").activeSelf);
        }

        [Fact]
        public void SeenHandShowsTheEnvMovePanelOnlyWhileEnvIsShown()
        {
            Do("press Introduce/PracticeMode");
            var panel = View<EnvMove>().gameObject;
            // "hand on" shows the EnvMove panel only after a scan has shown Env, and "hand off"
            // hides it again.
            Do("hand on");
            Assert.False(panel.activeSelf);
            Scan();
            Do("hand on");
            Assert.True(panel.activeSelf);
            Do("hand off");
            Assert.False(panel.activeSelf);
        }

        [Fact]
        public void AreaWarningShowsOutsideTheGroundAndHidesInside()
        {
            Do("press Introduce/PracticeMode");
            Scan();
            var outline = Entity("1DiBan").GetComponent<MeshOutline>();
            Assert.True(Shown<PleaseConductAnInspectionWithinTheDesignatedArea>());
            Assert.True(outline.enabled);
            Assert.Contains("[sound] play 精脱硫语音播放2", Heard);
            Do("walk 0 0 0");
            // This compares the printed forms of the vectors rather than the float components.
            Assert.Equal(Vector3.zero.ToString(), Entity("PlayerPos").transform.position.ToString());
            Assert.False(Shown<PleaseConductAnInspectionWithinTheDesignatedArea>());
            Assert.False(outline.enabled);
            Assert.Contains("[sound] stop 精脱硫语音播放2", Heard);
            // Walking back out to z -30 brings the area warning back.
            Do("walk 0 0 -30");
            Assert.True(Shown<PleaseConductAnInspectionWithinTheDesignatedArea>());
        }

        [Fact]
        public void CountdownShowsMinutesAndSecondsAndItsTaskGoesWithTheWindow()
        {
            Do("press Introduce/PracticeMode");
            // The countdown starts at 10:00 and drops one second per second of engine time.
            View<MainCountdown>().V_ShowThisView();
            Assert.Equal("10:00", Text<MainCountdown>("Follow/Content"));
            Engine.Run(1);
            Assert.Equal("09:59", Text<MainCountdown>("Follow/Content"));
            // The text component is captured before Return so that the same component can be read
            // afterwards; its text stays frozen for three more seconds.
            var content = At(View<MainCountdown>(), "Follow/Content").GetComponent<TMPro.TextMeshProUGUI>();
            Do("press MainHandMenu/Return");
            var left = content.text;
            Engine.Run(3);
            Assert.Equal(left, content.text);
        }

        [Fact]
        public void MeshOutlineWidthReachesEveryOutlineAtSceneStart()
        {
            Do("press Introduce/PracticeMode");
            // The Main scene has exactly ten MeshOutline components, and each has width 0.001 once
            // the scene has started.
            var outlines = DataFrameComponent.Hierarchy_GetAllObjectsInScene<MeshOutline>();
            Assert.Equal(10, outlines.Count);
            Assert.All(outlines, o => Assert.Equal(0.001f, o.OutlineWidth));
        }
    }
}
