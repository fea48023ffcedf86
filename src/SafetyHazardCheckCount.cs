/*
 * Text window showing how many hazards have been found out of the total. It refreshes one frame
 * after opening and whenever UpdateCount is raised as an event.
 */
using Cysharp.Threading.Tasks;
using RenviVel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class SafetyHazardCheckCount : BaseWindow {
    private TextMeshProUGUI _content;

    public override async void Init()
    {
        await UniTask.NextFrame();
        UpdateCount();
    }
    /// <summary>
    /// When the two counters are equal, every hazard has been found. Otherwise the text shows
    /// index/total; for example, 2 of 5 reads "隐患排查数量:2/5".
    /// </summary>
    [AddListenerEvent]
    private void UpdateCount()
    {
        if (G_SafetyHazardCheckSceneComponent.GetCurrentOperationIndex() == G_SafetyHazardCheckSceneComponent.GetRandomCount())
        {
            _content.text = "隐患已全部找出";    
        }
        else
        {
            _content.text = "隐患排查数量:" + G_SafetyHazardCheckSceneComponent.GetCurrentOperationIndex().ToString() + "/" +
                            G_SafetyHazardCheckSceneComponent.GetRandomCount().ToString();    
        }
    }
    
    protected override void InitView()
    {
        // 绑定Ui
        BindUi(ref _content, "Follow/Content");
    }

    protected override void InitListener()
    {
        
    }
}
