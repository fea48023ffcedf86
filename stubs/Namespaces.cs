// Stand-ins for Odin (Sirenix), DOTween (DG.Tweening) and Unity Visual Scripting: src/ names these
// namespaces in using lines and uses nothing from them, so each holds one empty marker type.
namespace Sirenix.OdinInspector { public class OdinInspectorNamespace { } }
namespace Sirenix.Serialization { public class OdinSerializationNamespace { } }
namespace DG.Tweening { public class DOTweenNamespace { } }
namespace Unity.VisualScripting { public class VisualScriptingNamespace { } }
