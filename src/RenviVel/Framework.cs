/*
 * Declares the framework's shared types: the listener attribute and the interfaces that scripts
 * implement, a name-keyed entity registry, cross-scene singletons for runtime data and effect
 * audio, and static helpers for scene queries, formatting and text files. An EntityItem registers
 * itself with EntityFrameComponent when FrameRoot scans a loaded scene or E_Instantiate spawns it.
 * Later lookups go through GetEntity, which logs and returns null for an unknown or destroyed
 * name. The Instance setters are internal, so FrameRoot replaces each singleton at boot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RenviVel
{
    /// <summary>
    /// Marks a method that other components reach through ListenerFrameComponent (the G_ wrappers).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AddListenerEventAttribute : Attribute
    {
    }

    /// <summary>
    /// Told of every scan by ScanQRCodeSceneComponent.
    /// </summary>
    public interface IQRCode
    {
        void FirstScan(string scanContent);
        void UpdateScan(string scanContent);
        void IsRecogniszeSucceed(bool isRecogniszeSucceed);
        void QRContent(string QRContent);
    }

    /// <summary>
    /// Told of a scene load's progress, from 0 to 1, by SceneLoadFrameComponent.
    /// </summary>
    public interface IHotFixAssetBundleLoadProgress
    {
        void AssetBundleLoadProgress(float progress);
    }

    public class AnimatorControllerBase : MonoBehaviour
    {
    }

    /// <summary>
    /// A named object of the scene, found by its entityName.
    /// </summary>
    public class EntityItem : MonoBehaviour
    {
        /// <summary>
        /// This is the registry key, and a later entity with the same name replaces the earlier
        /// one.
        /// </summary>
        public string entityName;

        public void AddToEntityList()
        {
            EntityFrameComponent.Instance.Register(this);
        }
    }

    public class EntityFrameComponent
    {
        public static EntityFrameComponent Instance { get; internal set; } = new EntityFrameComponent();
        private readonly Dictionary<string, EntityItem> entities = new Dictionary<string, EntityItem>();

        internal void Register(EntityItem item)
        {
            // The indexer overwrites, so with duplicate names only the last one registered is
            // reachable.
            entities[item.entityName] = item;
        }

        internal void DropDestroyed()
        {
            // Removes entries whose objects Unity has destroyed. Keys are copied first so the
            // dictionary can be changed.
            foreach (var key in entities.Where(p => !p.Value).Select(p => p.Key).ToList()) entities.Remove(key);
        }

        public GameObject GetEntity(string entityName)
        {
            // A null name is logged instead of reaching the dictionary, and a destroyed entity
            // counts as missing.
            if (entityName != null && entities.TryGetValue(entityName, out var item) && item) return item.gameObject;
            Debug.LogError("实体不存在:" + entityName);
            return null;
        }

        public void DisplayEntity(bool display, string entityName)
        {
            var entity = GetEntity(entityName);
            if (entity != null) entity.SetActive(display);
        }

        public bool GetEntityState(string entityName)
        {
            var entity = GetEntity(entityName);
            // activeSelf ignores the parents, so a hazard under the hidden Env still reports true.
            return entity != null && entity.activeSelf;
        }
    }

    /// <summary>
    /// Data that lasts across scenes.
    /// </summary>
    public class RuntimeDataFrameComponent
    {
        public enum OperationModel
        {
            None,
            PracticeMode,
            AssessmentMode
        }

        public static RuntimeDataFrameComponent Instance { get; internal set; } = new RuntimeDataFrameComponent();
        /// <summary>
        /// Starts at None until a script sets it.
        /// </summary>
        public OperationModel operationModel;
        public string recordId;
    }

    /// <summary>
    /// The one effect channel: an AudioSource that lives across scenes.
    /// </summary>
    public class AudioFrameComponent
    {
        /// <summary>
        /// Null until FrameRoot.Boot assigns it, so the audio helpers need boot to have run.
        /// </summary>
        public static AudioFrameComponent Instance { get; internal set; }
        internal AudioSource effect;

        public void PlayEffectAudio(AudioClip clip)
        {
            // One channel: playing a new clip replaces whatever effect was sounding.
            effect.clip = clip;
            effect.Play();
        }

        public void StopEffectAudio()
        {
            effect.Stop();
        }
    }

    public static class DataFrameComponent
    {
        /// <summary>
        /// The device's persistent folder.
        /// </summary>
        public static string Path_DeviceStorage(bool isCreate)
        {
            // Program sets this from --data or SAFETY_DATA.
            return Application.persistentDataPath;
        }

        /// <summary>
        /// Seconds as "mm:ss": 90 gives "01:30".
        /// </summary>
        public static string TimeConversionToString(int seconds)
        {
            // 90 gives 1 and 30, so "01:30". Minutes do not wrap into hours, so 3600 gives
            // "60:00".
            return $"{seconds / 60:00}:{seconds % 60:00}";
        }

        /// <summary>
        /// Every component of type or interface T in the loaded scene, hidden ones too.
        /// </summary>
        public static List<T> Hierarchy_GetAllObjectsInScene<T>()
        {
            // Only the active scene is searched. GetComponentsInChildren accepts interfaces, so T
            // may be an interface type such as IQRCode.
            return SceneManager.GetActiveScene().GetRootGameObjects()
                .SelectMany(root => root.GetComponentsInChildren<T>(true)).ToList();
        }

        public static T Hierarchy_GetObjectsInScene<T>()
        {
            // Returns the first match in root order, or default (null for a class) when there is
            // none.
            return Hierarchy_GetAllObjectsInScene<T>().FirstOrDefault();
        }

        public static string String_FirstCharToUpper(string content)
        {
            // "abc" gives "Abc". An empty or null string is returned as it is.
            return string.IsNullOrEmpty(content) ? content : char.ToUpper(content[0]) + content.Substring(1);
        }
    }

    public static class FileOperationComponent
    {
        public static void SaveTextToLoad(string folder, string fileName, string text)
        {
            // CreateDirectory does nothing if the folder exists, and WriteAllText replaces an
            // existing file.
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, fileName), text);
        }

        public static string GetTextToLoad(string folder, string fileName)
        {
            // Throws if the folder or file does not exist.
            return File.ReadAllText(Path.Combine(folder, fileName));
        }
    }
}
