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
/// Wraps the "EnvMove" listener; the data is set and read back through events rather than held
/// here.
/// </summary>
public static class G_EnvMove
{
    /// <summary>
    /// 传参 EnvMoveData
    /// 返回值 void
    /// </summary>
	public static void SetMoveData(EnvMoveData arg0)
    {
        ListenerFrameComponent.Instance.ExecuteEvent<EnvMoveData>("EnvMove", "SetMoveData",arg0);
    }
    
    /// <summary>
    /// 传参 void
    /// 返回值 EnvMoveData
    /// </summary>
    public static EnvMoveData GetMoveData()
    {
	    return ListenerFrameComponent.Instance.ExecuteReturnEvent<EnvMoveData>("EnvMove", "GetMoveData");
    }
    
    /// <summary>
    /// 传参 void
    /// 返回值 void
    /// </summary>
	public static void UpdateUI()
    {
        // UpdateUI and ChangeEnvPos are separate events; setting data alone raises neither of
        // them.
        ListenerFrameComponent.Instance.ExecuteEvent("EnvMove", "UpdateUI");
    }
    
    /// <summary>
    /// 传参 void
    /// 返回值 void
    /// </summary>
	public static void ChangeEnvPos()
    {
        ListenerFrameComponent.Instance.ExecuteEvent("EnvMove", "ChangeEnvPos");
    }
    

}
}
