/*
 * Shows the hazard search instructions with a voice clip and a single acknowledge button, then
 * starts the search when that button is released. InitView binds the content text, the select and
 * unselect images, and the button's Interactable and pressable button, all under the Follow
 * object. Init then uses those bindings, so they must be in place before it runs. Hovering swaps
 * the select and unselect images, pressing plays the press sound, and a release hides this window,
 * shows the count view and starts the check.
 */
using Cysharp.Threading.Tasks;
using RenviVel;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class SafetyHazardCheckTips : BaseWindow
{
    private Follow _followFollow;
    private TextMeshProUGUI _content;
    private GameObject _alreadyKnownUnSelect;
    private Image _alreadyKnownSelect;
    private GameObject _alreadyKnown;
    private Interactable _alreadyKnownInteractable;
    private PressableButtonHoloLens2 _alreadyKnownPressableButtonHoloLens2;

    public override void Init()
    {
        _content.text = "请在精脱硫装置区找出五处安全隐患，找到后点击隐患进行隐患处理及安全学习。";
        A_PlayEffectAudio("精脱硫语音播放3");
        MRTKButtonListener.AddListener(_alreadyKnownInteractable, _alreadyKnownPressableButtonHoloLens2,
            OnAlreadyKnownEnter, OnAlreadyKnownExit, OnAlreadyKnownPressed, OnAlreadyKnownReleased);
    }

    private void OnAlreadyKnownEnter()
    {
        DisPlayObj(true, _alreadyKnownSelect);
        DisPlayObj(false, _alreadyKnownUnSelect);
    }

    private void OnAlreadyKnownExit()
    {
        DisPlayObj(false, _alreadyKnownSelect);
        DisPlayObj(true, _alreadyKnownUnSelect);
    }

    private async void OnAlreadyKnownReleased()
    {
        // A release counts only while the button still has focus or is being touched, so letting
        // go elsewhere does nothing.
        if (!_alreadyKnownInteractable.HasFocus && !_alreadyKnownPressableButtonHoloLens2.IsTouching)
        {
            return;
        }

        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        // Waits 245 milliseconds after the release sound, then stops all effect audio, which
        // includes the instruction voice.
        await UniTask.Delay(245);
        //停止所有的声音
        A_StopEffectAudio();
        V_HideThisView();
        V_ShowView(typeof(SafetyHazardCheckCount));
        G_SafetyHazardCheckSceneComponent.StartSafetyHazardCheck();
    }

    private void OnAlreadyKnownPressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    protected override void InitView()
    {
        BindUi(ref _followFollow, "Follow");
        BindUi(ref _content, "Follow/Content");
        BindUi(ref _alreadyKnownUnSelect, "Follow/AlreadyKnownUnSelect");
        BindUi(ref _alreadyKnownSelect, "Follow/AlreadyKnownSelect");
        BindUi(ref _alreadyKnown, "Follow/AlreadyKnown");
        BindUi(ref _alreadyKnownInteractable, "Follow/AlreadyKnown");
        BindUi(ref _alreadyKnownPressableButtonHoloLens2, "Follow/AlreadyKnown");
    }

    protected override void InitListener()
    {
    }
}
