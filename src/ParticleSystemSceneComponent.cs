/*
 * Start and end hooks are empty; the obsolete SetZoomFollowParent, when called, switches every
 * ParticleSystem found in the scene to Hierarchy scaling, so particles scale with their parent
 * transforms.
 */
using RenviVel;
using UnityEngine;

public class ParticleSystemSceneComponent : SceneComponent
{
    public override void StartComponent()
    {
    }

    [System.Obsolete("Obsolete")]
    public void SetZoomFollowParent()
    {
        var pss =
            DataFrameComponent
                .Hierarchy_GetAllObjectsInScene<ParticleSystem>();
        foreach (var p in pss)
        {
            p.scalingMode = ParticleSystemScalingMode.Hierarchy;
        }
    }
  
    public override void EndComponent()
    {
    }
}
