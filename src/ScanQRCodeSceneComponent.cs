/*
 * Runs QR tracking and relays results to every IQRCode collected at start. StartQRTracking sets up
 * a QRCodesManager with a QRCodesVisualizer, then starts tracking; Update polls the manager each
 * frame. On the first successful recognition it shows the QRCode entity, waits, parents Env under
 * the QRCode object and calls FirstScan on each receiver. On later recognised frames it calls
 * UpdateScan, and every recognised frame also passes the success flag and content.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using RenviVel;
using Microsoft.MixedReality.Toolkit.UI;
using QRTracking;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScanQRCodeSceneComponent : SceneComponent
{
  private Interactable ScanQRCodeSure;

    public List<IQRCode> qrCode = new List<IQRCode>();

    private bool Init = false;
    [SerializeField] private bool isFirstScan = false;

    public GameObject quCodePre;
    public override async void StartComponent()
    {
        qrCode = DataFrameComponent.Hierarchy_GetAllObjectsInScene<IQRCode>();
    }
    
    
    
    
    

    [AddListenerEvent]
    private void StartQRTracking()
    {
        QRManagerInit(quCodePre, 0);
        QRCodesManager.Instance.StartQRTracking();
        
        
    }
    
    [AddListenerEvent]
    private void StopQRTracking()
    {
        QRCodesManager.Instance.StopQRTracking();
        
        
    }


 



    public void QRManagerInit(GameObject qrcode,int timeBefore )
    {
        
        // Reuses a QRCodesManager already in the scene, else adds one to this object; a new
        // QRCodesVisualizer is added either way, so repeated calls stack visualizers.
        if (DataFrameComponent.Hierarchy_GetObjectsInScene<QRCodesManager>() != null)
        {
            var qrCodesManager = DataFrameComponent.Hierarchy_GetObjectsInScene<QRCodesManager>();
            var qrCodesVisualizer = qrCodesManager.gameObject.AddComponent<QRCodesVisualizer>();
       
            qrCodesManager.AutoStartQRTracking =true;
            qrCodesVisualizer.qrCodePrefab = qrcode;
            qrCodesVisualizer.timeBefore =timeBefore;

        }
        else
        {
            var qrCodesManager = gameObject.AddComponent<QRCodesManager>();
            var qrCodesVisualizer = qrCodesManager.gameObject.AddComponent<QRCodesVisualizer>();
       

            qrCodesManager.AutoStartQRTracking = true;
            qrCodesVisualizer.qrCodePrefab = qrcode;
            qrCodesVisualizer.timeBefore =timeBefore;
        }

        // Exposed through GetInit; true only once this setup has run.
        Init = true;
    }

    [AddListenerEvent]
    private bool GetInit()
    {
        return this.Init;
       
    }

    [AddListenerEvent]
    public override void EndComponent()
    {
    }

    [AddListenerEvent]
    private bool GetIsFirstScan()
    {
        return this.isFirstScan;

    }

    /// <summary>
    /// 模拟扫描不做检测
    /// </summary>
    private void SimulateScan()
    {
         var qrCode = E_Instantiate(quCodePre);
            E_DisplayEntity(true, "QRCode");
      
         qrCode.transform.position = new Vector3(0, 0, 0);
         this.E_GetEntity<Transform>("Env").SetParent(this.E_GetEntity<QRCode>("QRCode").transform);
         ScanSuccess();

    }
    
    
    
    
    

    /// <summary>
    /// async void lets the 500 ms delay run without blocking later frames; isFirstScan is set
    /// before the await so frames during the delay go to UpdateScan instead of repeating the
    /// first-scan path.
    /// </summary>
    private async void Update()
    {
        if (QRCodesManager.Instance == null)
        {
            return;
        }
        // Only a null list stops here; an empty list just makes every loop do nothing.
        if (qrCode  ==null)
        {
            Debug.Log("qrCode==Null");
            return;
        }
        if (QRCodesManager.Instance.isRecogniszeSucceed == true)
        {
            if (this.isFirstScan == false)
            {
                isFirstScan = true;
                    

                    E_DisplayEntity(true, "QRCode");
                    await  UniTask.Delay(500);
                    Debug.Log("显示" + this.E_GetEntity<QRCode>("QRCode").transform.position);
                    // As a child of the QRCode object, Env follows the tracked code's pose.
                    this.E_GetEntity<Transform>("Env").SetParent(this.E_GetEntity<QRCode>("QRCode").transform);
                    ScanSuccess();
            }
            else
            {
                foreach (var p in qrCode)
                {
                    p.UpdateScan(QRTracking.QRCodesManager.Instance.QRContent);
                }
            }

            foreach (var p in qrCode)
            {
                p.IsRecogniszeSucceed(QRCodesManager.Instance.isRecogniszeSucceed);
            }

            foreach (var p in qrCode)
            {
                p.QRContent(QRCodesManager.Instance.QRContent);
            }
        }

       

    }


    private void ScanSuccess()
    {
        foreach (var p in qrCode)
        {
            p.FirstScan(QRCodesManager.Instance.QRContent);
        }
    }
}
