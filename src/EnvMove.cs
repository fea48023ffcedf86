/*
 * Provides a HoloLens panel that nudges the Env entity's local position, rotation and scale away
 * from a scanned QR code, and keeps those adjustments for each scene in a JSON file in device
 * storage. InitView binds the child UI objects and Init wires the MRTK buttons to handlers. Each
 * add or subtract button changes one field of envMoveData by the selected step; ChangeEnvPos then
 * applies the data to the Env transform and UpdateUI refreshes the labels. All values are held
 * scaled by 10000, so a stored 25000 is shown and applied as 2.5. FirstScan parents Env under the
 * QRCode entity, loads or creates the scene's file and starts the repeating Move task, and only
 * after that load do OnViewHide and OnViewDestroy write the data back.
 */
using System;
using Cysharp.Threading.Tasks;
using RenviVel;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 异形设备移动矫正
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class EnvMove : BaseWindow, IQRCode
{
    /// <summary>
    /// Live adjustment state read and written by the buttons, Move, ChangeEnvPos, UpdateUI and the
    /// save path. MoveDataLoad replaces this instance, while SetMoveData copies into it field by
    /// field, so a reference obtained from GetMoveData stays attached only until the next load.
    /// </summary>
    public EnvMoveData envMoveData = new EnvMoveData();

    /// <summary>
    /// Entity name that Show and Hide pass to E_DisplayEntity; as a public field it is assigned
    /// from outside this code, for example in the Unity inspector.
    /// </summary>
    public string displayEnvEntityName;

    /// <summary>
    /// MRTK Follow solver on the panel root; Init turns it on only briefly, so the panel does not
    /// keep following the head while the user works with it.
    /// </summary>
    private Follow _followFollow;
    /// <summary>
    /// Labels and button components below are filled by InitView from paths under Follow. Each
    /// button object has both an Interactable and a PressableButtonHoloLens2 bound from the same
    /// path, and the two are always handed together to MRTKButtonListener.
    /// </summary>
    private TextMeshProUGUI _moveXValue;
    private TextMeshProUGUI _moveYValue;
    private TextMeshProUGUI _moveZValue;
    private Interactable _moveXValueAddInteractable;
    private PressableButtonHoloLens2 _moveXValueAddPressableButtonHoloLens2;
    private Interactable _moveXValueSubInteractable;
    private PressableButtonHoloLens2 _moveXValueSubPressableButtonHoloLens2;
    private Interactable _moveYValueAddInteractable;
    private PressableButtonHoloLens2 _moveYValueAddPressableButtonHoloLens2;
    private Interactable _moveYValueSubInteractable;
    private PressableButtonHoloLens2 _moveYValueSubPressableButtonHoloLens2;
    private Interactable _moveZValueAddInteractable;
    private PressableButtonHoloLens2 _moveZValueAddPressableButtonHoloLens2;
    private Interactable _moveZValueSubInteractable;
    private PressableButtonHoloLens2 _moveZValueSubPressableButtonHoloLens2;
    private TextMeshProUGUI _rotXValue;
    private TextMeshProUGUI _rotYValue;
    private TextMeshProUGUI _rotZValue;
    private Interactable _rotXValueAddInteractable;
    private PressableButtonHoloLens2 _rotXValueAddPressableButtonHoloLens2;
    private Interactable _rotXValueSubInteractable;
    private PressableButtonHoloLens2 _rotXValueSubPressableButtonHoloLens2;
    private Interactable _rotYValueAddInteractable;
    private PressableButtonHoloLens2 _rotYValueAddPressableButtonHoloLens2;
    private Interactable _rotYValueSubInteractable;
    private PressableButtonHoloLens2 _rotYValueSubPressableButtonHoloLens2;
    private Interactable _rotZValueAddInteractable;
    private PressableButtonHoloLens2 _rotZValueAddPressableButtonHoloLens2;
    private Interactable _rotZValueSubInteractable;
    private PressableButtonHoloLens2 _rotZValueSubPressableButtonHoloLens2;
    private TextMeshProUGUI _scaleXValue;
    private TextMeshProUGUI _scaleYValue;
    private TextMeshProUGUI _scaleZValue;
    private Interactable _scaleXValueAddInteractable;
    private PressableButtonHoloLens2 _scaleXValueAddPressableButtonHoloLens2;
    private Interactable _scaleXValueSubInteractable;
    private PressableButtonHoloLens2 _scaleXValueSubPressableButtonHoloLens2;
    private Interactable _scaleYValueAddInteractable;
    private PressableButtonHoloLens2 _scaleYValueAddPressableButtonHoloLens2;
    private Interactable _scaleYValueSubInteractable;
    private PressableButtonHoloLens2 _scaleYValueSubPressableButtonHoloLens2;
    private Interactable _scaleZValueAddInteractable;
    private PressableButtonHoloLens2 _scaleZValueAddPressableButtonHoloLens2;
    private Interactable _scaleZValueSubInteractable;
    private PressableButtonHoloLens2 _scaleZValueSubPressableButtonHoloLens2;
    /// <summary>
    /// Each option button has a Select and an UnSelect image; the handlers show one of the pair and
    /// hide the other. The four coefficient pairs act as a radio group for the step size.
    /// </summary>
    private Image _coefficient1UnSelect;
    private Image _coefficient1Select;
    private Interactable _coefficient1Interactable;
    private PressableButtonHoloLens2 _coefficient1PressableButtonHoloLens2;
    private Image _coefficient2UnSelect;
    private Image _coefficient2Select;
    private Interactable _coefficient2Interactable;
    private PressableButtonHoloLens2 _coefficient2PressableButtonHoloLens2;
    private Image _coefficient3UnSelect;
    private Image _coefficient3Select;
    private Interactable _coefficient3Interactable;
    private PressableButtonHoloLens2 _coefficient3PressableButtonHoloLens2;
    private Image _coefficient4UnSelect;
    private Image _coefficient4Select;
    private Interactable _coefficient4Interactable;
    private PressableButtonHoloLens2 _coefficient4PressableButtonHoloLens2;
    private Image _showUnSelect;
    private Image _showSelect;
    private Interactable _showInteractable;
    private PressableButtonHoloLens2 _showPressableButtonHoloLens2;
    private Image _hideUnSelect;
    private Image _hideSelect;
    private Interactable _hideInteractable;
    private PressableButtonHoloLens2 _hidePressableButtonHoloLens2;
    /// <summary>
    /// The close images are swapped on hover by OnCloseEnter and OnCloseExit rather than on
    /// selection.
    /// </summary>
    private Image _closeUnSelect;
    private Image _closeSelect;
    private Interactable _closeInteractable;
    private PressableButtonHoloLens2 _closePressableButtonHoloLens2;

    /// <summary>
    /// Registers a handler for every button. The handlers read the fields that InitView binds, so
    /// those fields must already be set when this method runs.
    /// </summary>
    public override async void Init()
    {
        // Step buttons get both pressed and released callbacks: the press applies one step at once
        // and starts the hold task, and the release stops it.
        MRTKButtonListener.AddListener(_moveXValueAddInteractable, _moveXValueAddPressableButtonHoloLens2, null, null, MoveXAddPressed, MoveXAddReleased);
        MRTKButtonListener.AddListener(_moveXValueSubInteractable, _moveXValueSubPressableButtonHoloLens2, null, null, MoveXSubPressed, MoveXSubReleased);
        MRTKButtonListener.AddListener(_moveYValueAddInteractable, _moveYValueAddPressableButtonHoloLens2, null, null, MoveYAddPressed, MoveYAddReleased);
        MRTKButtonListener.AddListener(_moveYValueSubInteractable, _moveYValueSubPressableButtonHoloLens2, null, null, MoveYSubPressed, MoveYSubReleased);
        MRTKButtonListener.AddListener(_moveZValueAddInteractable, _moveZValueAddPressableButtonHoloLens2, null, null, MoveZAddPressed, MoveZAddReleased);
        MRTKButtonListener.AddListener(_moveZValueSubInteractable, _moveZValueSubPressableButtonHoloLens2, null, null, MoveZSubPressed, MoveZSubReleased);
        MRTKButtonListener.AddListener(_rotXValueAddInteractable, _rotXValueAddPressableButtonHoloLens2, null, null, RotXAddPressed, RotXAddReleased);
        MRTKButtonListener.AddListener(_rotXValueSubInteractable, _rotXValueSubPressableButtonHoloLens2, null, null, RotXSubPressed, RotXSubReleased);
        MRTKButtonListener.AddListener(_rotYValueAddInteractable, _rotYValueAddPressableButtonHoloLens2, null, null, RotYAddPressed, RotYAddReleased);
        MRTKButtonListener.AddListener(_rotYValueSubInteractable, _rotYValueSubPressableButtonHoloLens2, null, null, RotYSubPressed, RotYSubReleased);
        MRTKButtonListener.AddListener(_rotZValueAddInteractable, _rotZValueAddPressableButtonHoloLens2, null, null, RotZAddPressed, RotZAddReleased);
        MRTKButtonListener.AddListener(_rotZValueSubInteractable, _rotZValueSubPressableButtonHoloLens2, null, null, RotZSubPressed, RotZSubReleased);
        MRTKButtonListener.AddListener(_scaleXValueAddInteractable, _scaleXValueAddPressableButtonHoloLens2, null, null, ScaleXAddPressed, ScaleXAddReleased);
        MRTKButtonListener.AddListener(_scaleXValueSubInteractable, _scaleXValueSubPressableButtonHoloLens2, null, null, ScaleXSubPressed, ScaleXSubReleased);
        MRTKButtonListener.AddListener(_scaleYValueAddInteractable, _scaleYValueAddPressableButtonHoloLens2, null, null, ScaleYAddPressed, ScaleYAddReleased);
        MRTKButtonListener.AddListener(_scaleYValueSubInteractable, _scaleYValueSubPressableButtonHoloLens2, null, null, ScaleYSubPressed, ScaleYSubReleased);
        MRTKButtonListener.AddListener(_scaleZValueAddInteractable, _scaleZValueAddPressableButtonHoloLens2, null, null, ScaleZAddPressed, ScaleZAddReleased);
        MRTKButtonListener.AddListener(_scaleZValueSubInteractable, _scaleZValueSubPressableButtonHoloLens2, null, null, ScaleZSubPressed, ScaleZSubReleased);
        // Coefficient buttons pass null for the pressed callback, so the step size changes only
        // when the finger lifts.
        MRTKButtonListener.AddListener(_coefficient1Interactable, _coefficient1PressableButtonHoloLens2, null, null, null, Coefficient1Released);
        MRTKButtonListener.AddListener(_coefficient2Interactable, _coefficient2PressableButtonHoloLens2, null, null, null, Coefficient2Released);
        MRTKButtonListener.AddListener(_coefficient3Interactable, _coefficient3PressableButtonHoloLens2, null, null, null, Coefficient3Released);
        MRTKButtonListener.AddListener(_coefficient4Interactable, _coefficient4PressableButtonHoloLens2, null, null, null, Coefficient4Released);

        // Show and Hide react only on release and have no hover feedback.
        MRTKButtonListener.AddListener(_showInteractable, _showPressableButtonHoloLens2, null, null, null, Show);
        MRTKButtonListener.AddListener(_hideInteractable, _hidePressableButtonHoloLens2, null, null, null, Hide);
        // Close is the only button with enter and exit callbacks, which drive its hover images.
        MRTKButtonListener.AddListener(_closeInteractable, _closePressableButtonHoloLens2, OnCloseEnter, OnCloseExit, OnClosePressed, OnCloseReleased);
        // Enabling Follow for half a second lets the solver carry the panel to its follow
        // position; turning it off afterwards leaves the panel fixed in world space. Because the
        // method is async void, this toggle finishes about 0.5 s after Init returns.
        _followFollow.enabled = true;
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        _followFollow.enabled = false;
    }

    /// <summary>
    /// Hover highlight: the Select image is shown and the UnSelect image hidden while a pointer is
    /// over close.
    /// </summary>
    private void OnCloseEnter()
    {
        DisPlayObj(true, _closeSelect);
        DisPlayObj(false, _closeUnSelect);
    }

    /// <summary>
    /// Restores the unhovered look when the pointer leaves close.
    /// </summary>
    private void OnCloseExit()
    {
        DisPlayObj(false, _closeSelect);
        DisPlayObj(true, _closeUnSelect);
    }

    /// <summary>
    /// Only plays the press sound; closing waits for the release so that it can be cancelled.
    /// </summary>
    private void OnClosePressed()
    {
        G_ButtonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// A release counts only while the close button still has focus or is being touched, so a press
    /// that slides off the button does not close the panel. The view hides 245 ms after the release
    /// sound starts, and since the method is async void, other input can still arrive during that
    /// wait.
    /// </summary>
    private async void OnCloseReleased()
    {
        if (!_closeInteractable.HasFocus && !_closePressableButtonHoloLens2.IsTouching)
            return;
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        V_HideThisView();
    }

    /// <summary>
    /// Records the choice in envMoveData.display so it is saved with the other adjustments, shows
    /// the entity named by displayEnvEntityName, and flips the Show and Hide images so Show appears
    /// selected.
    /// </summary>
    private void Show()
    {
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        envMoveData.display = true;
        E_DisplayEntity(true, displayEnvEntityName);
        DisPlayObj(true, _showSelect);
        DisPlayObj(false, _showUnSelect);
        DisPlayObj(true, _hideUnSelect);
        DisPlayObj(false, _hideSelect);
    }

    /// <summary>
    /// Mirror of Show: clears the display flag, hides the named entity and makes Hide appear
    /// selected.
    /// </summary>
    private void Hide()
    {
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        envMoveData.display = false;
        E_DisplayEntity(false, displayEnvEntityName);
        DisPlayObj(false, _showSelect);
        DisPlayObj(true, _showUnSelect);
        DisPlayObj(false, _hideUnSelect);
        DisPlayObj(true, _hideSelect);
    }

    /// <summary>
    /// Clears every coefficient highlight first and then lights only option 1, so the earlier
    /// selection is undone without being tracked. The step of 100 becomes 0.01 after the division
    /// by 10000, so one tap moves Env 0.01 units or turns it 0.01 degrees.
    /// </summary>
    private void Coefficient1Released()
    {
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        DisPlayObj(false, _coefficient1Select, _coefficient2Select, _coefficient3Select, _coefficient4Select);
        DisPlayObj(true, _coefficient1UnSelect, _coefficient2UnSelect, _coefficient3UnSelect, _coefficient4UnSelect);
        DisPlayObj(true, _coefficient1Select);
        DisPlayObj(false, _coefficient1UnSelect);
        envMoveData.factor = 100;
    }

    /// <summary>
    /// Same pattern as option 1 with a step of 1000, i.e. 0.1 after scaling; one tap on MoveXAdd
    /// takes posx from 0 to 1000 and local x from 0 to 0.1.
    /// </summary>
    private void Coefficient2Released()
    {
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        DisPlayObj(false, _coefficient1Select, _coefficient2Select, _coefficient3Select, _coefficient4Select);
        DisPlayObj(true, _coefficient1UnSelect, _coefficient2UnSelect, _coefficient3UnSelect, _coefficient4UnSelect);
        DisPlayObj(true, _coefficient2Select);
        DisPlayObj(false, _coefficient2UnSelect);
        envMoveData.factor = 1000;
    }

    /// <summary>
    /// Step of 10000, i.e. a whole unit: one tap on ScaleXAdd takes scalex from 10000 to 20000,
    /// doubling the x scale from 1.0 to 2.0.
    /// </summary>
    private void Coefficient3Released()
    {
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        DisPlayObj(false, _coefficient1Select, _coefficient2Select, _coefficient3Select, _coefficient4Select);
        DisPlayObj(true, _coefficient1UnSelect, _coefficient2UnSelect, _coefficient3UnSelect, _coefficient4UnSelect);
        DisPlayObj(true, _coefficient3Select);
        DisPlayObj(false, _coefficient3UnSelect);
        envMoveData.factor = 10000;
    }

    /// <summary>
    /// Largest step, 100000 or 10 units after scaling; with it, a scale decrease from a value at or
    /// below 10.0 is refused by the above-zero test.
    /// </summary>
    private void Coefficient4Released()
    {
        G_ButtonAudioSceneComponent.PlayButtonUnPressAudio();
        DisPlayObj(false, _coefficient1Select, _coefficient2Select, _coefficient3Select, _coefficient4Select);
        DisPlayObj(true, _coefficient1UnSelect, _coefficient2UnSelect, _coefficient3UnSelect, _coefficient4UnSelect);
        DisPlayObj(true, _coefficient4Select);
        DisPlayObj(false, _coefficient4UnSelect);
        envMoveData.factor = 100000;
    }

    /// <summary>
    /// Copies each incoming field into the existing envMoveData instead of replacing the reference,
    /// so a holder of the object from GetMoveData sees the new values. The factor is then matched
    /// against the four known steps to relight its button; any other value is kept but leaves the
    /// coefficient images as they were. The matching coefficient handler and Show or Hide also play
    /// the release sound and assign the same values again. ChangeEnvPos and UpdateUI are not called
    /// here, so the transform and labels catch up only on their next call.
    /// </summary>
    [AddListenerEvent]
    private void SetMoveData(EnvMoveData data)
    {
        this.envMoveData.posx = data.posx;
        this.envMoveData.posy = data.posy;
        this.envMoveData.posz = data.posz;
        this.envMoveData.rotx = data.rotx;
        this.envMoveData.roty = data.roty;
        this.envMoveData.rotz = data.rotz;
        this.envMoveData.scalex = data.scalex;
        this.envMoveData.scaley = data.scaley;
        this.envMoveData.scalez = data.scalez;
        this.envMoveData.factor = data.factor;
        this.envMoveData.display = data.display;
        if (envMoveData.factor == 100)
        {
            Coefficient1Released();
        }
        else if (envMoveData.factor == 1000)
        {
            Coefficient2Released();
        }
        else if (envMoveData.factor == 10000)
        {
            Coefficient3Released();
        }
        else if (envMoveData.factor == 100000)
        {
            Coefficient4Released();
        }
        // Show or Hide pushes the copied display flag out to the named entity and the toggle
        // images.
        if (envMoveData.display)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Returns the live instance rather than a copy, so a caller that changes its fields changes
    /// what Move, UpdateUI and MoveDataSave use.
    /// </summary>
    [AddListenerEvent]
    private EnvMoveData GetMoveData()
    {
        return envMoveData;
    }

    /// <summary>
    /// Hold flags, one per step button. Each Pressed handler registers a task whose callback sets
    /// its flag, and Move adds or subtracts factor for every flag that is set; the Released handler
    /// removes the task and clears the flag. Several can be set at once, so holding MoveXAdd and
    /// RotYSub moves and turns Env in the same call.
    /// </summary>
    private bool moveXAddPressed;
    private bool moveYAddPressed;
    private bool moveZAddPressed;
    private bool moveXSubPressed;
    private bool moveYSubPressed;
    private bool moveZSubPressed;
    private bool rotXAddPressed;
    private bool rotYAddPressed;
    private bool rotZAddPressed;
    private bool rotXSubPressed;
    private bool rotYSubPressed;
    private bool rotZSubPressed;
    private bool scaleXAddPressed;
    private bool scaleYAddPressed;
    private bool scaleZAddPressed;
    private bool scaleXSubPressed;
    private bool scaleYSubPressed;
    private bool scaleZSubPressed;

    /// <summary>
    /// Applies one step for each held button and then pushes the result to the transform and the
    /// labels. It returns at once while E_GetEntityState is false for Env. Opposite flags on one
    /// axis cancel: with MoveXAdd and MoveXSub both held at factor 1000, posx gains 1000 and loses
    /// 1000.
    /// </summary>
    private void Move()
    {
        if (!E_GetEntityState("Env"))
            return;
        if (moveXAddPressed)
        {
            envMoveData.posx += envMoveData.factor;
        }

        if (moveYAddPressed)
        {
            envMoveData.posy += envMoveData.factor;
        }

        if (moveZAddPressed)
        {
            envMoveData.posz += envMoveData.factor;
        }

        if (moveXSubPressed)
        {
            envMoveData.posx -= envMoveData.factor;
        }

        if (moveYSubPressed)
        {
            envMoveData.posy -= envMoveData.factor;
        }

        if (moveZSubPressed)
        {
            envMoveData.posz -= envMoveData.factor;
        }

        if (rotXAddPressed)
        {
            envMoveData.rotx += envMoveData.factor;
        }

        if (rotYAddPressed)
        {
            envMoveData.roty += envMoveData.factor;
        }

        if (rotZAddPressed)
        {
            envMoveData.rotz += envMoveData.factor;
        }

        if (rotXSubPressed)
        {
            envMoveData.rotx -= envMoveData.factor;
        }

        if (rotYSubPressed)
        {
            envMoveData.roty -= envMoveData.factor;
        }

        if (rotZSubPressed)
        {
            envMoveData.rotz -= envMoveData.factor;
        }

        if (scaleXAddPressed)
        {
            envMoveData.scalex += envMoveData.factor;
        }

        if (scaleYAddPressed)
        {
            envMoveData.scaley += envMoveData.factor;
        }

        if (scaleZAddPressed)
        {
            envMoveData.scalez += envMoveData.factor;
        }

        // Scale steps down only while the result stays above zero, so no axis can reach zero or go
        // negative. With scalex 10000 (1.0): factor 1000 gives 9000 (0.9); factor 10000 would give
        // 0, which fails the test, so scale stays 1.0; factor 100000 is refused the same way.
        if (scaleXSubPressed && envMoveData.scalex - envMoveData.factor > 0)
        {
            envMoveData.scalex -= envMoveData.factor;
        }

        if (scaleYSubPressed && envMoveData.scaley - envMoveData.factor > 0)
        {
            envMoveData.scaley -= envMoveData.factor;
        }

        if (scaleZSubPressed && envMoveData.scalez - envMoveData.factor > 0)
        {
            envMoveData.scalez -= envMoveData.factor;
        }

        // Both calls run even when no flag is set, so every pass writes the stored values onto the
        // Env transform and reapplies the display state in UpdateUI.
        ChangeEnvPos();
        UpdateUI();
    }

    /// <summary>
    /// Applies the first step directly, so a short tap moves by exactly one step even if the task
    /// never sets the flag. The task name ScaleXAdd is the key ScaleXAddReleased removes, so the
    /// two strings must stay identical.
    /// </summary>
    private void ScaleXAddPressed()
    {
        envMoveData.scalex += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("ScaleXAdd", 1, 0, null, null, () => scaleXAddPressed = true);
    }

    /// <summary>
    /// Release undoes both parts of the press: the scheduled task and the flag it may already have
    /// set, after which Move stops stepping this axis.
    /// </summary>
    private void ScaleXAddReleased()
    {
        U_RemoveTask("ScaleXAdd");
        scaleXAddPressed = false;
    }

    /// <summary>
    /// Same tap-then-hold pattern as ScaleXAddPressed for the y scale, keyed by ScaleYAdd.
    /// </summary>
    private void ScaleYAddPressed()
    {
        envMoveData.scaley += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("ScaleYAdd", 1, 0, null, null, () => scaleYAddPressed = true);
    }

    private void ScaleYAddReleased()
    {
        U_RemoveTask("ScaleYAdd");
        scaleYAddPressed = false;
    }

    /// <summary>
    /// Same pattern for the z scale, keyed by ScaleZAdd; scale increases have no upper limit.
    /// </summary>
    private void ScaleZAddPressed()
    {
        envMoveData.scalez += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("ScaleZAdd", 1, 0, null, null, () => scaleZAddPressed = true);
    }

    private void ScaleZAddReleased()
    {
        U_RemoveTask("ScaleZAdd");
        scaleZAddPressed = false;
    }

    /// <summary>
    /// Uses the same above-zero test as Move, so the first tap cannot drive scale to zero either;
    /// ChangeEnvPos, UpdateUI and the hold task still run when the step is refused.
    /// </summary>
    private void ScaleXSubPressed()
    {
        if (envMoveData.scalex - envMoveData.factor > 0)
        {
            envMoveData.scalex -= envMoveData.factor;
        }

        ChangeEnvPos();
        UpdateUI();
        U_AddTask("ScaleXSub", 1, 0, null, null, () => scaleXSubPressed = true);
    }

    private void ScaleXSubReleased()
    {
        U_RemoveTask("ScaleXSub");
        scaleXSubPressed = false;
    }

    /// <summary>
    /// Same guarded decrease for the y scale, keyed by ScaleYSub.
    /// </summary>
    private void ScaleYSubPressed()
    {
        if (envMoveData.scaley - envMoveData.factor > 0)
        {
            envMoveData.scaley -= envMoveData.factor;
        }

        ChangeEnvPos();
        UpdateUI();
        U_AddTask("ScaleYSub", 1, 0, null, null, () => scaleYSubPressed = true);
    }

    private void ScaleYSubReleased()
    {
        U_RemoveTask("ScaleYSub");
        scaleYSubPressed = false;
    }

    /// <summary>
    /// Same guarded decrease for the z scale, keyed by ScaleZSub.
    /// </summary>
    private void ScaleZSubPressed()
    {
        if (envMoveData.scalez - envMoveData.factor > 0)
        {
            envMoveData.scalez -= envMoveData.factor;
        }

        ChangeEnvPos();
        UpdateUI();
        U_AddTask("ScaleZSub", 1, 0, null, null, () => scaleZSubPressed = true);
    }

    private void ScaleZSubReleased()
    {
        U_RemoveTask("ScaleZSub");
        scaleZSubPressed = false;
    }

    /// <summary>
    /// Rotation steps have no bounds in either direction; the stored value can grow past 3600000
    /// (360 degrees) and ChangeEnvPos hands the scaled angle straight to localEulerAngles.
    /// </summary>
    private void RotXAddPressed()
    {
        envMoveData.rotx += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("RotXAdd", 1, 0, null, null, () => rotXAddPressed = true);
    }

    private void RotXAddReleased()
    {
        U_RemoveTask("RotXAdd");
        rotXAddPressed = false;
    }

    private void RotYAddPressed()
    {
        envMoveData.roty += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("RotYAdd", 1, 0, null, null, () => rotYAddPressed = true);
    }

    private void RotYAddReleased()
    {
        U_RemoveTask("RotYAdd");
        rotYAddPressed = false;
    }

    private void RotZAddPressed()
    {
        envMoveData.rotz += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("RotZAdd", 1, 0, null, null, () => rotZAddPressed = true);
    }

    private void RotZAddReleased()
    {
        U_RemoveTask("RotZAdd");
        rotZAddPressed = false;
    }

    /// <summary>
    /// Subtracting mirrors RotXAddPressed; at factor 100 one tap takes rotx from 0 to -100, shown
    /// as -0.01.
    /// </summary>
    private void RotXSubPressed()
    {
        envMoveData.rotx -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("RotXSub", 1, 0, null, null, () => rotXSubPressed = true);
    }

    private void RotXSubReleased()
    {
        U_RemoveTask("RotXSub");
        rotXSubPressed = false;
    }


    private void RotYSubPressed()
    {
        envMoveData.roty -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("RotYSub", 1, 0, null, null, () => rotYSubPressed = true);
    }

    private void RotYSubReleased()
    {
        U_RemoveTask("RotYSub");
        rotYSubPressed = false;
    }

    private void RotZSubPressed()
    {
        envMoveData.rotz -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("RotZSub", 1, 0, null, null, () => rotZSubPressed = true);
    }

    private void RotZSubReleased()
    {
        U_RemoveTask("RotZSub");
        rotZSubPressed = false;
    }

    /// <summary>
    /// Position steps are unbounded; at factor 100 one tap takes posx from 0 to 100, shown as 0.01
    /// and applied as local x 0.01 within the Env parent.
    /// </summary>
    private void MoveXAddPressed()
    {
        envMoveData.posx += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("MoveXAdd", 1, 0, null, null, () => moveXAddPressed = true);
    }

    private void MoveXAddReleased()
    {
        U_RemoveTask("MoveXAdd");
        moveXAddPressed = false;
    }

    private void MoveYAddPressed()
    {
        envMoveData.posy += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("MoveYAdd", 1, 0, null, null, () => moveYAddPressed = true);
    }

    private void MoveYAddReleased()
    {
        U_RemoveTask("MoveYAdd");
        moveYAddPressed = false;
    }

    private void MoveZAddPressed()
    {
        envMoveData.posz += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("MoveZAdd", 1, 0, null, null, () => moveZAddPressed = true);
    }

    private void MoveZAddReleased()
    {
        U_RemoveTask("MoveZAdd");
        moveZAddPressed = false;
    }

    /// <summary>
    /// Subtracting mirrors MoveXAddPressed; each task name here must match the one in its Released
    /// handler.
    /// </summary>
    private void MoveXSubPressed()
    {
        envMoveData.posx -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("MoveXSub", 1, 0, null, null, () => moveXSubPressed = true);
    }

    private void MoveXSubReleased()
    {
        U_RemoveTask("MoveXSub");
        moveXSubPressed = false;
    }

    private void MoveYSubPressed()
    {
        envMoveData.posy -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("MoveYSub", 1, 0, null, null, () => moveYSubPressed = true);
    }

    private void MoveYSubReleased()
    {
        U_RemoveTask("MoveYSub");
        moveYSubPressed = false;
    }

    private void MoveZSubPressed()
    {
        envMoveData.posz -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        U_AddTask("MoveZSub", 1, 0, null, null, () => moveZSubPressed = true);
    }

    private void MoveZSubReleased()
    {
        U_RemoveTask("MoveZSub");
        moveZSubPressed = false;
    }

    /// <summary>
    /// Looks up every UI reference by its path from a common root, with Follow as the top object.
    /// The handlers and Init use these fields without null checks, so the paths have to match the
    /// window's hierarchy.
    /// </summary>
    protected override void InitView()
    {
        this.BindUi(ref _followFollow, "Follow");
        this.BindUi(ref _moveXValue, "Follow/Group/Pos/MoveXValue");
        this.BindUi(ref _moveYValue, "Follow/Group/Pos/MoveYValue");
        this.BindUi(ref _moveZValue, "Follow/Group/Pos/MoveZValue");
        this.BindUi(ref _moveXValueAddInteractable, "Follow/Group/Pos/MoveXValueAdd");
        this.BindUi(ref _moveXValueAddPressableButtonHoloLens2, "Follow/Group/Pos/MoveXValueAdd");
        this.BindUi(ref _moveXValueSubInteractable, "Follow/Group/Pos/MoveXValueSub");
        this.BindUi(ref _moveXValueSubPressableButtonHoloLens2, "Follow/Group/Pos/MoveXValueSub");
        this.BindUi(ref _moveYValueAddInteractable, "Follow/Group/Pos/MoveYValueAdd");
        this.BindUi(ref _moveYValueAddPressableButtonHoloLens2, "Follow/Group/Pos/MoveYValueAdd");
        this.BindUi(ref _moveYValueSubInteractable, "Follow/Group/Pos/MoveYValueSub");
        this.BindUi(ref _moveYValueSubPressableButtonHoloLens2, "Follow/Group/Pos/MoveYValueSub");
        this.BindUi(ref _moveZValueAddInteractable, "Follow/Group/Pos/MoveZValueAdd");
        this.BindUi(ref _moveZValueAddPressableButtonHoloLens2, "Follow/Group/Pos/MoveZValueAdd");
        this.BindUi(ref _moveZValueSubInteractable, "Follow/Group/Pos/MoveZValueSub");
        this.BindUi(ref _moveZValueSubPressableButtonHoloLens2, "Follow/Group/Pos/MoveZValueSub");
        this.BindUi(ref _rotXValue, "Follow/Group/Rot/RotXValue");
        this.BindUi(ref _rotYValue, "Follow/Group/Rot/RotYValue");
        this.BindUi(ref _rotZValue, "Follow/Group/Rot/RotZValue");
        this.BindUi(ref _rotXValueAddInteractable, "Follow/Group/Rot/RotXValueAdd");
        this.BindUi(ref _rotXValueAddPressableButtonHoloLens2, "Follow/Group/Rot/RotXValueAdd");
        this.BindUi(ref _rotXValueSubInteractable, "Follow/Group/Rot/RotXValueSub");
        this.BindUi(ref _rotXValueSubPressableButtonHoloLens2, "Follow/Group/Rot/RotXValueSub");
        this.BindUi(ref _rotYValueAddInteractable, "Follow/Group/Rot/RotYValueAdd");
        this.BindUi(ref _rotYValueAddPressableButtonHoloLens2, "Follow/Group/Rot/RotYValueAdd");
        this.BindUi(ref _rotYValueSubInteractable, "Follow/Group/Rot/RotYValueSub");
        this.BindUi(ref _rotYValueSubPressableButtonHoloLens2, "Follow/Group/Rot/RotYValueSub");
        this.BindUi(ref _rotZValueAddInteractable, "Follow/Group/Rot/RotZValueAdd");
        this.BindUi(ref _rotZValueAddPressableButtonHoloLens2, "Follow/Group/Rot/RotZValueAdd");
        this.BindUi(ref _rotZValueSubInteractable, "Follow/Group/Rot/RotZValueSub");
        this.BindUi(ref _rotZValueSubPressableButtonHoloLens2, "Follow/Group/Rot/RotZValueSub");
        this.BindUi(ref _scaleXValue, "Follow/Group/Scale/ScaleXValue");
        this.BindUi(ref _scaleYValue, "Follow/Group/Scale/ScaleYValue");
        this.BindUi(ref _scaleZValue, "Follow/Group/Scale/ScaleZValue");
        this.BindUi(ref _scaleXValueAddInteractable, "Follow/Group/Scale/ScaleXValueAdd");
        this.BindUi(ref _scaleXValueAddPressableButtonHoloLens2, "Follow/Group/Scale/ScaleXValueAdd");
        this.BindUi(ref _scaleXValueSubInteractable, "Follow/Group/Scale/ScaleXValueSub");
        this.BindUi(ref _scaleXValueSubPressableButtonHoloLens2, "Follow/Group/Scale/ScaleXValueSub");
        this.BindUi(ref _scaleYValueAddInteractable, "Follow/Group/Scale/ScaleYValueAdd");
        this.BindUi(ref _scaleYValueAddPressableButtonHoloLens2, "Follow/Group/Scale/ScaleYValueAdd");
        this.BindUi(ref _scaleYValueSubInteractable, "Follow/Group/Scale/ScaleYValueSub");
        this.BindUi(ref _scaleYValueSubPressableButtonHoloLens2, "Follow/Group/Scale/ScaleYValueSub");
        this.BindUi(ref _scaleZValueAddInteractable, "Follow/Group/Scale/ScaleZValueAdd");
        this.BindUi(ref _scaleZValueAddPressableButtonHoloLens2, "Follow/Group/Scale/ScaleZValueAdd");
        this.BindUi(ref _scaleZValueSubInteractable, "Follow/Group/Scale/ScaleZValueSub");
        this.BindUi(ref _scaleZValueSubPressableButtonHoloLens2, "Follow/Group/Scale/ScaleZValueSub");
        // Coefficient and Env option buttons each sit in their own group object next to their
        // Select and UnSelect images, while the close images hang directly under Follow.
        this.BindUi(ref _coefficient1UnSelect, "Follow/Coefficient/CoefficientGroup/Coefficient1/Coefficient1UnSelect");
        this.BindUi(ref _coefficient1Select, "Follow/Coefficient/CoefficientGroup/Coefficient1/Coefficient1Select");
        this.BindUi(ref _coefficient1Interactable, "Follow/Coefficient/CoefficientGroup/Coefficient1/Coefficient1");
        this.BindUi(ref _coefficient1PressableButtonHoloLens2, "Follow/Coefficient/CoefficientGroup/Coefficient1/Coefficient1");
        this.BindUi(ref _coefficient2UnSelect, "Follow/Coefficient/CoefficientGroup/Coefficient2/Coefficient2UnSelect");
        this.BindUi(ref _coefficient2Select, "Follow/Coefficient/CoefficientGroup/Coefficient2/Coefficient2Select");
        this.BindUi(ref _coefficient2Interactable, "Follow/Coefficient/CoefficientGroup/Coefficient2/Coefficient2");
        this.BindUi(ref _coefficient2PressableButtonHoloLens2, "Follow/Coefficient/CoefficientGroup/Coefficient2/Coefficient2");
        this.BindUi(ref _coefficient3UnSelect, "Follow/Coefficient/CoefficientGroup/Coefficient3/Coefficient3UnSelect");
        this.BindUi(ref _coefficient3Select, "Follow/Coefficient/CoefficientGroup/Coefficient3/Coefficient3Select");
        this.BindUi(ref _coefficient3Interactable, "Follow/Coefficient/CoefficientGroup/Coefficient3/Coefficient3");
        this.BindUi(ref _coefficient3PressableButtonHoloLens2, "Follow/Coefficient/CoefficientGroup/Coefficient3/Coefficient3");
        this.BindUi(ref _coefficient4UnSelect, "Follow/Coefficient/CoefficientGroup/Coefficient4/Coefficient4UnSelect");
        this.BindUi(ref _coefficient4Select, "Follow/Coefficient/CoefficientGroup/Coefficient4/Coefficient4Select");
        this.BindUi(ref _coefficient4Interactable, "Follow/Coefficient/CoefficientGroup/Coefficient4/Coefficient4");
        this.BindUi(ref _coefficient4PressableButtonHoloLens2, "Follow/Coefficient/CoefficientGroup/Coefficient4/Coefficient4");
        this.BindUi(ref _showUnSelect, "Follow/Env/Show/ShowUnSelect");
        this.BindUi(ref _showSelect, "Follow/Env/Show/ShowSelect");
        this.BindUi(ref _showInteractable, "Follow/Env/Show/Show");
        this.BindUi(ref _showPressableButtonHoloLens2, "Follow/Env/Show/Show");
        this.BindUi(ref _hideUnSelect, "Follow/Env/Hide/HideUnSelect");
        this.BindUi(ref _hideSelect, "Follow/Env/Hide/HideSelect");
        this.BindUi(ref _hideInteractable, "Follow/Env/Hide/Hide");
        this.BindUi(ref _hidePressableButtonHoloLens2, "Follow/Env/Hide/Hide");
        this.BindUi(ref _closeUnSelect, "Follow/CloseUnSelect");
        this.BindUi(ref _closeSelect, "Follow/CloseSelect");
        this.BindUi(ref _closeInteractable, "Follow/Close");
        this.BindUi(ref _closePressableButtonHoloLens2, "Follow/Close");
    }

    protected override void InitListener()
    {
    }

    /// <summary>
    /// Writes each stored value divided by 10000 into its label; posy 12500 shows 1.25, and float
    /// ToString follows the current culture's number format. The factor switch relights the
    /// matching coefficient button without the release sound the coefficient handlers play; an
    /// unmatched factor leaves the images as they were.
    /// </summary>
    [AddListenerEvent]
    private void UpdateUI()
    {
        _moveXValue.text = (envMoveData.posx / 10000.0f).ToString();
        _moveYValue.text = (envMoveData.posy / 10000.0f).ToString();
        _moveZValue.text = (envMoveData.posz / 10000.0f).ToString();
        _rotXValue.text = (envMoveData.rotx / 10000.0f).ToString();
        _rotYValue.text = (envMoveData.roty / 10000.0f).ToString();
        _rotZValue.text = (envMoveData.rotz / 10000.0f).ToString();
        _scaleXValue.text = (envMoveData.scalex / 10000.0f).ToString();
        _scaleYValue.text = (envMoveData.scaley / 10000.0f).ToString();
        _scaleZValue.text = (envMoveData.scalez / 10000.0f).ToString();
        switch (envMoveData.factor)
        {
            case 100:
                DisPlayObj(false, _coefficient1Select, _coefficient2Select, _coefficient3Select, _coefficient4Select);
                DisPlayObj(true, _coefficient1UnSelect, _coefficient2UnSelect, _coefficient3UnSelect, _coefficient4UnSelect);
                DisPlayObj(true, _coefficient1Select);
                DisPlayObj(false, _coefficient1UnSelect);
                envMoveData.factor = 100;
                break;
            case 1000:
                DisPlayObj(false, _coefficient1Select, _coefficient2Select, _coefficient3Select, _coefficient4Select);
                DisPlayObj(true, _coefficient1UnSelect, _coefficient2UnSelect, _coefficient3UnSelect, _coefficient4UnSelect);
                DisPlayObj(true, _coefficient2Select);
                DisPlayObj(false, _coefficient2UnSelect);
                envMoveData.factor = 1000;
                break;
            case 10000:
                DisPlayObj(false, _coefficient1Select, _coefficient2Select, _coefficient3Select, _coefficient4Select);
                DisPlayObj(true, _coefficient1UnSelect, _coefficient2UnSelect, _coefficient3UnSelect, _coefficient4UnSelect);
                DisPlayObj(true, _coefficient3Select);
                DisPlayObj(false, _coefficient3UnSelect);
                envMoveData.factor = 10000;
                break;
            case 100000:
                DisPlayObj(false, _coefficient1Select, _coefficient2Select, _coefficient3Select, _coefficient4Select);
                DisPlayObj(true, _coefficient1UnSelect, _coefficient2UnSelect, _coefficient3UnSelect, _coefficient4UnSelect);
                DisPlayObj(true, _coefficient4Select);
                DisPlayObj(false, _coefficient4UnSelect);
                envMoveData.factor = 100000;
                break;
        }
        // Shows or hides the entity named jingtl_grp and sets the Show and Hide images to match
        // the flag, so each step also reapplies visibility.
        if (envMoveData.display)
        {
            envMoveData.display = true;
            E_DisplayEntity(true, "jingtl_grp");
            DisPlayObj(true, _showSelect);
            DisPlayObj(false, _showUnSelect);
            DisPlayObj(true, _hideUnSelect);
            DisPlayObj(false, _hideSelect);
        }
        else
        {
            envMoveData.display = false;
            E_DisplayEntity(false, "jingtl_grp");
            DisPlayObj(false, _showSelect);
            DisPlayObj(true, _showUnSelect);
            DisPlayObj(false, _hideUnSelect);
            DisPlayObj(true, _hideSelect);
        }
    }

    /// <summary>
    /// Cached Env transform, looked up on the first ChangeEnvPos call and reused afterwards.
    /// </summary>
    private Transform env;
    /// <summary>
    /// Set once MoveDataLoad has read the file; MoveDataSave writes nothing while it is false.
    /// </summary>
    private bool _moveDataLoaded;

    /// <summary>
    /// Converts the scaled values back to floats and writes them as local position, local Euler
    /// angles and local scale, so they are relative to the Env parent, which FirstScan sets to the
    /// QRCode entity. Example: posx 15000, roty 900000 and scalex 10000 give local x 1.5, a 90
    /// degree turn about y and unit x scale.
    /// </summary>
    [AddListenerEvent]
    private void ChangeEnvPos()
    {
        // The lookup repeats only while the cache is null, i.e. on first use or after Unity
        // destroys the transform, since a destroyed Unity object compares equal to null.
        if (env == null)
        {
            env = E_GetEntity<EntityItem>("Env").transform;
        }

        env.localPosition = new Vector3(envMoveData.posx / 10000.0f, envMoveData.posy / 10000.0f, envMoveData.posz / 10000.0f);
        env.localEulerAngles = new Vector3(envMoveData.rotx / 10000.0f, envMoveData.roty / 10000.0f, envMoveData.rotz / 10000.0f);
        env.localScale = new Vector3(envMoveData.scalex / 10000.0f, envMoveData.scaley / 10000.0f, envMoveData.scalez / 10000.0f);
    }


    /// <summary>
    /// Reparenting Env under QRCode comes first, so the local offsets measured by ChangeEnvPos
    /// start from the code's pose. The data must load before the first Move so the stored
    /// adjustments, not the defaults, are applied. In this file Move is only run here, so held
    /// buttons keep stepping only after a scan has registered the repeating task.
    /// </summary>
    public void FirstScan(string scanContent)
    {
        E_GetEntity<Transform>("Env").SetParent(E_GetEntity<Transform>("QRCode"));
        E_DisplayEntity(true, "Env");
        MoveDataLoad();
        Move();
        U_AddTask("设备移动", 0.5f, 0, null, null, Move);
    }

    /// <summary>
    /// Reads the adjustments for the active scene from a file named after the scene plus
    /// EnvMove.json under device storage. When the file is missing it first writes defaults: zero
    /// offset and rotation and a scale of 10000, i.e. 1.0, since zero would collapse Env; factor
    /// and display keep EnvMoveData's own defaults. The file is then read back in both cases, so a
    /// new file goes through the same parse as an existing one, and the parsed object replaces
    /// envMoveData.
    /// </summary>
    private void MoveDataLoad()
    {
        string moveDataFile = DataFrameComponent.Path_DeviceStorage(false) + "/" + SceneManager.GetActiveScene().name + "EnvMove.json";
        if (!System.IO.File.Exists(moveDataFile))
        {
            Debug.Log("创建新的表:" + moveDataFile);
            envMoveData = new EnvMoveData();
            envMoveData.posx = 0;
            envMoveData.posy = 0;
            envMoveData.posz = 0;
            envMoveData.rotx = 0;
            envMoveData.roty = 0;
            envMoveData.rotz = 0;
            envMoveData.scalex = 10000;
            envMoveData.scaley = 10000;
            envMoveData.scalez = 10000;
            string json = JsonUtility.ToJson(envMoveData, true);
            FileOperationComponent.SaveTextToLoad(DataFrameComponent.Path_DeviceStorage(false), 
                SceneManager.GetActiveScene().name + "EnvMove.json", json);
        }

        envMoveData = JsonUtility.FromJson<EnvMoveData>(FileOperationComponent.GetTextToLoad(DataFrameComponent.Path_DeviceStorage(false), 
            SceneManager.GetActiveScene().name + "EnvMove.json"));
        // Saving becomes possible only after the read; if reading or parsing throws, this line is
        // not reached and the flag stays false.
        _moveDataLoaded = true;
    }

    private void MoveDataSave()
    {
        // Nothing is written before the first scan has loaded the scene's file, so the stored
        // adjustments are not replaced by unloaded data.
        if (!_moveDataLoaded)
            return;
        // The saved copy is written without pretty printing, unlike the default file MoveDataLoad
        // creates; JsonUtility reads both forms.
        string json = JsonUtility.ToJson(envMoveData);
        FileOperationComponent.SaveTextToLoad(DataFrameComponent.Path_DeviceStorage(false), 
            SceneManager.GetActiveScene().name + "EnvMove.json", json);
    }

    /// <summary>
    /// Only FirstScan acts on scans; these IQRCode members have empty bodies, so later scans,
    /// recognition results and raw content do not move Env again.
    /// </summary>
    public void UpdateScan(string scanContent)
    {
    }

    public void IsRecogniszeSucceed(bool isRecogniszeSucceed)
    {
    }

    public void QRContent(string QRContent)
    {
    }

    public override void OnViewHide()
    {
        base.OnViewHide();
        // Adjustments are written whenever the panel is hidden or destroyed after the first scan.
        // Edits survive closing the panel, not only quitting the scene.
        MoveDataSave();
    }

    /// <summary>
    /// Saving on destroy also covers teardown where the view is not hidden first; when both
    /// OnViewHide and this run, the file is written once for each.
    /// </summary>
    public override void OnViewDestroy()
    {
        base.OnViewDestroy();
        MoveDataSave();
    }
}
