/*
 * Window with empty init, view binding and listener hooks; it requires a BaseWindowGenerateScripts
 * component on the same object.
 */
using RenviVel;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.UI.BoundsControl;
using UnityEngine;
using UnityEngine.UI;
using GameObject = UnityEngine.GameObject;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class SelectModelHandMenu : BaseWindow
{
    public override void Init()
    {
    }

    protected override void InitView()
    {
    }

    protected override void InitListener()
    {
    }
}
