using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace RenviVel
{
    /// <summary>
    /// The helpers that scene components and windows share: E_ entities, V_ views, U_ tasks,
    /// S_ scenes and A_ audio.
    /// </summary>
    public abstract class FrameBehaviour : MonoBehaviour
    {
        #region 实体

        public T E_GetEntity<T>(string entityName)
        {
            var entity = EntityFrameComponent.Instance.GetEntity(entityName);
            return entity == null ? default : entity.GetComponent<T>();
        }

        public GameObject E_GetEntity(string entityName)
        {
            return EntityFrameComponent.Instance.GetEntity(entityName);
        }

        public void E_DisplayEntity(bool display, string entityName)
        {
            EntityFrameComponent.Instance.DisplayEntity(display, entityName);
        }

        public bool E_GetEntityState(string entityName)
        {
            return EntityFrameComponent.Instance.GetEntityState(entityName);
        }

        public GameObject E_Instantiate(GameObject prefab)
        {
            var instance = Instantiate(prefab);
            foreach (var entity in instance.GetComponentsInChildren<EntityItem>(true)) entity.AddToEntityList();
            return instance;
        }

        #endregion

        #region 界面

        private static BaseWindow FindView(Type viewType)
        {
            return FrameRoot.windows.FirstOrDefault(window => window && window.GetType() == viewType);
        }

        /// <summary>
        /// Shows the window and runs its Init, each time.
        /// </summary>
        public void V_ShowView(Type viewType)
        {
            var window = FindView(viewType);
            if (window == null)
            {
                Debug.LogError("界面不存在:" + viewType);
                return;
            }
            window.gameObject.SetActive(true);
            window.Init();
        }

        /// <summary>
        /// Hides a shown window and runs its OnViewHide; a hidden one is left as it is.
        /// </summary>
        public void V_HideView(Type viewType)
        {
            HideView(FindView(viewType));
        }

        private static void HideView(BaseWindow window)
        {
            if (window == null || !window.gameObject.activeSelf) return;
            window.gameObject.SetActive(false);
            window.OnViewHide();
        }

        public void V_ShowThisView()
        {
            V_ShowView(GetType());
        }

        public void V_HideThisView()
        {
            V_HideView(GetType());
        }

        public bool V_GetViewState(Type viewType)
        {
            var window = FindView(viewType);
            return window != null && window.gameObject.activeSelf;
        }

        public bool V_GetViewExistence(Type viewType)
        {
            return FindView(viewType) != null;
        }

        public void V_HideAllView()
        {
            foreach (var window in FrameRoot.windows.ToList()) HideView(window);
        }

        #endregion

        #region 任务

        /// <summary>
        /// onStart runs at once, onUpdate every interval seconds of game time; after count runs the
        /// task ends and onEnd runs. Count 0 repeats until U_RemoveTask. The task stops with this
        /// component.
        /// </summary>
        public void U_AddTask(string taskName, float interval, int count, UnityAction onStart, UnityAction onEnd,
            UnityAction onUpdate)
        {
            FrameRoot.tasks.Add(new FrameRoot.FrameTask
            {
                owner = this, name = taskName, interval = interval, count = count, onEnd = onEnd, onUpdate = onUpdate
            });
            onStart?.Invoke();
        }

        public void U_RemoveTask(string taskName)
        {
            FrameRoot.tasks.RemoveAll(task => task.owner == this && task.name == taskName);
        }

        #endregion

        #region 场景

        public void S_SceneLoad(string sceneName, LoadSceneMode mode)
        {
            SceneLoadFrameComponent.Instance.SceneLoad(sceneName, mode);
        }

        /// <summary>
        /// Leaves the scene and quits the application.
        /// </summary>
        public void S_SceneEsc()
        {
            V_HideAllView();
            Application.Quit();
        }

        #endregion

        #region 音频

        public void A_PlayEffectAudio(string clipName)
        {
            AudioFrameComponent.Instance.PlayEffectAudio(Resources.Load<AudioClip>(clipName));
        }

        public void A_StopEffectAudio()
        {
            AudioFrameComponent.Instance.StopEffectAudio();
        }

        #endregion
    }

    /// <summary>
    /// A component of a scene: the framework calls StartComponent when its scene has loaded and
    /// EndComponent when it unloads.
    /// </summary>
    public abstract class SceneComponent : FrameBehaviour
    {
        public abstract void StartComponent();
        public abstract void EndComponent();
    }

    /// <summary>
    /// A window: bound once (InitView, InitListener) when its scene loads and left hidden; Init runs
    /// at each show.
    /// </summary>
    public abstract class BaseWindow : FrameBehaviour
    {
        public abstract void Init();
        protected abstract void InitView();
        protected abstract void InitListener();

        public virtual void OnViewHide()
        {
        }

        public virtual void OnViewDestroy()
        {
        }

        internal void Bind()
        {
            InitView();
            InitListener();
        }

        /// <summary>
        /// Binds the GameObject, or the component of type T, at path under this window.
        /// </summary>
        protected void BindUi<T>(ref T ui, string path) where T : UnityEngine.Object
        {
            var child = transform.Find(path);
            ui = typeof(T) == typeof(GameObject) ? (T)(UnityEngine.Object)child.gameObject : child.GetComponent<T>();
        }

        /// <summary>
        /// Shows or hides each GameObject, or the GameObject of each component.
        /// </summary>
        protected void DisPlayObj(bool display, params UnityEngine.Object[] objs)
        {
            foreach (var obj in objs)
            {
                var gameObject = obj is Component component ? component.gameObject : obj as GameObject;
                if (gameObject != null) gameObject.SetActive(display);
            }
        }
    }

    public class BaseWindowGenerateScripts : MonoBehaviour
    {
    }

    public abstract class BaseWindowTemplate : BaseWindow
    {
    }

    public abstract class ChildBaseWindow : BaseWindow
    {
    }

    public abstract class SingletonBaseWindow<T> : BaseWindow where T : BaseWindow
    {
    }
}
