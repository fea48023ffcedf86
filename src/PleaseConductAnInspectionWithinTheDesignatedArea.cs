/*
 * One frame after the window opens, plays a narration clip and enables the outline on the 1DiBan
 * entity. Hiding the window stops the audio and disables the outline again.
 */
using System;
using Cysharp.Threading.Tasks;
using RenviVel;
using Microsoft.MixedReality.Toolkit.Utilities;
using UnityEngine;


[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class PleaseConductAnInspectionWithinTheDesignatedArea : BaseWindow {
    public override async void Init()
    {
        await UniTask.NextFrame();
        A_PlayEffectAudio("精脱硫语音播放2");
        E_GetEntity<MeshOutline>("1DiBan").enabled = true;
    }

    protected override void InitView()
    {
    }

    protected override void InitListener()
    {

    }

    public override void OnViewHide()
    {
        base.OnViewHide();
        A_StopEffectAudio();
        E_GetEntity<MeshOutline>("1DiBan").enabled = false;
    }
}
