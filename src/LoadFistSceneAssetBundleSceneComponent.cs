/*
 * When started, awaits SceneLoadFrameComponent loading the scene named in loadSceneName in Single
 * mode, which unloads the scenes currently open.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using RenviVel;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class LoadFistSceneAssetBundleSceneComponent : SceneComponent
{
    public string loadSceneName;
    public override async void StartComponent()
    {
        await SceneLoadFrameComponent.Instance.SceneLoad(loadSceneName, LoadSceneMode.Single);
    }
    
    public override void EndComponent()
    {
    }
}
