/*
 * Scene component that only holds a target object reference; its start and end hooks do nothing.
 */
using RenviVel;
using Microsoft.MixedReality.Toolkit.UI;
using Sirenix.OdinInspector;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;

public class BoundingBoxSceneComponent : SceneComponent
{
    public GameObject target;

    public override void StartComponent()
    {
    }

    public override void EndComponent()
    {
    }
}
