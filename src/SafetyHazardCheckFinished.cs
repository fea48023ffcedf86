/*
 * End-of-check dialog that plays a closing narration and offers a return button back to the
 * SelectModel scene. The button handlers are registered only one frame after Init, so presses
 * before then go unhandled.
 */
using System;
using Cysharp.Threading.Tasks;
using RenviVel;
using Microsoft.MixedReality.Toolkit.UI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class SafetyHazardCheckFinished : BaseWindow {
    private TextMeshProUGUI _content;
    //返回操作
    private Image _returnUnSelect;
    private Image _returnSelect;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    
    public override async void Init()
    {
        await UniTask.NextFrame();
        MRTKButtonListener.AddListener(_returnInteractable,_returnPressableButtonHoloLens2 , OnReturnEnter,OnReturnExit,OnReturnPressed,OnReturnReleased);
        A_PlayEffectAudio("精脱硫语音播放4");
    }
    #region 操作-返回操作
    private void OnReturnEnter()
    {
        DisPlayObj(true,_returnSelect);
        DisPlayObj(false,_returnUnSelect);
    }

    private void OnReturnExit()
    {
        DisPlayObj(false,_returnSelect);
        DisPlayObj(true,_returnUnSelect);
    }

    private void OnReturnPressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Acts only while the button still has focus or touch. The narration is stopped and this
    /// dialog hidden first. Then the Env entity is switched off, the loading view is shown, and
    /// SelectModel loads in Single mode, which unloads the current scene.
    /// </summary>
    private async void OnReturnReleased()
    {
        if (!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        A_StopEffectAudio();
        V_HideThisView();
        E_DisplayEntity(false,"Env");
        V_ShowView(typeof(SceneAssetBundleLoad));
        S_SceneLoad("SelectModel",LoadSceneMode.Single);
    }
    #endregion
    /// <summary>
    /// Every control lives under the DialogSmall child. The Return object provides both the
    /// Interactable and the HoloLens 2 button.
    /// </summary>
    protected override void InitView()
    {
        // 绑定Ui
        BindUi(ref _content,"DialogSmall/Content");
        BindUi(ref _returnUnSelect,"DialogSmall/ReturnUnSelect");
        BindUi(ref _returnSelect,"DialogSmall/ReturnSelect");
        BindUi(ref _returnInteractable,"DialogSmall/Return");
        BindUi(ref _returnPressableButtonHoloLens2,"DialogSmall/Return");
    }

    protected override void InitListener()
    {
        
    }
}
