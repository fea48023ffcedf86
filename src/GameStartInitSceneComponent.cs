/*
 * When started, looks up the type named by viewType through reflection and hands it to V_ShowView;
 * a private helper collects the names of BaseWindow subclasses.
 */
using Cysharp.Threading.Tasks;
using RenviVel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Path = System.IO.Path;

public class GameStartInitSceneComponent : SceneComponent
{
    [SerializeField] public string viewType;

    public override void StartComponent()
    {
        // Type.GetType yields null for a name it cannot resolve, such as one without assembly
        // qualification for a type in another assembly.
        var type = System.Type.GetType(viewType);
        V_ShowView(type);
    }


    private System.Collections.Generic.IEnumerable<string> GetViewListOfBaseWindow()
    {
        var asm = typeof(BaseWindow).Assembly;
        var types = asm.GetTypes();

        var list = new System.Collections.Generic.List<string>();
        foreach (var type in types)
        {
            // Only direct subclasses pass, since BaseType must equal BaseWindow exactly.
            if (type.BaseType == typeof(BaseWindow) && type != typeof(global::RenviVel.BaseWindow) &&
                type != typeof(BaseWindowGenerateScripts) && type != typeof(BaseWindowGenerateScripts) &&
                type != typeof(BaseWindowTemplate) && type != typeof(ChildBaseWindow) &&
                type != typeof(SingletonBaseWindow<>))
                list.Add(type.Name);
        }

        return list;
    }

    public override void EndComponent()
    {
    }
}
