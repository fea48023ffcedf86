/*
 * Loading window that shows asset bundle progress on a slider and as a whole-number percentage
 * through its progress callback.
 */
using RenviVel;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class SceneAssetBundleLoad : BaseWindow, IHotFixAssetBundleLoadProgress
{
    private Text _progressContent;
    private Slider _sceneLoadSliderProgress;

    public override void Init()
    {
    }

    protected override void InitView()
    {
        BindUi(ref _progressContent, "SceneLoad/ProgressContent");
        BindUi(ref _sceneLoadSliderProgress, "SceneLoad/SceneLoadSliderProgress");
    }

    protected override void InitListener()
    {
    }

    public void AssetBundleLoadProgress(float progress)
    {
        // The percentage is truncated, so 0.457 shows 45% while the slider gets the exact 0.457.
        _progressContent.text = ((int)(progress * 100)) + "%";
        _sceneLoadSliderProgress.value = progress;
    }
}
