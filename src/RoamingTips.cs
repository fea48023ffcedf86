/*
 * Window that appears on the first QR scan and stays until it is acknowledged. Acknowledging hides
 * it and reveals the hazard-investigation button on MainHandMenu. Its controls sit under a child
 * named Follow, which also carries an MRTK Follow solver. The button works like the others: images
 * swap on hover, a sound plays on press, and release acts only while the button has focus or
 * touch.
 */
using System;
using Cysharp.Threading.Tasks;
using RenviVel;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class RoamingTips : BaseWindow,IQRCode {
    private Follow _followFollow;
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
    /// ShowHazardInvestigation is what brings back the hazard button that MainHandMenu hid in Init.
    /// It runs only after the 245 ms wait and after this view is hidden.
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
        G_MainHandMenu.ShowHazardInvestigation();
    }

    private void OnAlreadyKnownPressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }
    #endregion
    /// <summary>
    /// Paths are relative to this window, so every control is looked up under the Follow child.
    /// </summary>
    protected override void InitView()
    {
        // 绑定Ui
        BindUi(ref _followFollow,"Follow");
        BindUi(ref _alreadyKnownUnSelect,"Follow/AlreadyKnownUnSelect");
        BindUi(ref _alreadyKnownSelect,"Follow/AlreadyKnownSelect");
        BindUi(ref _alreadyKnown,"Follow/AlreadyKnown");
        BindUi(ref _alreadyKnownInteractable,"Follow/AlreadyKnown");
        BindUi(ref _alreadyKnownPressableButtonHoloLens2,"Follow/AlreadyKnown");
    }

    protected override void InitListener()
    {
        
    }

    /// <summary>
    /// Shows this window whatever the scanned content is.
    /// </summary>
    public void FirstScan(string scanContent)
    {
        V_ShowThisView();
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
