/*
 * Start menu with four buttons: practice mode, assessment mode, already known and exit, each wired
 * in Init to hover, press and release handlers. Hovering swaps a button's Select and UnSelect
 * graphics, pressing plays a sound, and a release counts only while the button still has focus or
 * is being touched. The two mode buttons record the chosen
 * RuntimeDataFrameComponent.OperationModel, hide this view, show the SceneAssetBundleLoad view and
 * load the "Main" scene. Exit opens the ExitSure dialog, and already known only hides the menu.
 */
using System;
using Cysharp.Threading.Tasks;
using RenviVel;
using HotFix;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

// 创建时间：2023-05-29 14:57:10
// 备    注：UI脚本不能挂到物体上，需要挂在UIMgr上

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class Introduce : BaseWindow
{
    /// <summary>
    /// Each button has an UnSelect and a Select graphic plus the button object; the Interactable
    /// and PressableButtonHoloLens2 are bound from that button object itself.
    /// </summary>
    private Image _practiceModeUnSelect;
    private Image _practiceModeSelect;
    private GameObject _practiceMode;
    private Interactable _practiceModeInteractable;
    private PressableButtonHoloLens2 _practiceModePressableButtonHoloLens2;
    private Image _assessmentModeUnSelect;
    private Image _assessmentModeSelect;
    private GameObject _assessmentMode;
    private Interactable _assessmentModeInteractable;
    private PressableButtonHoloLens2 _assessmentModePressableButtonHoloLens2;
    /// <summary>
    /// The UnSelect entries for already known and exit are GameObjects rather than Images;
    /// DisPlayObj receives both kinds.
    /// </summary>
    private GameObject _alreadyKnownUnSelect;
    private Image _alreadyKnownSelect;
    private GameObject _alreadyKnown;
    private Interactable _alreadyKnownInteractable;
    private PressableButtonHoloLens2 _alreadyKnownPressableButtonHoloLens2;
    private GameObject _exitUnSelect;
    private Image _exitSelect;
    private GameObject _exit;
    private Interactable _exitInteractable;
    private PressableButtonHoloLens2 _exitPressableButtonHoloLens2;

    /// <summary>
    /// Each AddListener call takes the two components of one button, then its handlers in the order
    /// enter, exit, pressed, released.
    /// </summary>
    public override void Init()
    {
        MRTKButtonListener.AddListener(_practiceModeInteractable, _practiceModePressableButtonHoloLens2,
            OnPracticeModeEnter,
            OnPracticeModeExit,
            OnPracticeModePressed,
            OnPracticeModeReleased
        );

        MRTKButtonListener.AddListener(_assessmentModeInteractable, _assessmentModePressableButtonHoloLens2,
            OnAssessmentModeEnter,
            OnAssessmentModeExit,
            OnAssessmentModePressed,
            OnAssessmentModeReleased
        );

        MRTKButtonListener.AddListener(_alreadyKnownInteractable, _alreadyKnownPressableButtonHoloLens2,
            OnAlreadyKnownEnter,
            OnAlreadyKnownExit,
            OnAlreadyKnownPressed,
            OnAlreadyKnownReleased
        );

        MRTKButtonListener.AddListener(_exitInteractable, _exitPressableButtonHoloLens2,
            OnExitEnter,
            OnExitExit,
            OnExitPressed,
            OnExitReleased
        );
    }

    /// <summary>
    /// Entering shows Select and hides UnSelect, and OnExitExit reverses this, so only one of the
    /// two is visible at a time provided they start that way.
    /// </summary>
    private void OnExitEnter()
    {
        DisPlayObj(true, _exitSelect);
        DisPlayObj(false, _exitUnSelect);
    }

    private void OnExitExit()
    {
        DisPlayObj(false, _exitSelect);
        DisPlayObj(true, _exitUnSelect);
    }

    private void OnExitPressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Shows ExitSure without hiding this menu, so pressing Cancel there, which only hides the
    /// dialog, leaves the menu usable again.
    /// </summary>
    private async void OnExitReleased()
    {
        if (!(_exitInteractable.HasFocus || _exitPressableButtonHoloLens2.IsTouching))
            return;
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245), ignoreTimeScale: false);
        V_ShowView(typeof(ExitSure));
    }

    #region 练习模式
    
    private void OnPracticeModeEnter()
    {
        DisPlayObj(true, _practiceModeSelect);
        DisPlayObj(false, _practiceModeUnSelect);
    }

    private void OnPracticeModeExit()
    {
        DisPlayObj(false, _practiceModeSelect);
        DisPlayObj(true, _practiceModeUnSelect);
    }

    private void OnPracticeModePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// The guard drops releases made after the pointer or finger has left the button; the 245 ms
    /// delay lets the release sound begin.
    /// </summary>
    private async void OnPracticeModeReleased()
    {
        if (!(_practiceModeInteractable.HasFocus || _practiceModePressableButtonHoloLens2.IsTouching))
            return;
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245), ignoreTimeScale: false);
        // The mode is set before the scene load starts, so the value is already in place when
        // "Main" loads; LoadSceneMode.Single replaces the scenes currently loaded.
        RuntimeDataFrameComponent.Instance.operationModel = RuntimeDataFrameComponent.OperationModel.PracticeMode;
        V_HideThisView();
        V_ShowView(typeof(SceneAssetBundleLoad));
        S_SceneLoad("Main", UnityEngine.SceneManagement.LoadSceneMode.Single);
    }

    #endregion

    #region 考核模式

    private void OnAssessmentModeEnter()
    {
        DisPlayObj(true, _assessmentModeSelect);
        DisPlayObj(false, _assessmentModeUnSelect);
    }

    private void OnAssessmentModeExit()
    {
        DisPlayObj(false, _assessmentModeSelect);
        DisPlayObj(true, _assessmentModeUnSelect);
    }

    private void OnAssessmentModePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Same guard and delay as the practice button; only the recorded mode differs.
    /// </summary>
    private async void OnAssessmentModeReleased()
    {
        if (!(_assessmentModeInteractable.HasFocus || _assessmentModePressableButtonHoloLens2.IsTouching))
            return;
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245), ignoreTimeScale: false);
        // Records the mode, then loads "Main" behind the load view, as practice mode does.
        RuntimeDataFrameComponent.Instance.operationModel = RuntimeDataFrameComponent.OperationModel.AssessmentMode;
        V_HideThisView();
        V_ShowView(typeof(SceneAssetBundleLoad));
        S_SceneLoad("Main", UnityEngine.SceneManagement.LoadSceneMode.Single);
    }

    #endregion

    #region 已经掌握

    private void OnAlreadyKnownEnter()
    {
        DisPlayObj(true, _alreadyKnownSelect);
        DisPlayObj(false, _alreadyKnownUnSelect);
    }

    private void OnAlreadyKnownExit()
    {
        DisPlayObj(false, _alreadyKnownSelect);
        DisPlayObj(true, _alreadyKnownUnSelect);
    }

    /// <summary>
    /// Hides the menu without loading a scene or setting operationModel.
    /// </summary>
    private async void OnAlreadyKnownReleased()
    {
        if (!(_alreadyKnownInteractable.HasFocus || _alreadyKnownPressableButtonHoloLens2.IsTouching))
            return;
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245), ignoreTimeScale: false);
        V_HideThisView();
        
    }

    private void OnAlreadyKnownPressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    #endregion

    /// <summary>
    /// Child names must match the hierarchy. Select and UnSelect graphics are separate children,
    /// while each button's GameObject, Interactable and PressableButtonHoloLens2 all come from one
    /// child carrying the button's own name.
    /// </summary>
    protected override void InitView()
    {
        BindUi(ref _practiceModeUnSelect, "PracticeModeUnSelect");
        BindUi(ref _practiceModeSelect, "PracticeModeSelect");
        BindUi(ref _practiceMode, "PracticeMode");
        BindUi(ref _practiceModeInteractable, "PracticeMode");
        BindUi(ref _practiceModePressableButtonHoloLens2, "PracticeMode");

        BindUi(ref _assessmentModeUnSelect, "AssessmentModeUnSelect");
        BindUi(ref _assessmentModeSelect, "AssessmentModeSelect");
        BindUi(ref _assessmentMode, "AssessmentMode");
        BindUi(ref _assessmentModeInteractable, "AssessmentMode");
        BindUi(ref _assessmentModePressableButtonHoloLens2, "AssessmentMode");

        BindUi(ref _alreadyKnownUnSelect, "AlreadyKnownUnSelect");
        BindUi(ref _alreadyKnownSelect, "AlreadyKnownSelect");
        BindUi(ref _alreadyKnown, "AlreadyKnown");
        BindUi(ref _alreadyKnownInteractable, "AlreadyKnown");
        BindUi(ref _alreadyKnownPressableButtonHoloLens2, "AlreadyKnown");

        BindUi(ref _exitUnSelect, "ExitUnSelect");
        BindUi(ref _exitSelect, "ExitSelect");
        BindUi(ref _exit, "Exit");
        BindUi(ref _exitInteractable, "Exit");
        BindUi(ref _exitPressableButtonHoloLens2, "Exit");
    }

    protected override void InitListener()
    {
    }
}
