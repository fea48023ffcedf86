// Stand-in for QRTracking, the wrapper of the HoloLens's QR-code watcher (a device that isn't here).
// The device's part is one call, QRCodesManager.Sight: a code with a text seen at a position.
using UnityEngine;

namespace QRTracking
{
    public class QRCodesManager : MonoBehaviour
    {
        public static QRCodesManager Instance { get; private set; }
        public bool AutoStartQRTracking;
        public bool isRecogniszeSucceed;
        public string QRContent;
        private bool tracking;
        private readonly System.Collections.Generic.HashSet<string> placed = new System.Collections.Generic.HashSet<string>();

        private void Awake() => Instance = this;

        public void StartQRTracking() => tracking = true;
        public void StopQRTracking() => tracking = false;

        /// <summary>The headset sees a code: while tracking runs, its text is the content, the
        /// recognition succeeds and the visualizer places the prefab, once for each new text.
        /// Answers whether the code was seen.</summary>
        public static bool Sight(string text, Vector3 position)
        {
            var manager = Instance;
            if (manager == null || !manager.tracking) return false;
            manager.QRContent = text;
            manager.isRecogniszeSucceed = true;
            var visualizer = manager.GetComponent<QRCodesVisualizer>();
            if (visualizer != null && visualizer.qrCodePrefab != null && manager.placed.Add(text))
                Instantiate(visualizer.qrCodePrefab).transform.position = position;
            return true;
        }
    }

    public class QRCodesVisualizer : MonoBehaviour
    {
        public GameObject qrCodePrefab;
        public int timeBefore;
    }

    /// <summary>Sits on the tracked code's object.</summary>
    public class QRCode : MonoBehaviour { }
}
