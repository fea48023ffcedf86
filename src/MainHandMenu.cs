/*
 * Drives a hand-attached menu with three MRTK buttons: return, device fine-tuning and hazard
 * investigation. Each button swaps a pair of images on focus enter and exit, plays a sound on
 * press, and on release acts only if it still has focus or is being touched, then waits 245 ms.
 * Init registers the handlers, hides the fine-tuning and hazard buttons, and after half a second
 * moves the menu under the HandMenuCanvas entity. The first QR scan sets isScanning and reveals
 * fine-tuning. ShowHazardInvestigation, called from RoamingTips, reveals the hazard button.
 */
using System;
using Cysharp.Threading.Tasks;
using RenviVel;
using Microsoft.MixedReality.Toolkit.Input;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class MainHandMenu : BaseWindow , IQRCode{
    //返回操作
    private Image _returnUnSelect;
    private Image _returnSelect;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    //装置微调
    private Image _deviceFineTuningUnSelect;
    private Image _deviceFineTuningSelect;
    private GameObject _deviceFineTuning;
    private Interactable _deviceFineTuningInteractable;
    private PressableButtonHoloLens2 _deviceFineTuningPressableButtonHoloLens2;
    //隐患排查
    private Image _hazardInvestigationUnSelect;
    private Image _hazardInvestigationSelect;
    private GameObject _hazardInvestigation;
    private Interactable _hazardInvestigationInteractable;
    private PressableButtonHoloLens2 _hazardInvestigationPressableButtonHoloLens2;
    /// <summary>
    /// Only FirstScan sets this, and nothing here clears it. Once it is true, OnReturnRelease will
    /// not leave the scene while the runtime operation model is AssessmentMode.
    /// </summary>
    private bool isScanning;

    /// <summary>
    /// Uses the fields bound in InitView. Only the reparenting waits the 0.5 s; the listeners are
    /// registered and the two buttons hidden before the await.
    /// </summary>
    public override async void Init()
    {
        MRTKButtonListener.AddListener(_returnInteractable,_returnPressableButtonHoloLens2 , OnReturnEnter,OnReturnExit,OnReturnPressed,OnReturnRelease);
        MRTKButtonListener.AddListener(_deviceFineTuningInteractable,_deviceFineTuningPressableButtonHoloLens2 , OnDeviceFineTuningEnter,OnDeviceFineTuningExit,OnDeviceFineTuningPressed,OnDeviceFineTuningRelease);
        MRTKButtonListener.AddListener(_hazardInvestigationInteractable,_hazardInvestigationPressableButtonHoloLens2 , OnHazardInvestigationEnter,OnHazardInvestigationExit,OnHazardInvestigationPressed,OnHazardInvestigationRelease);
        // Starts with the fine-tuning and hazard buttons hidden. Here, only FirstScan and
        // ShowHazardInvestigation switch them back on.
        DisPlayObj(false,_deviceFineTuningUnSelect.gameObject,_deviceFineTuning);
        DisPlayObj(false,_hazardInvestigationUnSelect.gameObject,_hazardInvestigation.gameObject);
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        MoveToHandMenuCanvas();
    }

    #region 操作-隐患排查

    private void OnHazardInvestigationEnter()
    {
        DisPlayObj(true,_hazardInvestigationSelect);
        DisPlayObj(false,_hazardInvestigationUnSelect);
    }

    private void OnHazardInvestigationExit()
    {
        DisPlayObj(false,_hazardInvestigationSelect);
        DisPlayObj(true,_hazardInvestigationUnSelect);
    }

    private void OnHazardInvestigationPressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }
    /// <summary>
    /// A release counts only while the button has focus or a finger is still on it, so sliding off
    /// and releasing does nothing. After the unpress sound and a 245 ms wait, all three
    /// hazard-button objects are switched off. The button stays hidden until
    /// ShowHazardInvestigation runs again, and SafetyHazardCheckTips is shown.
    /// </summary>
    private async void OnHazardInvestigationRelease()
    {
        if (!_hazardInvestigationInteractable.HasFocus && !_hazardInvestigationPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        DisPlayObj(false,_hazardInvestigationUnSelect.gameObject,_hazardInvestigationSelect.gameObject,_hazardInvestigation.gameObject);
        V_ShowView(typeof(SafetyHazardCheckTips));
    }
    #endregion
    
    #region 移动位置 Planar
    /// <summary>
    /// Marked as an event listener, so it can be triggered as an event as well as from Init. Zero
    /// local position, identity rotation and unit scale make the menu take the canvas's exact pose
    /// and size.
    /// </summary>
    [AddListenerEvent]
    private void MoveToHandMenuCanvas()
    {
        transform.SetParent(E_GetEntity("HandMenuCanvas").transform);
        transform.localPosition = new Vector3(0f,0f,0f);
        transform.localRotation = Quaternion.identity;
        transform.localScale = new Vector3(1f,1f,1f);
    }
    #endregion
    
    #region 操作-装置微调
    private void OnDeviceFineTuningEnter()
    {
        DisPlayObj(true,_deviceFineTuningSelect);
        DisPlayObj(false,_deviceFineTuningUnSelect);
    }

    private void OnDeviceFineTuningExit()
    {
        DisPlayObj(false,_deviceFineTuningSelect);
        DisPlayObj(true,_deviceFineTuningUnSelect);
    }

    private void OnDeviceFineTuningPressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }
    /// <summary>
    /// Toggles EnvMove. If V_GetViewState reports the view showing, it is hidden; otherwise it is
    /// shown, so repeated releases alternate.
    /// </summary>
    private async void OnDeviceFineTuningRelease()
    {
        if (!_deviceFineTuningInteractable.HasFocus && !_deviceFineTuningPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        if (V_GetViewState(typeof(EnvMove)))
        {
            V_HideView(typeof(EnvMove));
        }
        else
        {
            V_ShowView(typeof(EnvMove));
        }
    }
    #endregion
    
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
    /// Before any scan the return always goes ahead; after FirstScan it goes ahead only outside
    /// AssessmentMode. In both branches nothing happens while the SceneAssetBundleLoad view is
    /// already showing, so a second release cannot start another load. Otherwise all views are
    /// hidden, the Env entity is switched off, the loading view is shown and SelectModel replaces
    /// the current scene.
    /// </summary>
    private async void OnReturnRelease()
    {
        if (!_returnInteractable.HasFocus && !_returnPressableButtonHoloLens2.IsTouching)
        {
            return;
        }
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        if (!isScanning)
        {
            if (V_GetViewState(typeof(SceneAssetBundleLoad)))
            {
                return;
            }
            V_HideAllView();
            E_DisplayEntity(false, "Env");
            V_ShowView(typeof(SceneAssetBundleLoad));
            S_SceneLoad("SelectModel",LoadSceneMode.Single);
        }
        else
        {
            if (RenviVel.RuntimeDataFrameComponent.Instance.operationModel != RuntimeDataFrameComponent.OperationModel.AssessmentMode)
            {
                if (V_GetViewState(typeof(SceneAssetBundleLoad)))
                {
                    return;
                }
                V_HideAllView();
                E_DisplayEntity(false, "Env");
                V_ShowView(typeof(SceneAssetBundleLoad));
                S_SceneLoad("SelectModel",LoadSceneMode.Single);
            }
        }
    }
    #endregion
    
    /// <summary>
    /// The Return, DeviceFineTuning and HazardInvestigation objects each supply both an
    /// Interactable and a PressableButtonHoloLens2, so both components must be on the same object.
    /// </summary>
    protected override void InitView()
    {
        // 绑定Ui
        BindUi(ref _returnUnSelect,"ReturnUnSelect");
        BindUi(ref _returnSelect,"ReturnSelect");
        BindUi(ref _returnInteractable,"Return");
        BindUi(ref _returnPressableButtonHoloLens2,"Return");
        BindUi(ref _deviceFineTuningUnSelect,"DeviceFineTuningUnSelect");
        BindUi(ref _deviceFineTuningSelect,"DeviceFineTuningSelect");
        BindUi(ref _deviceFineTuning,"DeviceFineTuning");
        BindUi(ref _deviceFineTuningInteractable,"DeviceFineTuning");
        BindUi(ref _deviceFineTuningPressableButtonHoloLens2,"DeviceFineTuning");
        BindUi(ref _hazardInvestigationUnSelect,"HazardInvestigationUnSelect");
        BindUi(ref _hazardInvestigationSelect,"HazardInvestigationSelect");
        BindUi(ref _hazardInvestigation,"HazardInvestigation");
        BindUi(ref _hazardInvestigationInteractable,"HazardInvestigation");
        BindUi(ref _hazardInvestigationPressableButtonHoloLens2,"HazardInvestigation");
    }

    protected override void InitListener()
    {
        
    }
    [AddListenerEvent]
    private void ShowHazardInvestigation()
    {
        DisPlayObj(true, _hazardInvestigationUnSelect.gameObject, _hazardInvestigation.gameObject);
    }
    /// <summary>
    /// scanContent is ignored. Any first scan marks scanning and reveals the fine-tuning button
    /// that Init hid.
    /// </summary>
    public void FirstScan(string scanContent)
    {
        isScanning = true;
        DisPlayObj(true, _deviceFineTuningUnSelect.gameObject, _deviceFineTuning.gameObject);
    }

    public void UpdateScan(string scanContent)
    {
    }

    public void IsRecogniszeSucceed(bool isRecogniszeSucceed)
    {
    }

    public void QRContent(string QRContent)
    {
    }
}
