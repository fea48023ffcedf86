// Stand-in for the Mixed Reality Toolkit (MRTK), in the namespaces that src/ uses: the components
// hold what the scripts set and raise the events that the headset's input (the start) delivers.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Microsoft.MixedReality.Toolkit.UI
{
    public class ReceiverBase { }

    public class InteractableOnFocusReceiver : ReceiverBase
    {
        public UnityEvent OnFocusOn = new UnityEvent();
        public UnityEvent OnFocusOff = new UnityEvent();
    }

    public class InteractableOnPressReceiver : ReceiverBase
    {
        public UnityEvent OnPress = new UnityEvent();
        public UnityEvent OnRelease = new UnityEvent();
    }

    public class InteractableOnTouchReceiver : ReceiverBase
    {
        public UnityEvent OnTouchStart = new UnityEvent();
    }

    public class InteractableEvent
    {
        private ReceiverBase receiver;
        public Type ReceiverType;
        public ReceiverBase Receiver => receiver ??= (ReceiverBase)Activator.CreateInstance(ReceiverType);
    }

    /// <summary>Its events start as this project's buttons carry them: focus at [0], press at [1].</summary>
    public class Interactable : MonoBehaviour
    {
        public bool HasFocus { get; set; }
        public UnityEvent OnClick = new UnityEvent();

        public List<InteractableEvent> InteractableEvents = new List<InteractableEvent>
        {
            new InteractableEvent { ReceiverType = typeof(InteractableOnFocusReceiver) },
            new InteractableEvent { ReceiverType = typeof(InteractableOnPressReceiver) }
        };
    }

    public class PressableButtonHoloLens2 : MonoBehaviour
    {
        public bool IsTouching { get; set; }
        public UnityEvent ButtonPressed = new UnityEvent();
        public UnityEvent ButtonReleased = new UnityEvent();
    }

    public class BoundingBox : MonoBehaviour
    {
        public GameObject Target { get; set; }
        public BoxCollider BoundsOverride { get; set; }
        public Material BoxMaterial { get; set; }
        public Material BoxGrabbedMaterial { get; set; }
        public Material WireframeMaterial { get; set; }
        public Material HandleMaterial { get; set; }
        public Material HandleGrabbedMaterial { get; set; }
        public float ScaleHandleSize { get; set; } = 0.016f;
        public float RotationHandleSize { get; set; } = 0.016f;
        public bool ShowScaleHandles { get; set; } = true;
        public bool ShowRotationHandleForX { get; set; } = true;
        public bool ShowRotationHandleForY { get; set; } = true;
        public bool ShowRotationHandleForZ { get; set; } = true;
    }

    public class ObjectManipulator : MonoBehaviour
    {
        public Transform HostTransform { get; set; }
    }

    public class ToolTip : MonoBehaviour
    {
        public string ToolTipText { get; set; }
    }

    public class ToolTipConnector : MonoBehaviour
    {
        public GameObject Target { get; set; }
    }
}

namespace Microsoft.MixedReality.Toolkit.UI.BoundsControl
{
    /// <summary>Only here so that the namespace exists; nothing in it is used.</summary>
    public class BoundsControl : MonoBehaviour { }
}

namespace Microsoft.MixedReality.Toolkit.Experimental.UI.HandMenu
{
    /// <summary>Only here so that the namespace exists; nothing in it is used.</summary>
    public class HandMenuNamespace { }
}

namespace Microsoft.MixedReality.Toolkit.Input
{
    public class NearInteractionTouchableVolume : MonoBehaviour { }
}

namespace Microsoft.MixedReality.Toolkit.Utilities
{
    public class MeshOutline : MonoBehaviour
    {
        public float OutlineWidth { get; set; } = 0.01f;
        public Material OutlineMaterial { get; set; }
    }
}

namespace Microsoft.MixedReality.Toolkit.Utilities.Solvers
{
    public class Follow : MonoBehaviour { }

    /// <summary>The hand events come from the headset's input (the start's "hand on" / "hand off").</summary>
    public class HandConstraintPalmUp : MonoBehaviour
    {
        public UnityEvent OnFirstHandDetected = new UnityEvent();
        public UnityEvent OnLastHandLost = new UnityEvent();
    }
}
