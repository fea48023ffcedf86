/*
 * Confirmation dialog with Sure and Cancel buttons. Init registers hover, press and release
 * handlers for both, using components that InitView binds from the children named "Sure" and
 * "Cancel". Sure hides the dialog and then calls S_SceneEsc, while Cancel only hides it.
 */
using System;
using Cysharp.Threading.Tasks;
using RenviVel;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;

// 创建时间：2023-07-03 16:23:20
// 备    注：UI脚本不能挂到物体上，需要挂在UIMgr上

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class ExitSure : BaseWindow
{
    private Interactable _sureInteractable;
    private PressableButtonHoloLens2 _surePressableButtonHoloLens2;
    private Interactable _cancelInteractable;
    private PressableButtonHoloLens2 _cancelPressableButtonHoloLens2;

    /// <summary>
    /// Passes the fields that InitView fills, so it relies on them already being bound.
    /// </summary>
    public override void Init()
    {
        MRTKButtonListener.AddListener(_sureInteractable, _surePressableButtonHoloLens2,
            OnSureEnter,
            OnSureExit,
            OnSurePressed,
            OnSureRelease
        );

        MRTKButtonListener.AddListener(_cancelInteractable, _cancelPressableButtonHoloLens2,
            OnCancelEnter,
            OnCancelExit,
            OnCancelPressed,
            OnCancelRelease
        );
    }

    /// <summary>
    /// The empty enter and exit handlers only fill the listener's hover slots; these buttons show
    /// no hover state.
    /// </summary>
    private void OnSureEnter()
    {
    }

    private void OnSureExit()
    {
    }

    private void OnSurePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Acts only if the button still has focus or is being touched, so releasing after moving off
    /// it does nothing. The 245 ms wait runs in scaled time and lets the release sound start before
    /// the view is hidden.
    /// </summary>
    private async void OnSureRelease()
    {
        if (!(_sureInteractable.HasFocus || _surePressableButtonHoloLens2.IsTouching))
            return;
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245), ignoreTimeScale: false);
        V_HideThisView();
        S_SceneEsc();
    }

    private void OnCancelEnter()
    {
    }

    private void OnCancelExit()
    {
    }

    private void OnCancelPressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Same guard and delay as Sure, but it only hides the dialog, leaving whatever view opened it
    /// in place.
    /// </summary>
    private async void OnCancelRelease()
    {
        if (!(_cancelInteractable.HasFocus || _cancelPressableButtonHoloLens2.IsTouching))
            return;
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245), ignoreTimeScale: false);
        V_HideThisView();
    }

    protected override void InitView()
    {
        // The Interactable and the HoloLens2 button are both taken from the same child object.
        BindUi(ref _sureInteractable, "Sure");
        BindUi(ref _surePressableButtonHoloLens2, "Sure");

        BindUi(ref _cancelInteractable, "Cancel");
        BindUi(ref _cancelPressableButtonHoloLens2, "Cancel");
    }

    protected override void InitListener()
    {
    }
}
