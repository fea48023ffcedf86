/*
 * Prompt that plays a narration clip and starts QR tracking when opened. It closes itself on the
 * first scan, whatever the scanned content.
 */
using RenviVel;
using UnityEngine;


[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class QRCodeTips : BaseWindow, IQRCode {
    public override void Init()
    {
        A_PlayEffectAudio("精脱硫语音播放1");
        G_ScanQRCodeSceneComponent.StartQRTracking();
    }

    protected override void InitView()
    {
    }

    protected override void InitListener()
    {
       
    }

    public void FirstScan(string scanContent)
    {
        V_HideThisView();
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

    public override void OnViewHide()
    {
        base.OnViewHide();
    }
}
