/*
 * Intro window with one acknowledge button. It plays narration when opened and, once acknowledged,
 * hands over to QRCodeTips. Hover swaps the button's image pair and pressing plays a sound.
 * Release acts only while the button still has focus or touch.
 */
using System;
using Cysharp.Threading.Tasks;
using RenviVel;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class PracticeModeIntroduce : BaseWindow {
    //熟悉完毕
    private GameObject _alreadyKnownUnSelect;
    private Image _alreadyKnownSelect;
    private GameObject _alreadyKnown;
    private Interactable _alreadyKnownInteractable;
    private PressableButtonHoloLens2 _alreadyKnownPressableButtonHoloLens2;
    public override void Init()
    {
        MRTKButtonListener.AddListener(_alreadyKnownInteractable,_alreadyKnownPressableButtonHoloLens2 , OnAlreadyKnownEnter,
            OnAlreadyKnownExit,OnAlreadyKnownPressed,OnAlreadyKnownReleased);
        A_PlayEffectAudio("请对精脱硫单元区进行认知漫游。");
    }

    /// <summary>
    /// Both the Interactable and the HoloLens 2 button are read from the AlreadyKnown object. Init
    /// registers its listeners on them, so they must be bound first.
    /// </summary>
    protected override void InitView()
    {
        // 绑定Ui
        BindUi(ref _alreadyKnownUnSelect,"AlreadyKnownUnSelect");
        BindUi(ref _alreadyKnownSelect,"AlreadyKnownSelect");
        BindUi(ref _alreadyKnown,"AlreadyKnown");
        BindUi(ref _alreadyKnownInteractable,"AlreadyKnown");
        BindUi(ref _alreadyKnownPressableButtonHoloLens2,"AlreadyKnown");
    }

    protected override void InitListener()
    {
        
    }
    #region 交互-熟悉完毕
    private void OnAlreadyKnownEnter()
    {
        DisPlayObj(true,_alreadyKnownSelect);
        DisPlayObj(false,_alreadyKnownUnSelect);
    }

    private void OnAlreadyKnownExit()
    {
        DisPlayObj(false,_alreadyKnownSelect);
        DisPlayObj(true,_alreadyKnownUnSelect);
    }
    /// <summary>
    /// After the unpress sound and a 245 ms wait, this view is hidden and its narration stopped
    /// before QRCodeTips opens, so the intro audio does not play on under the next window.
    /// </summary>
    private async void  OnAlreadyKnownReleased()
    {
        if (!_alreadyKnownInteractable.HasFocus && !_alreadyKnownPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        V_HideThisView();
        A_StopEffectAudio();
        V_ShowView(typeof(QRCodeTips));
    }

    private void OnAlreadyKnownPressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }
    #endregion
}
