/*
 * On start, sets outlineWidth on every MeshOutline that the DataFrameComponent scene search
 * returns; the Range attribute only bounds the inspector slider to 0.001–1.
 */
using System;
using RenviVel;
using Microsoft.MixedReality.Toolkit.Utilities;
using UnityEngine;

public class MeshOutlineSceneComponent : SceneComponent
{
    [Range(0.001f, 1f)] public float outlineWidth = .001f;

    public override void StartComponent()
    {
        var meshOutls = DataFrameComponent
            .Hierarchy_GetAllObjectsInScene<MeshOutline>();
        foreach (var p in meshOutls)
        {
            p.OutlineWidth = outlineWidth;
        }
    }

    public override void EndComponent()
    {
    }
}
