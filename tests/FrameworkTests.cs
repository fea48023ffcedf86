/*
 * Runs the booted program through Play to check the framework layer: a static wrapper reaching a
 * component's private listener, timed tasks owned by a component, and windows that are hidden at
 * scene start and save or speak when shown and hidden.
 */
using System.IO;
using RenviVel;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FrameworkTests : Play
    {
        [Fact]
        public void WrapperReachesAPrivateListenerMethodAndLogsWhenNoneIsRegistered()
        {
            // Before practice mode is chosen nothing answers GetRandomCount, so the wrapper
            // returns 0 and logs the unregistered event.
            Assert.Equal(0, G_SafetyHazardCheckSceneComponent.GetRandomCount());
            Assert.Contains("[error] 事件未注册:SafetyHazardCheckSceneComponent.GetRandomCount", Heard);
            Do("press Introduce/PracticeMode");
            Assert.Equal(5, G_SafetyHazardCheckSceneComponent.GetRandomCount());
        }

        [Fact]
        public void TasksRunByIntervalAndCountEndAndStopWhenRemovedOrWithTheirComponent()
        {
            var owner = View<ButtonAudioSceneComponent>();
            int starts = 0, updates = 0, ends = 0, repeats = 0;
            owner.U_AddTask("counted", 0.1f, 3, () => starts++, () => ends++, () => updates++);
            owner.U_AddTask("repeated", 0.1f, 0, null, null, () => repeats++);
            // The start callback runs at once inside U_AddTask; updates wait for the first
            // interval.
            Assert.Equal((1, 0), (starts, updates));
            Engine.Run(0.1f);
            Assert.Equal(1, updates);
            // After 0.6 s in all, the counted task has run its 3 updates and ended once, while the
            // one with count 0 keeps going once per 0.1 s, giving 6.
            Engine.Run(0.5f);
            Assert.Equal((3, 1), (updates, ends));
            Assert.Equal(6, repeats);
            owner.U_RemoveTask("repeated");
            Engine.Run(0.2f);
            Assert.Equal(6, repeats);

            owner.U_AddTask("repeated", 0.1f, 0, null, null, () => repeats++);
            // Destroying the owner must stop its tasks as well.
            Object.Destroy(owner.gameObject);
            Engine.Run(0.2f);
            Assert.Equal(6, repeats);
        }

        [Fact]
        public void WindowsAreBoundAndHiddenAtSceneStartShowRunsInitAndOnViewHideRunsOnlyWhenShown()
        {
            var exit = View<ExitSure>();
            Assert.False(exit.gameObject.activeSelf);
            Assert.NotNull(Engine.FindExisting(exit.transform, "Sure"));

            Do("press Introduce/PracticeMode");
            Scan();
            var envMove = View<EnvMove>();
            var file = Path.Combine(Application.persistentDataPath, "MainEnvMove.json");
            File.Delete(file);
            envMove.V_HideView(typeof(EnvMove));
            Assert.False(File.Exists(file));
            envMove.V_ShowView(typeof(EnvMove));
            Assert.True(envMove.gameObject.activeSelf);
            envMove.V_HideView(typeof(EnvMove));
            Assert.True(File.Exists(file));

            const string voice = "[sound] play 请对精脱硫单元区进行认知漫游。";
            envMove.V_HideView(typeof(PracticeModeIntroduce));
            envMove.V_ShowView(typeof(PracticeModeIntroduce));
            // Split gives one more piece than there are matches, hence the - 1.
            Assert.Equal(2, Heard.Split(voice).Length - 1);
        }
    }
}
