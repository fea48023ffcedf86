/*
 * Keeps the PlayerPos entity at the main camera's position, and shows or hides the
 * PleaseConductAnInspectionWithinTheDesignatedArea prompt according to isEnter. Nothing happens
 * until OnInit runs, either as an event or from the first QR scan.
 */
using Cysharp.Threading.Tasks;
using RenviVel;
using UnityEngine;


public class PlayerPosSceneComponent : SceneComponent , IQRCode {
    private Camera _camera;
    private Transform _playerPos;
    public bool isScan;
    [SerializeField]
    private bool isEnter;
    [SerializeField]private bool isOpen;
    [AddListenerEvent]
    private void SetIsEnter(bool value)
    {
        isEnter = value;
    }
    [AddListenerEvent]
    private void SetOpen(bool value)
    {
        isOpen = value;
    }
    #region 初始化
    public override void StartComponent()
    {
        
    }
    /// <summary>
    /// The camera and PlayerPos lookups come before OnCheck is registered through U_AddTask,
    /// because OnCheck uses both.
    /// </summary>
    [AddListenerEvent]
    private void OnInit(bool isScan)
    {
        this.isScan = isScan;
        _camera = E_GetEntity<Camera>("Main Camera");
        _playerPos = E_GetEntity<EntityItem>("PlayerPos").transform;
        U_AddTask("角色位置检测",0.02f,0,null,null,OnCheck);
    }

    /// <summary>
    /// The position is copied on every call, even when the prompt view does not exist. Show or hide
    /// is called only when the view's state disagrees with isEnter. For example, when inside the
    /// area with the prompt showing, the prompt is hidden.
    /// </summary>
    private async void OnCheck()
    {
        _playerPos.transform.position = _camera.transform.position;
        if (!V_GetViewExistence(typeof(PleaseConductAnInspectionWithinTheDesignatedArea)))
        {
            return;
        }

        if (isEnter)
        {
            if (V_GetViewState(typeof(PleaseConductAnInspectionWithinTheDesignatedArea)))
            {
                V_HideView(typeof(PleaseConductAnInspectionWithinTheDesignatedArea));
            }
        }
        else
        {
            if (!V_GetViewState(typeof(PleaseConductAnInspectionWithinTheDesignatedArea)))
            {
                V_ShowView(typeof(PleaseConductAnInspectionWithinTheDesignatedArea));
            }
        }

    }

    public override void EndComponent()
    {
        
    }
    #endregion

    public void FirstScan(string scanContent)
    {
        OnInit(false);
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
