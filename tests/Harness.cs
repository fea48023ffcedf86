/*
 * Gives every test class a freshly booted program: the Play constructor captures console output as
 * the log that tests read through Heard, points persistent data at a new temporary folder,
 * registers the scenes, boots the Boot scene and runs one second of frames. The helpers then drive
 * it with typed headset lines and look up windows, paths and entities in the running scenes.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using RenviVel;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the program as the start does (its scenes, its typed input) for each test.</summary>
    public abstract class Play
    {
        private readonly StringWriter output = new StringWriter();

        protected Play()
        {
            Console.SetOut(output);
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "safety-tests", Guid.NewGuid().ToString("N"));
            Scenes.Register();
            Engine.Boot("Boot");
            // 50 frames, enough for Start calls and any waits due within the first second.
            Engine.Run(1);
        }

        protected string Heard => output.ToString();
        protected static string SceneName => SceneManager.GetActiveScene().name;

        protected static void Do(params string[] lines)
        {
            foreach (var line in lines) Headset.Do(line);
        }

        protected static T View<T>() => DataFrameComponent.Hierarchy_GetObjectsInScene<T>();
        protected static bool Shown<T>() where T : BaseWindow => View<T>().gameObject.activeSelf;
        protected static GameObject At(Component root, string path) => Engine.FindExisting(root.transform, path).gameObject;
        protected static string Text<T>(string path) where T : BaseWindow => At(View<T>(), path).GetComponent<TextMeshProUGUI>().text;

        /// <summary>
        /// First throws when no entity carries the name.
        /// </summary>
        protected static GameObject Entity(string name) =>
            DataFrameComponent.Hierarchy_GetAllObjectsInScene<EntityItem>().First(e => e.entityName == name).gameObject;

        protected static void Scan() => Do("press PracticeModeIntroduce/AlreadyKnown", "scan PLANT-01");

        /// <summary>From mode selection to the started hazard check, standing in the area.</summary>
        protected static void ToCheck(string mode)
        {
            Do("press Introduce/" + mode);
            Scan();
            Do("walk 0 0 0", "press RoamingTips/Follow/AlreadyKnown", "press MainHandMenu/HazardInvestigation",
                "press SafetyHazardCheckTips/Follow/AlreadyKnown");
        }
    }
}
