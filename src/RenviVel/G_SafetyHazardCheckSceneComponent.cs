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
/// Wrapper over the "SafetyHazardCheckSceneComponent" listener; void calls send events, the Get
/// methods ask for a result.
/// </summary>
public static class G_SafetyHazardCheckSceneComponent
{
    /// <summary>
    /// 传参 bool
    /// 返回值 void
    /// </summary>
	public static void SetPause(bool arg0)
    {
        // The bool is passed straight through; this wrapper keeps no pause state.
        ListenerFrameComponent.Instance.ExecuteEvent<bool>("SafetyHazardCheckSceneComponent", "SetPause",arg0);
    }
    
    /// <summary>
    /// 传参 void
    /// 返回值 void
    /// </summary>
	public static void StartSafetyHazardCheck()
    {
        ListenerFrameComponent.Instance.ExecuteEvent("SafetyHazardCheckSceneComponent", "StartSafetyHazardCheck");
    }
    
    /// <summary>
    /// 传参 void
    /// 返回值 void
    /// </summary>
	public static void CheckIsOver()
    {
        ListenerFrameComponent.Instance.ExecuteEvent("SafetyHazardCheckSceneComponent", "CheckIsOver");
    }
    
    /// <summary>
    /// 传参 void
    /// 返回值 int
    /// </summary>
    public static int GetCurrentOperationIndex()
    {
	    // ExecuteReturnEvent<int> must match the handler's return type; the value comes back
	    // synchronously.
	    return ListenerFrameComponent.Instance.ExecuteReturnEvent<int>("SafetyHazardCheckSceneComponent", "GetCurrentOperationIndex");
    }
    
    /// <summary>
    /// 传参 void
    /// 返回值 int
    /// </summary>
    public static int GetRandomCount()
    {
	    return ListenerFrameComponent.Instance.ExecuteReturnEvent<int>("SafetyHazardCheckSceneComponent", "GetRandomCount");
    }
    

}
}
