//自动生成该脚本的唯一类型 不要更改此脚本
//脚本内不生成任何代码 越简洁越好 不然undo会卡死
//上面的代码不要加comment 最底下的脚本可以加 不怕卡死 不怕占用磁盘
//这样子就可以不用每次去想存放位置 让unity自动寻找
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using RenviVel;

namespace RenviVel
{
/// <summary>
/// Wraps the "ScanQRCodeSceneComponent" listener; starting tracking, stopping it and ending the
/// component are separate events.
/// </summary>
public static class G_ScanQRCodeSceneComponent
{
    /// <summary>
    /// 传参 void
    /// 返回值 void
    /// </summary>
	public static void StartQRTracking()
    {
        ListenerFrameComponent.Instance.ExecuteEvent("ScanQRCodeSceneComponent", "StartQRTracking");
    }
    
    /// <summary>
    /// 传参 void
    /// 返回值 void
    /// </summary>
	public static void StopQRTracking()
    {
        ListenerFrameComponent.Instance.ExecuteEvent("ScanQRCodeSceneComponent", "StopQRTracking");
    }
    
    /// <summary>
    /// 传参 void
    /// 返回值 bool
    /// </summary>
    public static bool GetInit()
    {
	    // GetInit and GetIsFirstScan read bools back from the listener; nothing is cached here.
	    return ListenerFrameComponent.Instance.ExecuteReturnEvent<bool>("ScanQRCodeSceneComponent", "GetInit");
    }
    
    /// <summary>
    /// 传参 void
    /// 返回值 void
    /// </summary>
	public static void EndComponent()
    {
        ListenerFrameComponent.Instance.ExecuteEvent("ScanQRCodeSceneComponent", "EndComponent");
    }
    
    /// <summary>
    /// 传参 void
    /// 返回值 bool
    /// </summary>
    public static bool GetIsFirstScan()
    {
	    return ListenerFrameComponent.Instance.ExecuteReturnEvent<bool>("ScanQRCodeSceneComponent", "GetIsFirstScan");
    }
    

}
}
