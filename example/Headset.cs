// The headset's part: typed input turned into what its user does, and what the user sees printed.
using System;
using System.Globalization;
using System.Linq;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using QRTracking;
using RenviVel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Drives the loaded scene as a user would, through its live objects, and gives the engine time
    /// so that scripts react before the next line is read.
    /// </summary>
    public static class Headset
    {
        /// <summary>Runs one command, then one second of frames; false at quit.</summary>
        public static bool Do(string line)
        {
            // Splitting with RemoveEmptyEntries means doubled spaces make no empty words, and a
            // blank line returns true without running any frames.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            // Everything after the command word, joined again by single spaces; scan and hand read
            // it.
            var rest = string.Join(" ", words.Skip(1));
            try
            {
                // Each case needs both the name and its word count, so "press" with no path or
                // "hold x" with no seconds falls to default and is reported as unknown. "look" has
                // no count, so extra words are ignored.
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "press" when words.Length == 2:
                        Press(words[1], 0);
                        break;
                    case "hold" when words.Length == 3:
                        Press(words[1], Number(words[2]));
                        break;
                    case "tap" when words.Length == 2:
                        Tap(words[1]);
                        break;
                    case "scan" when words.Length >= 2:
                        if (!QRCodesManager.Sight(rest, Vector3.zero)) Say("no QR code seen: tracking is off");
                        break;
                    case "walk" when words.Length == 4:
                        var head = Entity("Main Camera");
                        if (head != null) head.transform.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
                        break;
                    // Only exactly "on" or "off" matches; any other argument goes to default.
                    case "hand" when rest == "on" || rest == "off":
                        // Only the first HandConstraintPalmUp in the active scene is driven, and
                        // invoking its events stands in for a hand appearing or leaving.
                        var hand = DataFrameComponent.Hierarchy_GetObjectsInScene<HandConstraintPalmUp>();
                        if (hand == null) Say("no hand tracking in this scene");
                        else if (rest == "on") hand.OnFirstHandDetected.Invoke();
                        else hand.OnLastHandLost.Invoke();
                        break;
                    case "wait" when words.Length == 2:
                        // "wait 3" gives three seconds here and then the usual one second at the
                        // end, four in all.
                        Engine.Run(Number(words[1]));
                        break;
                    case "look":
                        Look();
                        break;
                    default:
                        Say("unknown command: " + line);
                        // Returns before the closing Engine.Run, so an unknown command advances no
                        // time.
                        return true;
                }
            }
            catch (FormatException)
            {
                // Every number is parsed before any change is made: walk builds its vector and
                // hold calls Press only after parsing. A bad number therefore changes nothing and
                // runs no frames.
                Say("not a number in: " + line);
                return true;
            }
            // Every accepted command is followed by one second of frames, so tasks and reactions
            // to the command have run before the next line.
            Engine.Run(1);
            return true;
        }

        /// <summary>
        /// The invariant culture makes "1.5" parse the same on any machine locale, and "abc" throws
        /// the FormatException that Do catches.
        /// </summary>
        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        private static void Say(string text) => Console.WriteLine("  (" + text + ")");

        private static EntityItem Entity(string name)
        {
            // Hidden entities are searched too, and the first one with that name is returned.
            var entity = DataFrameComponent.Hierarchy_GetAllObjectsInScene<EntityItem>().FirstOrDefault(e => e.entityName == name);
            if (entity == null) Say("no entity " + name);
            return entity;
        }

        /// <summary>A finger press: focus on, pressed, released while touching, focus off.</summary>
        private static void Press(string path, float seconds)
        {
            // The path is "WindowTypeName/child/path", e.g. "MainHandMenu/Exit". The window is
            // matched by its runtime type name and the rest is looked up under that window's
            // transform. With no slash there is no window, and the command is reported as no
            // button.
            var slash = path.IndexOf('/');
            var window = slash < 0 ? null : DataFrameComponent.Hierarchy_GetAllObjectsInScene<BaseWindow>()
                .FirstOrDefault(w => w.GetType().Name == path.Substring(0, slash));
            var button = window == null ? null : Engine.FindExisting(window.transform, path.Substring(slash + 1));
            if (button == null)
            {
                Say("no button at " + path);
                return;
            }
            // A hidden button is refused, since a finger could not reach it.
            if (!button.gameObject.activeInHierarchy)
            {
                Say(path + " is hidden");
                return;
            }
            var interactable = button.GetComponent<Interactable>();
            var pressable = button.GetComponent<PressableButtonHoloLens2>();
            if (interactable == null || pressable == null)
            {
                Say(path + " is not a button");
                return;
            }
            // Only the first event receiver is checked, and if it is not a focus receiver the
            // focus events are skipped.
            var focus = interactable.InteractableEvents[0].Receiver as InteractableOnFocusReceiver;
            // The steps follow a real press: focus, touch, press, then hold for the given seconds,
            // then undo them in reverse order.
            interactable.HasFocus = true;
            focus?.OnFocusOn.Invoke();
            pressable.IsTouching = true;
            pressable.ButtonPressed.Invoke();
            if (seconds > 0) Engine.Run(seconds);
            pressable.ButtonReleased.Invoke();
            pressable.IsTouching = false;
            interactable.HasFocus = false;
            focus?.OnFocusOff.Invoke();
        }

        /// <summary>An air tap on a shown entity.</summary>
        private static void Tap(string name)
        {
            var entity = Entity(name);
            if (entity == null) return;
            var interactable = entity.GetComponent<Interactable>();
            if (!entity.gameObject.activeInHierarchy) Say(name + " is hidden");
            else if (interactable == null) Say(name + " can't be tapped");
            else interactable.OnClick.Invoke();
        }

        public static void Look()
        {
            // Only active windows are listed. Texts come from active children only, plain Text
            // first and TextMeshPro second, with empty ones dropped.
            foreach (var window in DataFrameComponent.Hierarchy_GetAllObjectsInScene<BaseWindow>().Where(w => w.gameObject.activeInHierarchy))
            {
                var texts = window.GetComponentsInChildren<Text>(false).Select(t => t.text)
                    .Concat(window.GetComponentsInChildren<TextMeshProUGUI>(false).Select(t => t.text))
                    .Where(t => !string.IsNullOrEmpty(t));
                Console.WriteLine("  window " + window.GetType().Name + ": " + string.Join(" | ", texts));
            }
            foreach (var entity in DataFrameComponent.Hierarchy_GetAllObjectsInScene<EntityItem>().Where(e => e.gameObject.activeInHierarchy))
            {
                var t = entity.transform;
                // Only the entity named "Env" also prints its parent and local transform.
                Console.WriteLine("  entity " + entity.entityName + " at " + t.position + (entity.entityName != "Env" ? "" :
                    $", under {t.parent?.name ?? "the scene"}, local {t.localPosition} rotation {t.localEulerAngles} scale {t.localScale}"));
            }
        }
    }
}
