/*
 * Runs a safety hazard search in which a random set of check points is shown and made clickable,
 * and each click counts one found hazard and opens its knowledge points. StartSafetyHazardCheck
 * hides every check entity, picks RandomCount distinct names, shows those, sets bounding boxes by
 * operation mode and registers a click on each picked entity. SafetyHazardCheck ignores clicks
 * while isPause is set and then sets it, so a further hazard counts only after SetPause(false).
 * CheckIsOver opens the finished view once currentOperationIndex reaches RandomCount.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using RenviVel;
using Microsoft.MixedReality.Toolkit.Experimental.UI.HandMenu;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameObject = UnityEngine.GameObject;
using Object = UnityEngine.Object;

//精脱硫安全检查场景组件
public class SafetyHazardCheckSceneComponent : SceneComponent
{
    /// <summary>
    /// //安全检查点
    /// </summary>
    public List<string> SafetyHazardCheckEntityName; //安全检查点
    /// <summary>
    /// //安全检查点数量
    /// </summary>
    public int RandomCount;
    /// <summary>
    /// //随机获取的安全检查点
    /// </summary>
    public List<string> RandomSafetyHazardCheckEntityName; //随机获取的安全检查点

    /// <summary>
    /// //当前操作索引
    /// </summary>
    public int currentOperationIndex;

    private bool isPause;

    /// <summary>
    /// Draws random indexes and redraws on a duplicate by undoing the loop step, so it returns
    /// count distinct entries; count must not exceed the number of distinct entries in list, or the
    /// loop never ends.
    /// </summary>
    public List<string> GetRandomList(List<string> list, int count)
    {
        var temp = new List<string>();

        for (var i = 0; i < count; i++)
        {
            // 产生随机数
            var index = UnityEngine.Random.Range(0, list.Count);

            // 添加不重复
            if (!temp.Contains(list[index]))
            {
                temp.Add(list[index]);
            }
            else
            {
                i--;
            }
        }

        return temp;
    }

    public override void StartComponent()
    {
    }

    [AddListenerEvent]
    private void SetPause(bool isPause)
    {
        this.isPause = isPause;
    }

    /// <summary>
    /// //开始安全检查
    /// </summary>
    [AddListenerEvent]
    private void StartSafetyHazardCheck()
    {
        foreach (var entityName in SafetyHazardCheckEntityName)
        {
            E_DisplayEntity(false, entityName);
        }

        //获取随机参数
        RandomSafetyHazardCheckEntityName = GetRandomList(SafetyHazardCheckEntityName, RandomCount); //获取安全检查点
        foreach (var entityName in RandomSafetyHazardCheckEntityName)
        {
            E_DisplayEntity(true, entityName);
        }

        switch (RuntimeDataFrameComponent.Instance.operationModel)
        {
            case RuntimeDataFrameComponent.OperationModel.PracticeMode:
                //操作练习模式，设置的参数只要确定一次即可
                foreach (var entityName in SafetyHazardCheckEntityName)
                {
                    E_GetEntity<BoundingBox>(entityName).enabled = true;
                }

                // Practice mode enables every check entity's bounding box and assessment mode
                // disables them; both then jump to None to register clicks, while None alone
                // leaves bounding boxes unchanged.
                goto case RuntimeDataFrameComponent.OperationModel.None;
            case RuntimeDataFrameComponent.OperationModel.AssessmentMode:
                foreach (var entityName in SafetyHazardCheckEntityName)
                {
                    E_GetEntity<BoundingBox>(entityName).enabled = false;
                }

                goto case RuntimeDataFrameComponent.OperationModel.None;
            case RuntimeDataFrameComponent.OperationModel.None:
                foreach (var entityName in RandomSafetyHazardCheckEntityName)
                {
                    // Each foreach iteration has its own entityName, so every listener reports the
                    // entity it was attached to.
                    MRTKButtonListener.Add3DListener(E_GetEntity<Interactable>(entityName),
                        () => { SafetyHazardCheck(entityName); });
                }

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private async void SafetyHazardCheck(string entityName)
    {
        if (isPause)
        {
            return;
        }

        // Setting isPause blocks other hazard clicks, and removing this entity's listener keeps
        // the same hazard from counting twice.
        isPause = true;
        Debug.Log("绑定:" + entityName);
        //移除所有隐患点监听
        MRTKButtonListener.Remove3DListener(E_GetEntity<Interactable>(entityName));
        //进度加1
        currentOperationIndex++;
        G_SafetyHazardCheckCount.UpdateCount();
        // Shows the knowledge points 0.1 seconds after the count view updates, with the delay
        // timed on the Update loop.
        await UniTask.Delay(TimeSpan.FromSeconds(0.1f), delayTiming: PlayerLoopTiming.Update);
        G_SafetyHazardCheckKnowledgePoints.ShowPoints(entityName);
    }

    /// <summary>
    /// //检查是否完成
    /// </summary>
    [AddListenerEvent]
    private void CheckIsOver()
    {
        if (currentOperationIndex == RandomCount)
        {
            V_ShowView(typeof(SafetyHazardCheckFinished));
        }
    }

    /// <summary>
    /// //获取当前操作索引
    /// </summary>
    /// <returns></returns>
    [AddListenerEvent]
    private int GetCurrentOperationIndex()
    {
        return currentOperationIndex;
    }

    /// <summary>
    /// //获取随机数量
    /// </summary>
    /// <returns></returns>
    [AddListenerEvent]
    private int GetRandomCount()
    {
        return RandomCount;
    }

    public override void EndComponent()
    {
    }
}
