/*
 * Checks MRTKButtonListener on an inactive button: its enter, exit, press and release callbacks
 * fire from both the Interactable's focus and press receivers and the PressableButtonHoloLens2
 * events, a second AddListener replaces the first set, the object stays inactive, and
 * RemoveListener stops the calls even when handed delegates that were never added.
 */
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ButtonListenerTests
    {
        [Fact]
        public void AddListenerWiresFocusPressAndReleaseReplacingEarlierCallsAndRemoveListenerClearsThem()
        {
            Engine.Reset();
            var go = new GameObject("button");
            var interactable = go.AddComponent<Interactable>();
            var pressable = go.AddComponent<PressableButtonHoloLens2>();
            go.SetActive(false);
            var calls = "";
            MRTKButtonListener.AddListener(interactable, pressable, () => calls += "x", null, null, null);
            MRTKButtonListener.AddListener(interactable, pressable, () => calls += "E", () => calls += "X",
                () => calls += "P", () => calls += "R");
            Assert.False(go.activeSelf);
            var focus = (InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver;
            var press = (InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver;
            focus.OnFocusOn.Invoke();
            press.OnPress.Invoke();
            pressable.ButtonPressed.Invoke();
            press.OnRelease.Invoke();
            pressable.ButtonReleased.Invoke();
            focus.OnFocusOff.Invoke();
            // Trace: E on focus, P from each of the two press sources, R from each of the two
            // release sources, X on focus off; the first set's x never shows.
            Assert.Equal("EPPRRX", calls);

            MRTKButtonListener.RemoveListener(interactable, pressable, () => { }, () => { }, () => { }, () => { });
            focus.OnFocusOn.Invoke();
            press.OnPress.Invoke();
            pressable.ButtonReleased.Invoke();
            Assert.Equal("EPPRRX", calls);
        }
    }
}
