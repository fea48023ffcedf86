/*
 * Plays button press and release clips through the shared audio component's effect playback; the
 * hazard-check tips window calls both methods on press and release.
 */
using RenviVel;
using UnityEngine;
using Button = UnityEngine.UI.Button;

public class ButtonAudioSceneComponent : SceneComponent
{
    public AudioClip MRTK_ButtonPress;
    public AudioClip MRTK_ButtonUnpress;

    public override void StartComponent()
    {
    }

    public override void EndComponent()
    {
    }

    #region 按钮音效听播放

    [AddListenerEvent]
    public void PlayButtonPressAudio()
    {
        AudioFrameComponent.Instance.PlayEffectAudio(MRTK_ButtonPress);
    }

    [AddListenerEvent]
    public void PlayButtonUnPressAudio()
    {
        AudioFrameComponent.Instance.PlayEffectAudio(MRTK_ButtonUnpress);
    }

    #endregion
}
