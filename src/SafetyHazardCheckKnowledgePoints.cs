/*
 * Shows one of nine knowledge-point panels inside a window and closes it again through that
 * panel's own close button. InitView looks up, by hierarchy path, each panel, its two highlight
 * images, its close button object and that button's Interactable and PressableButtonHoloLens2
 * components, then registers every panel in KnowledgePoints under its root path. Init uses those
 * bound fields, so InitView must have run before it. ShowPoints opens the view, shows only the
 * panel whose key matches the given name and records that name. Releasing a close button hides the
 * view, hides the entity under the recorded name, unpauses the hazard-check scene component and
 * then asks it whether the check is finished.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using RenviVel;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity adds a BaseWindowGenerateScripts component to the same GameObject when this window is
/// added, and it blocks removing that component while this window remains.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class SafetyHazardCheckKnowledgePoints : BaseWindow
{
 
    /// <summary>
    /// Each of the nine panels has the same six fields: the panel root, an unselected image, a
    /// selected image, the close button object, and that button's Interactable and
    /// PressableButtonHoloLens2. All six are assigned in InitView from paths under the panel root.
    /// </summary>
    private GameObject _anqd_anqp; //300模型传感器(11) ❌
 
    /// <summary>
    /// The Enter handler shows the Select image and hides this one, and the Exit handler reverses
    /// that. Exactly one of the pair is visible once the pointer has entered or left at least once.
    /// </summary>
    private Image _anqd_anqpCloseUnSelect; //灰色
    private Image _anqd_anqpCloseSelect; //红色
    private GameObject _anqd_anqpClose; //关闭按钮
    /// <summary>
    /// The release handler reads HasFocus from this component to decide whether a release still
    /// counts as a click.
    /// </summary>
    private Interactable _anqd_anqpCloseInteractable;
    /// <summary>
    /// The release handler reads IsTouching from this component. A release is ignored only when
    /// this is false and the Interactable also has no focus.
    /// </summary>
    private PressableButtonHoloLens2 _anqd_anqpClosePressableButtonHoloLens2;
  
    private GameObject _anqd_aqm; //安全帽(25) ❌
    private Image _anqd_aqmCloseUnSelect; //灰色
    private Image _anqd_aqmCloseSelect; //红色
    private GameObject _anqd_aqmClose; //关闭按钮
    private Interactable _anqd_aqmCloseInteractable;
    private PressableButtonHoloLens2 _anqd_aqmClosePressableButtonHoloLens2;
  
    private GameObject _anqd_bzx; //佩戴安全绳(26) ❌
    private Image _anqd_bzxCloseUnSelect; //灰色
    private Image _anqd_bzxCloseSelect; //红色
    private GameObject _anqd_bzxClose; //关闭按钮
    private Interactable _anqd_bzxCloseInteractable;
    private PressableButtonHoloLens2 _anqd_bzxClosePressableButtonHoloLens2;
  
    private GameObject _anqd_dl; //电梯(19) ❌
    private Image _anqd_dlCloseUnSelect; //灰色
    private Image _anqd_dlCloseSelect; //红色
    private GameObject _anqd_dlClose; //关闭按钮
    private Interactable _anqd_dlCloseInteractable;
    private PressableButtonHoloLens2 _anqd_dlClosePressableButtonHoloLens2;
 
    private GameObject _anqd_mhq; //灭火器(21) ❌
    private Image _anqd_mhqCloseUnSelect; //灰色
    private Image _anqd_mhqCloseSelect; //红色
    private GameObject _anqd_mhqClose; //关闭按钮
    private Interactable _anqd_mhqCloseInteractable;
    private PressableButtonHoloLens2 _anqd_mhqClosePressableButtonHoloLens2;
  
    private GameObject _anqd_sd; //送达(23)❌
    private Image _anqd_sdCloseUnSelect; //灰色
    private Image _anqd_sdCloseSelect; //红色
    private GameObject _anqd_sdClose; //关闭按钮
    private Interactable _anqd_sdCloseInteractable;
    private PressableButtonHoloLens2 _anqd_sdClosePressableButtonHoloLens2;
 
    private GameObject _anqd_shui; //水(5) ❌
    private Image _anqd_shuiCloseUnSelect; //灰色
    private Image _anqd_shuiCloseSelect; //红色
    private GameObject _anqd_shuiClose; //关闭按钮
    private Interactable _anqd_shuiCloseInteractable;
    private PressableButtonHoloLens2 _anqd_shuiClosePressableButtonHoloLens2;
 
    private GameObject _anqd_xy; //洗眼器(14)❌
    private Image _anqd_xyCloseUnSelect; //灰色
    private Image _anqd_xyCloseSelect; //红色
    private GameObject _anqd_xyClose; //关闭按钮
    private Interactable _anqd_xyCloseInteractable;
    private PressableButtonHoloLens2 _anqd_xyClosePressableButtonHoloLens2;
 
    private GameObject _fyt; //防洋镐(27) ❌
    private Image _fytCloseUnSelect; //灰色
    private Image _fytCloseSelect; //红色
    private GameObject _fytClose; //关闭按钮
    private Interactable _fytCloseInteractable;
    private PressableButtonHoloLens2 _fytClosePressableButtonHoloLens2;
 
    /// <summary>
    /// Wires the hover, press and release callbacks of all nine close buttons, then leaves every
    /// panel hidden.
    /// </summary>
    public override void Init()
    {
        // All panel roots are switched on before the listeners are attached. The last call in Init
        // switches them off again, so the net visible state after Init is all nine hidden.
        DisPlayObj( true, _anqd_anqp, _anqd_aqm, _anqd_bzx, _anqd_dl, _anqd_mhq, _anqd_sd, _anqd_shui, _anqd_xy,
            _fyt);
        // The arguments are the Interactable and the pressable button, then the callbacks in the
        // order enter, exit, pressed, released. Swapping two of them would wire, for example, the
        // highlight onto the wrong event.
        MRTKButtonListener.AddListener(_anqd_anqpCloseInteractable,
            _anqd_anqpClosePressableButtonHoloLens2,
            OnAnqd_anqpCloseEnter, 
            OnAnqd_anqpCloseExit,
            OnAnqd_anqpClosePressed, 
            OnAnqd_anqpCloseReleased
        );
        MRTKButtonListener.AddListener(_anqd_aqmCloseInteractable,
            _anqd_aqmClosePressableButtonHoloLens2,
            OnAnqd_aqmCloseEnter, 
            OnAnqd_aqmCloseExit,
            OnAnqd_aqmClosePressed, 
            OnAnqd_aqmCloseReleased
        );
        MRTKButtonListener.AddListener(_anqd_bzxCloseInteractable,
            _anqd_bzxClosePressableButtonHoloLens2,
            OnAnqd_bzxCloseEnter, 
            OnAnqd_bzxCloseExit,
            OnAnqd_bzxClosePressed, 
            OnAnqd_bzxCloseReleased
        );
        MRTKButtonListener.AddListener(_anqd_dlCloseInteractable,
            _anqd_dlClosePressableButtonHoloLens2,
            OnAnqd_dlCloseEnter, 
            OnAnqd_dlCloseExit,
            OnAnqd_dlClosePressed, 
            OnAnqd_dlCloseReleased
        );
        MRTKButtonListener.AddListener(_anqd_mhqCloseInteractable,
            _anqd_mhqClosePressableButtonHoloLens2,
            OnAnqd_mhqCloseEnter, 
            OnAnqd_mhqCloseExit,
            OnAnqd_mhqClosePressed, 
            OnAnqd_mhqCloseReleased
        );
        MRTKButtonListener.AddListener(_anqd_sdCloseInteractable,
            _anqd_sdClosePressableButtonHoloLens2,
            OnAnqd_sdCloseEnter, 
            OnAnqd_sdCloseExit,
            OnAnqd_sdClosePressed, 
            OnAnqd_sdCloseReleased
        );
        MRTKButtonListener.AddListener(_anqd_shuiCloseInteractable,
            _anqd_shuiClosePressableButtonHoloLens2,
            OnAnqd_shuiCloseEnter, 
            OnAnqd_shuiCloseExit,
            OnAnqd_shuiClosePressed, 
            OnAnqd_shuiCloseReleased
        );
        MRTKButtonListener.AddListener(_anqd_xyCloseInteractable,
            _anqd_xyClosePressableButtonHoloLens2,
            OnAnqd_xyCloseEnter, 
            OnAnqd_xyCloseExit,
            OnAnqd_xyClosePressed, 
            OnAnqd_xyCloseReleased
        );
        MRTKButtonListener.AddListener(_fytCloseInteractable,
            _fytClosePressableButtonHoloLens2,
            OnFytCloseEnter, 
            OnFytCloseExit,
            OnFytClosePressed, 
            OnFytCloseReleased
        );
        // This leaves every panel hidden until ShowPoints picks one. ShowPoints also sets each
        // panel's visibility explicitly.
        DisPlayObj( false, _anqd_anqp, _anqd_aqm, _anqd_bzx, _anqd_dl, _anqd_mhq, _anqd_sd, _anqd_shui, _anqd_xy,
            _fyt);
    }
 
    /// <summary>
    /// Runs when the close button gains focus or hover and switches its highlight to the selected
    /// image.
    /// </summary>
    private void OnAnqd_anqpCloseEnter()
    {
        DisPlayObj(true, _anqd_anqpCloseSelect);
        DisPlayObj(false, _anqd_anqpCloseUnSelect);
    }

    /// <summary>
    /// Runs when focus leaves the close button and restores the unselected image.
    /// </summary>
    private void OnAnqd_anqpCloseExit()
    {
        DisPlayObj(false, _anqd_anqpCloseSelect);
        DisPlayObj(true, _anqd_anqpCloseUnSelect);
    }

    /// <summary>
    /// Only plays the press sound. The window stays open until the release handler runs.
    /// </summary>
    private void OnAnqd_anqpClosePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Closes the current knowledge point. This handler runs asynchronously, so the steps after the
    /// delay happen frames later than the release itself.
    /// </summary>
    private async void OnAnqd_anqpCloseReleased()
    {
        // If neither focus nor touch is held at release, for example because the pointer slid off
        // the button before letting go, the release does nothing and no sound plays. If either one
        // holds, the close goes ahead.
        if (!_anqd_anqpCloseInteractable.HasFocus && !_anqd_anqpClosePressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        // The view stays on screen for 245 milliseconds after the unpress sound starts, and only
        // then do the hide, entity and scene calls run.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        V_HideThisView();
        // Uses the name stored by the last ShowPoints call. If ShowPoints has not run, this passes
        // null.
        E_DisplayEntity(false,currentEntityName);
        // Unpausing happens before CheckIsOver, so the completion check runs with the scene no
        // longer paused.
        G_SafetyHazardCheckSceneComponent.SetPause(false);
        G_SafetyHazardCheckSceneComponent.CheckIsOver();
    }

    /// <summary>
    /// Same highlight swap as the first panel's button, applied to the aqm close button's images.
    /// </summary>
    private void OnAnqd_aqmCloseEnter()
    {
        DisPlayObj(true, _anqd_aqmCloseSelect);
        DisPlayObj(false, _anqd_aqmCloseUnSelect);
    }

    private void OnAnqd_aqmCloseExit()
    {
        DisPlayObj(false, _anqd_aqmCloseSelect);
        DisPlayObj(true, _anqd_aqmCloseUnSelect);
    }

    private void OnAnqd_aqmClosePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Same close sequence as the other buttons, gated on the aqm button's own focus and touch
    /// state. It hides the entity by currentEntityName, not by this panel's key.
    /// </summary>
    private async void OnAnqd_aqmCloseReleased()
    {
        if (!_anqd_aqmCloseInteractable.HasFocus && !_anqd_aqmClosePressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        V_HideThisView();
        E_DisplayEntity(false,currentEntityName);
        G_SafetyHazardCheckSceneComponent.SetPause(false);
        G_SafetyHazardCheckSceneComponent.CheckIsOver();
    }

    /// <summary>
    /// Selected-image highlight for the bzx close button.
    /// </summary>
    private void OnAnqd_bzxCloseEnter()
    {
        DisPlayObj(true, _anqd_bzxCloseSelect);
        DisPlayObj(false, _anqd_bzxCloseUnSelect);
    }

    private void OnAnqd_bzxCloseExit()
    {
        DisPlayObj(false, _anqd_bzxCloseSelect);
        DisPlayObj(true, _anqd_bzxCloseUnSelect);
    }

    private void OnAnqd_bzxClosePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Same gated close sequence for the bzx button. The 245 millisecond delay and the call order
    /// match every other release handler.
    /// </summary>
    private async void OnAnqd_bzxCloseReleased()
    {
        if (!_anqd_bzxCloseInteractable.HasFocus && !_anqd_bzxClosePressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        V_HideThisView();
        E_DisplayEntity(false,currentEntityName);
        G_SafetyHazardCheckSceneComponent.SetPause(false);
        G_SafetyHazardCheckSceneComponent.CheckIsOver();
    }

    /// <summary>
    /// Selected-image highlight for the dl close button.
    /// </summary>
    private void OnAnqd_dlCloseEnter()
    {
        DisPlayObj(true, _anqd_dlCloseSelect);
        DisPlayObj(false, _anqd_dlCloseUnSelect);
    }

    private void OnAnqd_dlCloseExit()
    {
        DisPlayObj(false, _anqd_dlCloseSelect);
        DisPlayObj(true, _anqd_dlCloseUnSelect);
    }

    private void OnAnqd_dlClosePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Same gated close sequence for the dl button.
    /// </summary>
    private async void OnAnqd_dlCloseReleased()
    {
        if (!_anqd_dlCloseInteractable.HasFocus && !_anqd_dlClosePressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        V_HideThisView();
        E_DisplayEntity(false,currentEntityName);
        G_SafetyHazardCheckSceneComponent.SetPause(false);
        G_SafetyHazardCheckSceneComponent.CheckIsOver();
    }

    /// <summary>
    /// Selected-image highlight for the mhq close button.
    /// </summary>
    private void OnAnqd_mhqCloseEnter()
    {
        DisPlayObj(true, _anqd_mhqCloseSelect);
        DisPlayObj(false, _anqd_mhqCloseUnSelect);
    }

    private void OnAnqd_mhqCloseExit()
    {
        DisPlayObj(false, _anqd_mhqCloseSelect);
        DisPlayObj(true, _anqd_mhqCloseUnSelect);
    }

    private void OnAnqd_mhqClosePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Same gated close sequence for the mhq button.
    /// </summary>
    private async void OnAnqd_mhqCloseReleased()
    {
        if (!_anqd_mhqCloseInteractable.HasFocus && !_anqd_mhqClosePressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        V_HideThisView();
        E_DisplayEntity(false,currentEntityName);
        G_SafetyHazardCheckSceneComponent.SetPause(false);
        G_SafetyHazardCheckSceneComponent.CheckIsOver();
    }
 
    /// <summary>
    /// Selected-image highlight for the sd close button.
    /// </summary>
    private void OnAnqd_sdCloseEnter()
    {
        DisPlayObj(true, _anqd_sdCloseSelect);
        DisPlayObj(false, _anqd_sdCloseUnSelect);
    }

    private void OnAnqd_sdCloseExit()
    {
        DisPlayObj(false, _anqd_sdCloseSelect);
        DisPlayObj(true, _anqd_sdCloseUnSelect);
    }

    private void OnAnqd_sdClosePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Same gated close sequence for the sd button.
    /// </summary>
    private async void OnAnqd_sdCloseReleased()
    {
        if (!_anqd_sdCloseInteractable.HasFocus && !_anqd_sdClosePressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        V_HideThisView();
        E_DisplayEntity(false,currentEntityName);
        G_SafetyHazardCheckSceneComponent.SetPause(false);
        G_SafetyHazardCheckSceneComponent.CheckIsOver();
    }
 
    /// <summary>
    /// Selected-image highlight for the shui close button.
    /// </summary>
    private void OnAnqd_shuiCloseEnter()
    {
        DisPlayObj(true, _anqd_shuiCloseSelect);
        DisPlayObj(false, _anqd_shuiCloseUnSelect);
    }

    private void OnAnqd_shuiCloseExit()
    {
        DisPlayObj(false, _anqd_shuiCloseSelect);
        DisPlayObj(true, _anqd_shuiCloseUnSelect);
    }

    private void OnAnqd_shuiClosePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Same gated close sequence for the shui button.
    /// </summary>
    private async void OnAnqd_shuiCloseReleased()
    {
        if (!_anqd_shuiCloseInteractable.HasFocus && !_anqd_shuiClosePressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        V_HideThisView();
        E_DisplayEntity(false,currentEntityName);
        G_SafetyHazardCheckSceneComponent.SetPause(false);
        G_SafetyHazardCheckSceneComponent.CheckIsOver();
    }
 
    /// <summary>
    /// Selected-image highlight for the xy close button.
    /// </summary>
    private void OnAnqd_xyCloseEnter()
    {
        DisPlayObj(true, _anqd_xyCloseSelect);
        DisPlayObj(false, _anqd_xyCloseUnSelect);
    }

    private void OnAnqd_xyCloseExit()
    {
        DisPlayObj(false, _anqd_xyCloseSelect);
        DisPlayObj(true, _anqd_xyCloseUnSelect);
    }

    private void OnAnqd_xyClosePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Same gated close sequence for the xy button.
    /// </summary>
    private async void OnAnqd_xyCloseReleased()
    {
        if (!_anqd_xyCloseInteractable.HasFocus && !_anqd_xyClosePressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        V_HideThisView();
        E_DisplayEntity(false,currentEntityName);
        G_SafetyHazardCheckSceneComponent.SetPause(false);
        G_SafetyHazardCheckSceneComponent.CheckIsOver();
    }

    /// <summary>
    /// Selected-image highlight for the fyt close button. Its fields follow the same pattern
    /// without the anqd_ prefix.
    /// </summary>
    private void OnFytCloseEnter()
    {
        DisPlayObj(true, _fytCloseSelect);
        DisPlayObj(false, _fytCloseUnSelect);
    }

    private void OnFytCloseExit()
    {
        DisPlayObj(false, _fytCloseSelect);
        DisPlayObj(true, _fytCloseUnSelect);
    }

    private void OnFytClosePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Same gated close sequence for the fyt button.
    /// </summary>
    private async void OnFytCloseReleased()
    {
        if (!_fytCloseInteractable.HasFocus && !_fytClosePressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        V_HideThisView();
        E_DisplayEntity(false,currentEntityName);
        G_SafetyHazardCheckSceneComponent.SetPause(false);
        G_SafetyHazardCheckSceneComponent.CheckIsOver();
    }

    /// <summary>
    /// Binds every field by a path relative to this window. Child paths take the form
    /// root/rootCloseUnSelect, root/rootCloseSelect and root/rootClose.
    /// </summary>
    protected override void InitView()
    {
        BindUi(ref _anqd_anqp,"anqd_anqp");
        BindUi(ref _anqd_anqpCloseUnSelect,"anqd_anqp/anqd_anqpCloseUnSelect");
        BindUi(ref _anqd_anqpCloseSelect,"anqd_anqp/anqd_anqpCloseSelect");
        BindUi(ref _anqd_anqpClose,"anqd_anqp/anqd_anqpClose");
        // The close GameObject, its Interactable and its pressable button all come from the same
        // path, so both components must sit on that one object.
        BindUi(ref _anqd_anqpCloseInteractable,"anqd_anqp/anqd_anqpClose");
        BindUi(ref _anqd_anqpClosePressableButtonHoloLens2,"anqd_anqp/anqd_anqpClose");
        
        BindUi(ref _anqd_aqm,"anqd_aqm");
        BindUi(ref _anqd_aqmCloseUnSelect,"anqd_aqm/anqd_aqmCloseUnSelect");
        BindUi(ref _anqd_aqmCloseSelect,"anqd_aqm/anqd_aqmCloseSelect");
        BindUi(ref _anqd_aqmClose,"anqd_aqm/anqd_aqmClose");
        BindUi(ref _anqd_aqmCloseInteractable,"anqd_aqm/anqd_aqmClose");
        BindUi(ref _anqd_aqmClosePressableButtonHoloLens2,"anqd_aqm/anqd_aqmClose");
        
        BindUi(ref _anqd_bzx,"anqd_bzx");
        BindUi(ref _anqd_bzxCloseUnSelect,"anqd_bzx/anqd_bzxCloseUnSelect");
        BindUi(ref _anqd_bzxCloseSelect,"anqd_bzx/anqd_bzxCloseSelect");
        BindUi(ref _anqd_bzxClose,"anqd_bzx/anqd_bzxClose");
        BindUi(ref _anqd_bzxCloseInteractable,"anqd_bzx/anqd_bzxClose");
        BindUi(ref _anqd_bzxClosePressableButtonHoloLens2,"anqd_bzx/anqd_bzxClose");
        
        BindUi(ref _anqd_dl,"anqd_dl");
        BindUi(ref _anqd_dlCloseUnSelect,"anqd_dl/anqd_dlCloseUnSelect");
        BindUi(ref _anqd_dlCloseSelect,"anqd_dl/anqd_dlCloseSelect");
        BindUi(ref _anqd_dlClose,"anqd_dl/anqd_dlClose");
        BindUi(ref _anqd_dlCloseInteractable,"anqd_dl/anqd_dlClose");
        BindUi(ref _anqd_dlClosePressableButtonHoloLens2,"anqd_dl/anqd_dlClose");
        
        BindUi(ref _anqd_mhq,"anqd_mhq");
        BindUi(ref _anqd_mhqCloseUnSelect,"anqd_mhq/anqd_mhqCloseUnSelect");
        BindUi(ref _anqd_mhqCloseSelect,"anqd_mhq/anqd_mhqCloseSelect");
        BindUi(ref _anqd_mhqClose,"anqd_mhq/anqd_mhqClose");
        BindUi(ref _anqd_mhqCloseInteractable,"anqd_mhq/anqd_mhqClose");
        BindUi(ref _anqd_mhqClosePressableButtonHoloLens2,"anqd_mhq/anqd_mhqClose");
        
        BindUi(ref _anqd_sd,"anqd_sd");
        BindUi(ref _anqd_sdCloseUnSelect,"anqd_sd/anqd_sdCloseUnSelect");
        BindUi(ref _anqd_sdCloseSelect,"anqd_sd/anqd_sdCloseSelect");
        BindUi(ref _anqd_sdClose,"anqd_sd/anqd_sdClose");
        BindUi(ref _anqd_sdCloseInteractable,"anqd_sd/anqd_sdClose");
        BindUi(ref _anqd_sdClosePressableButtonHoloLens2,"anqd_sd/anqd_sdClose");
        
        BindUi(ref _anqd_shui,"anqd_shui");
        BindUi(ref _anqd_shuiCloseUnSelect,"anqd_shui/anqd_shuiCloseUnSelect");
        BindUi(ref _anqd_shuiCloseSelect,"anqd_shui/anqd_shuiCloseSelect");
        BindUi(ref _anqd_shuiClose,"anqd_shui/anqd_shuiClose");
        BindUi(ref _anqd_shuiCloseInteractable,"anqd_shui/anqd_shuiClose");
        BindUi(ref _anqd_shuiClosePressableButtonHoloLens2,"anqd_shui/anqd_shuiClose");
        
        BindUi(ref _anqd_xy,"anqd_xy");
        BindUi(ref _anqd_xyCloseUnSelect,"anqd_xy/anqd_xyCloseUnSelect");
        BindUi(ref _anqd_xyCloseSelect,"anqd_xy/anqd_xyCloseSelect");
        BindUi(ref _anqd_xyClose,"anqd_xy/anqd_xyClose");
        BindUi(ref _anqd_xyCloseInteractable,"anqd_xy/anqd_xyClose");
        BindUi(ref _anqd_xyClosePressableButtonHoloLens2,"anqd_xy/anqd_xyClose");
        
        // The fyt panel is bound at the top level like the others; only its name lacks the anqd_
        // prefix.
        BindUi(ref _fyt,"fyt");
        BindUi(ref _fytCloseUnSelect,"fyt/fytCloseUnSelect");
        BindUi(ref _fytCloseSelect,"fyt/fytCloseSelect");
        BindUi(ref _fytClose,"fyt/fytClose");
        BindUi(ref _fytCloseInteractable,"fyt/fytClose");
        BindUi(ref _fytClosePressableButtonHoloLens2,"fyt/fytClose");

        // Each key matches the panel's root path exactly. Writing by index overwrites rather than
        // throws, so running InitView again only replaces the nine entries.
        KnowledgePoints["anqd_anqp"] = _anqd_anqp;
        KnowledgePoints["anqd_aqm"] = _anqd_aqm;
        KnowledgePoints["anqd_bzx"] = _anqd_bzx;
        KnowledgePoints["anqd_dl"] = _anqd_dl;
        KnowledgePoints["anqd_mhq"] = _anqd_mhq;
        KnowledgePoints["anqd_sd"] = _anqd_sd;
        KnowledgePoints["anqd_shui"] = _anqd_shui;
        KnowledgePoints["anqd_xy"] = _anqd_xy;
        KnowledgePoints["fyt"] = _fyt;
    }

    /// <summary>
    /// Intentionally empty here, because the button listeners are attached in Init instead.
    /// </summary>
    protected override void InitListener()
    {
    }
    
    /// <summary>
    /// Keyed by entity name, and the key must equal the name passed to ShowPoints exactly. InitView
    /// fills it with the nine bound panels.
    /// </summary>
    public Dictionary<string, GameObject> KnowledgePoints = new Dictionary<string, GameObject>();
    /// <summary>
    /// Set by ShowPoints and read by every close release handler to hide the matching entity. It is
    /// not cleared on close.
    /// </summary>
    private string currentEntityName;
    
    [AddListenerEvent]
    private void ShowPoints(string entityName)
    {
        // The view is shown before the loop runs, so it opens even when no panel matches.
        V_ShowThisView();
        // For example, ShowPoints("anqd_dl") shows _anqd_dl and hides the other eight. An unknown
        // name, or one that differs only in case, leaves all nine hidden.
        foreach (var p in KnowledgePoints)
        {
            // This is an ordinal, case-sensitive string comparison. Since dictionary keys are
            // unique, at most one panel can match.
            if (p.Key == entityName)
            {
                DisPlayObj(true, p.Value);
            }
            else
            {
                DisPlayObj(false, p.Value);
            }
        }
        // The name is stored even when it matched no panel. A later close still passes it to
        // E_DisplayEntity.
        currentEntityName = entityName;
    }
}
