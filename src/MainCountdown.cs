/*
 * Countdown display. Init shows the starting value of countdown, then registers a task under a
 * fixed name whose per-tick callback decrements countdown and rewrites the text. OnViewDestroy
 * removes that task by the same name.
 */
using RenviVel;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using TMPro;
using UnityEngine;

// 创建时间：2023-07-03 16:23:18
// 备    注：UI脚本不能挂到物体上，需要挂在UIMgr上

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class MainCountdown : BaseWindow
{
    /// <summary>
    /// Read when Init runs, so it must be set before then; it is decremented in place, so after one
    /// tick 90 becomes 89.
    /// </summary>
    public int countdown;

    private Follow _followFollow;
    private TextMeshProUGUI _content;

    public override void Init()
    {
        _content.text = DataFrameComponent.TimeConversionToString(countdown);
        U_AddTask("倒计时", 1, countdown, () => { }, CountdownEnd, () =>
        {
            countdown--;
            _content.text = DataFrameComponent.TimeConversionToString(countdown);
        });
    }

    private void CountdownEnd()
    {
    }

    protected override void InitView()
    {
        BindUi(ref _followFollow, "Follow");
        BindUi(ref _content, "Follow/Content");
    }

    protected override void InitListener()
    {
    }

    public override void OnViewDestroy()
    {
        base.OnViewDestroy();
        // Uses the same name string as U_AddTask in Init, since the task is looked up by that
        // name.
        U_RemoveTask("倒计时");
    }
}
