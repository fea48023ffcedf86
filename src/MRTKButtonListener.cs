/*
 * Static helpers that bind and clear callbacks on MRTK Interactable and PressableButtonHoloLens2
 * events. Each binding removes every listener already on the event before adding the new one, so a
 * callback replaces existing ones rather than joining them. The helpers depend on the
 * Interactable's event list layout: slot 0 must hold a focus receiver (a touch receiver for the 3D
 * variants) and slot 1 a press receiver, or the casts throw.
 */
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.Events;

public class MRTKButtonListener
{
    public static void AddListener(Interactable interactable, PressableButtonHoloLens2 pressableButtonHoloLens2,
        UnityAction OnEnter, UnityAction OnExit,
        UnityAction OnPressed, UnityAction OnRelease)
    {
        // An inactive object is switched on while listeners change and switched back off at the
        // end; an exception in between leaves it active.
        var activeSelf = interactable.gameObject.activeSelf;
        if (activeSelf == false)
        {
            interactable.gameObject.SetActive(true);
        }

        // A null callback leaves its event, and that event's current listeners, untouched.
        if (OnEnter != null)
        {
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOn.RemoveAllListeners();
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOn.AddListener(OnEnter);
        }

        if (OnExit != null)
        {
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOff.RemoveAllListeners();
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOff.AddListener(OnExit);
        }

        if (OnPressed != null)
        {
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnPress.RemoveAllListeners();
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnPress.AddListener(OnPressed);
        }

        if (OnRelease != null)
        {
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnRelease.RemoveAllListeners();
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnRelease.AddListener(OnRelease);
        }

        // The HoloLens 2 button is optional; when given, the same press and release callbacks are
        // bound to it as well, so either component can fire them.
        if (pressableButtonHoloLens2 != null)
        {
            if (OnPressed != null)
            {
                pressableButtonHoloLens2.ButtonPressed.RemoveAllListeners();
                pressableButtonHoloLens2.ButtonPressed.AddListener(OnPressed);
            }

            if (OnRelease != null)
            {
                pressableButtonHoloLens2.ButtonReleased.RemoveAllListeners();
                pressableButtonHoloLens2.ButtonReleased.AddListener(OnRelease);
            }
        }

        if (activeSelf == false)
        {
            interactable.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same shape as AddListener but only clears: each non-null callback just selects an event, and
    /// all of that event's listeners are removed, not only the one passed.
    /// </summary>
    public static void RemoveListener(Interactable interactable, PressableButtonHoloLens2 pressableButtonHoloLens2,
        UnityAction OnEnter, UnityAction OnExit,
        UnityAction OnPressed, UnityAction OnRelease)
    {
        var activeSelf = interactable.gameObject.activeSelf;
        if (activeSelf == false)
        {
            interactable.gameObject.SetActive(true);
        }

        if (OnEnter != null)
        {
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOn.RemoveAllListeners();
        }

        if (OnExit != null)
        {
            ((InteractableOnFocusReceiver)interactable.InteractableEvents[0].Receiver).OnFocusOff.RemoveAllListeners();
        }

        if (OnPressed != null)
        {
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnPress.RemoveAllListeners();
        }

        if (OnRelease != null)
        {
            ((InteractableOnPressReceiver)interactable.InteractableEvents[1].Receiver).OnRelease.RemoveAllListeners();
        }

        if (pressableButtonHoloLens2 != null)
        {
            if (OnPressed != null)
            {
                pressableButtonHoloLens2.ButtonPressed.RemoveAllListeners();
            }

            if (OnRelease != null)
            {
                pressableButtonHoloLens2.ButtonReleased.RemoveAllListeners();
            }
        }

        if (activeSelf == false)
        {
            interactable.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Binds OnPressed to both OnClick and the slot 0 touch start, replacing earlier listeners, so
    /// either a click or a touch runs it; the active state is not toggled here.
    /// </summary>
    public static void Add3DListener(Interactable interactable, UnityAction OnPressed)
    {
        interactable.OnClick.RemoveAllListeners();
        interactable.OnClick.AddListener(OnPressed);
        ((InteractableOnTouchReceiver)interactable.InteractableEvents[0].Receiver).OnTouchStart.RemoveAllListeners();
        ((InteractableOnTouchReceiver)interactable.InteractableEvents[0].Receiver).OnTouchStart.AddListener(OnPressed);
    }

    /// <summary>
    /// Clears OnClick and the slot 0 touch start completely.
    /// </summary>
    public static void Remove3DListener(Interactable interactable)
    {
        interactable.OnClick.RemoveAllListeners();
        ((InteractableOnTouchReceiver)interactable.InteractableEvents[0].Receiver).OnTouchStart.RemoveAllListeners();
    }
}
