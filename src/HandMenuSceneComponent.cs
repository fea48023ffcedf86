/*
 * Links the EnvMove entity's visibility to palm-up hand tracking: on start it takes the
 * HandConstraintPalmUp from the HandMenu entity and subscribes to its first-hand-detected and
 * last-hand-lost events.
 */
using RenviVel;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using UnityEngine;

public class HandMenuSceneComponent : SceneComponent
{
    private HandConstraintPalmUp handConstraintPalmUp;

    public override void StartComponent()
    {
        handConstraintPalmUp = E_GetEntity<HandConstraintPalmUp>("HandMenu");
        OnAddListener();
    }

    public override void EndComponent()
    {
    }

    [AddListenerEvent]
    private void OnAddListener()
    {
        handConstraintPalmUp.OnFirstHandDetected.AddListener(OnFirstHandDetected);
        handConstraintPalmUp.OnLastHandLost.AddListener(OnLastHandLost);
    }

    private void OnLastHandLost()
    {
        // Hides EnvMove whatever the state of Env.
        E_DisplayEntity(false, "EnvMove");
    }

    private void OnFirstHandDetected()
    {
        // EnvMove is shown here only while the Env entity is displayed.
        if (E_GetEntityState("Env")) E_DisplayEntity(true, "EnvMove");
    }
    [AddListenerEvent]
    private void OnRemoveListener()
    {
        // Detaches the handlers that OnAddListener attached; handConstraintPalmUp must already be
        // set by StartComponent.
        handConstraintPalmUp.OnFirstHandDetected.RemoveListener(OnFirstHandDetected);
        handConstraintPalmUp.OnLastHandLost.RemoveListener(OnLastHandLost);
    }
    
    public void FirstScan(string scanContent)
    {

        
    }

    public void UpdateScan(string scanContent)
    {
       
    }

    public void IsRecogniszeSucceed(bool isRecogniszeSucceed)
    {
       
    }


    public void QRContent(string QRContent)
    {
      
    }
}
