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
public static class G_AnimatorControllerManager
{
    /// <summary>
    /// 传参 AnimatorControllerBase
    /// 返回值 void
    /// </summary>
	public static void AddAnimatorController(AnimatorControllerBase arg0)
    {
        // The controller object is passed through to the listener as is.
        ListenerFrameComponent.Instance.ExecuteEvent<AnimatorControllerBase>("AnimatorControllerManager", "AddAnimatorController",arg0);
    }
    
    /// <summary>
    /// 传参 string,float,float
    /// 返回值 UniTask
    /// </summary>
    public static UniTask PlayAnim(string arg0,float arg1,float arg2)
    {
	    // The UniTask comes from the handler, so awaiting it waits for that handler's work.
	    // Argument order is string, float, float.
	    return ListenerFrameComponent.Instance.ExecuteReturnEvent<string,float,float,UniTask>("AnimatorControllerManager", "PlayAnim",arg0,arg1,arg2);
    }
    

}
}
