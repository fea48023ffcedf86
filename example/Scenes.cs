// The start's scenes, built in code: what Unity's scene files hold, which are not written here.
// Only objects, components and the fields that the scene files set; art is blank placeholders.
using System.Collections.Generic;
using FlyingWormConsole3;
using Microsoft.MixedReality.Toolkit.Utilities;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using QRTracking;
using RenviVel;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds each scene's objects in code, in the order Unity would load them. Register must run
    /// before Engine.Boot, as Program does.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Each hazard's index sets its position in MainScene, and the whole list is handed to the
        /// check component.
        /// </summary>
        public static readonly string[] Hazards =
            { "anqd_anqp", "anqd_aqm", "anqd_bzx", "anqd_dl", "anqd_mhq", "anqd_sd", "anqd_shui", "anqd_xy", "fyt" };

        public static void Register()
        {
            // Scene components load scenes by these names, e.g. Boot's loader asks for
            // "SelectModel", so the strings must match.
            Engine.RegisterScene("Boot", Boot);
            Engine.RegisterScene("SelectModel", SelectModel);
            Engine.RegisterScene("Main", MainScene);
        }

        private static GameObject Object(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            // Passing false keeps the child's local values, so a new child sits at its parent's
            // origin.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        private static T Add<T>(string name) where T : Component => Object(name).AddComponent<T>();

        private static T Window<T>(Transform uiMgr) where T : BaseWindow
        {
            // The object is named after the window type, which is how Headset's press paths find a
            // window.
            var go = Object(typeof(T).Name, uiMgr);
            go.AddComponent<BaseWindowGenerateScripts>();
            return go.AddComponent<T>();
        }

        private static GameObject Entity(string name, Transform parent = null)
        {
            var go = Object(name, parent);
            // The entity name equals the object name, so Headset's tap and walk use the same text.
            go.AddComponent<EntityItem>().entityName = name;
            return go;
        }

        private static void Boot()
        {
            Add<LoadFistSceneAssetBundleSceneComponent>("LoadFistScene").loadSceneName = "SelectModel";
            Add<ConsoleProRemoteServer>("ConsoleProRemoteServer");
        }

        private static void SelectModel()
        {
            var ui = Object("UIMgr").transform;
            Window<Introduce>(ui);
            Window<ExitSure>(ui);
            Window<SceneAssetBundleLoad>(ui);
            Window<SelectModelHandMenu>(ui);
            // Names, by type name, the window that this component is given.
            Add<GameStartInitSceneComponent>("GameStartInit").viewType = "Introduce";
            ButtonAudio();
        }

        private static void ButtonAudio()
        {
            // Called from two scenes, so each scene gets its own audio component with both clips
            // loaded by resource name.
            var audio = Add<ButtonAudioSceneComponent>("ButtonAudio");
            audio.MRTK_ButtonPress = Resources.Load<AudioClip>("MRTK_ButtonPress");
            audio.MRTK_ButtonUnpress = Resources.Load<AudioClip>("MRTK_ButtonUnpress");
        }

        private static void MainScene()
        {
            var ui = Object("UIMgr").transform;
            Window<MainHandMenu>(ui);
            Window<PracticeModeIntroduce>(ui);
            Window<QRCodeTips>(ui);
            Window<RoamingTips>(ui);
            // The EnvMove window is told the name of the "jingtl_grp" entity made below, and it is
            // also an entity itself.
            var envMove = Window<EnvMove>(ui);
            envMove.displayEnvEntityName = "jingtl_grp";
            envMove.gameObject.AddComponent<EntityItem>().entityName = "EnvMove";
            Window<SafetyHazardCheckTips>(ui);
            Window<SafetyHazardCheckCount>(ui);
            Window<SafetyHazardCheckKnowledgePoints>(ui);
            Window<SafetyHazardCheckFinished>(ui);
            Window<PleaseConductAnInspectionWithinTheDesignatedArea>(ui);
            Window<SceneAssetBundleLoad>(ui);
            Window<MainCountdown>(ui).countdown = 600;

            var env = Entity("Env");
            Entity("jingtl_grp", env.transform);
            var ground = Object("1DiBan", env.transform);
            ground.AddComponent<MainGroundEntityItem>().entityName = "1DiBan";
            // The outline starts disabled. The 20×10×20 trigger box is centred on the ground's
            // local origin, so it spans x and z from -10 to 10.
            ground.AddComponent<MeshOutline>().enabled = false;
            var area = ground.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(20, 10, 20);
            for (var i = 0; i < Hazards.Length; i++)
            {
                var hazard = Entity(Hazards[i], env.transform);
                // The x position is 2i − 8: index 0 is at -8 and index 8 is at 8, spaced 2 apart
                // and all inside the ground's box.
                hazard.transform.localPosition = new Vector3(2 * i - 8, 1, 4);
                hazard.AddComponent<BoxCollider>();
                // Each hazard gets its collider before Assemble runs on it.
                Assemble(hazard);
            }
            // Env is hidden only after its children exist. Its entities still register at load,
            // because the load scan includes inactive objects.
            env.SetActive(false);

            var handMenu = Entity("HandMenu");
            handMenu.AddComponent<HandConstraintPalmUp>();
            Entity("HandMenuCanvas", handMenu.transform);
            var head = Entity("Main Camera");
            head.AddComponent<Camera>();
            // The camera starts at z = -30, outside the ground box whose edge is at z = -10, and
            // PlayerPos starts at the same point.
            head.transform.position = new Vector3(0, 0, -30);
            var playerPos = Entity("PlayerPos");
            playerPos.AddComponent<Collider>();
            playerPos.transform.position = head.transform.position;

            Add<ScanQRCodeSceneComponent>("ScanQRCodeSceneComponent").quCodePre = QRCodePrefab();
            Add<PlayerPosSceneComponent>("PlayerPosSceneComponent");
            Add<HandMenuSceneComponent>("HandMenuSceneComponent");
            var check = Add<SafetyHazardCheckSceneComponent>("SafetyHazardCheckSceneComponent");
            // The check component gets its own list of all nine names, and RandomCount is set to
            // 5.
            check.SafetyHazardCheckEntityName = new List<string>(Hazards);
            check.RandomCount = 5;
            ButtonAudio();
            Add<MeshOutlineSceneComponent>("MeshOutlineSceneComponent");
            // Two separate init components, one for each of the two window names.
            Add<GameStartInitSceneComponent>("GameStartInitHandMenu").viewType = "MainHandMenu";
            Add<GameStartInitSceneComponent>("GameStartInitIntroduce").viewType = "PracticeModeIntroduce";
        }

        /// <summary>The QR code's prefab: an asset outside the scene.</summary>
        private static GameObject QRCodePrefab()
        {
            var prefab = new GameObject("QRCode");
            prefab.AddComponent<EntityItem>().entityName = "QRCode";
            prefab.AddComponent<QRCode>();
            prefab.AddComponent<QRCodeAddToEntity>();
            // Made an asset, so the prefab stays out of the scene and the load scan does not
            // register it; only its instances join.
            Engine.MakeAsset(prefab);
            return prefab;
        }

        /// <summary>The editor button that set up each hazard: the project's own Assemble, on a tool
        /// object that isn't part of the scene.</summary>
        private static void Assemble(GameObject target)
        {
            var tool = new GameObject("ButtonAdaptation");
            // The tool is made an asset before its component is added, so it is not part of the
            // scene that is being built.
            Engine.MakeAsset(tool);
            var adaptation = tool.AddComponent<ButtonAdaptationSceneComponent>();
            adaptation.target = target;
            adaptation.Assemble();
        }
    }
}
