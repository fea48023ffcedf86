/*
 * Sets the player position component's enter flag when any collider enters the trigger and clears
 * it on exit.
 */
using RenviVel;
using UnityEngine;

public class MainGroundEntityItem : EntityItem
{
    private void OnTriggerEnter(Collider other)
    {
        G_PlayerPosSceneComponent.SetIsEnter(true);
    }

    private void OnTriggerExit(Collider other)
    {
        G_PlayerPosSceneComponent.SetIsEnter(false);
    }
}
