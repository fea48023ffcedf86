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
/// Forwards calls to the "PlayerPosSceneComponent" listener by string name, so renaming a handler
/// will not update these calls.
/// </summary>
public static class G_PlayerPosSceneComponent
{
    /// <summary>
    /// 传参 bool
    /// 返回值 void
    /// </summary>
	public static void SetIsEnter(bool arg0)
    {
        // The type argument bool has to match the parameter type the handler expects.
        ListenerFrameComponent.Instance.ExecuteEvent<bool>("PlayerPosSceneComponent", "SetIsEnter",arg0);
    }
    
    /// <summary>
    /// 传参 bool
    /// 返回值 void
    /// </summary>
	public static void SetOpen(bool arg0)
    {
        ListenerFrameComponent.Instance.ExecuteEvent<bool>("PlayerPosSceneComponent", "SetOpen",arg0);
    }
    
    /// <summary>
    /// 传参 bool
    /// 返回值 void
    /// </summary>
	public static void OnInit(bool arg0)
    {
        ListenerFrameComponent.Instance.ExecuteEvent<bool>("PlayerPosSceneComponent", "OnInit",arg0);
    }
    

}
}
