/*
 * Turns a flat UI image into a pressable MRTK volume, and a target model into a touchable,
 * highlighted, optionally draggable object with an optional tooltip. UIAdaptation sizes and places
 * the assigned Interactable over the image and names it after the image. Assemble reads the public
 * fields as settings and adds or reuses MeshOutline, Interactable, BoundingBox, a touch volume,
 * ObjectManipulator and a ToolTip on the target. It checks for each component before adding it, so
 * a repeated call reuses what is already there. Center places a transform at the average position
 * of a list.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using RenviVel;
using Microsoft.MixedReality.Toolkit.Input;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using Sirenix.OdinInspector;
using UnityEngine;
using Image = UnityEngine.UI.Image;

public class ButtonAdaptationSceneComponent : SceneComponent
{
    public Interactable interactable;
    public Image image;
    public GameObject target;
    /// <summary>
    /// Used only as the z scale of the Interactable in UIAdaptation; x and y come from the image
    /// size instead.
    /// </summary>
    public float scale = 500;
    public bool isMeshOutline = true;
    public Material meshOutlineMaterial;
    public Material boxMaterial;
    public Material BoxGrabbedMaterial;
    public Material wireframeMaterial;
    public Material handleMaterial;
    public Material handleGrabbedMaterial;
    public bool isDrag;
    public bool isToolTip;
    public GameObject toolTipPre;
    public GameObject toolTipFollowTarget;
    public string toolTipEntityName;
    public string content;

    #region 调整交互按钮自适应

    public void UIAdaptation()
    {
        // Each image dimension is divided by 32 and multiplied by 1000, so a 64 by 32 image gives
        // an x scale of 2000 and a y scale of 1000, with z taken from scale.
        interactable.gameObject.transform.localScale = new Vector3(image.rectTransform.rect.width / 32 * 1000,
            image.rectTransform.rect.height / 32 * 1000, scale);
        // Places the button at the image's local position, offset by -5 on local z.
        interactable.transform.localPosition = image.transform.localPosition + new Vector3(0, 0, -5);
        // Hides the label, back plate and icon children, leaving only the press volume; each named
        // child must exist or Find yields nothing to deactivate.
        interactable.transform.Find("SeeItSayItLabel").gameObject.SetActive(false);
        interactable.transform.Find("BackPlate").gameObject.SetActive(false);
        interactable.transform.Find("IconAndText").gameObject.SetActive(false);
        if (image != null)
        {
            // UnSelect is checked first because removing only Select from a name like PlayUnSelect
            // would leave PlayUn; both PlayUnSelect and PlaySelect become Play.
            if (image.name.Contains("UnSelect"))
            {
                interactable.name = image.name.Replace("UnSelect", "");
            }
            else
            {
                interactable.name = image.name.Replace("Select", "");
            }
        }
    }

    #endregion

    #region 组装自适应

    /// <summary>
    /// Runs as async void, so callers cannot await it, and the steps after each frame wait finish
    /// after the caller has moved on.
    /// </summary>
    public async void Assemble()
    {
        if (isMeshOutline)
        {
            //setup Mesh Outline
            if (!target.GetComponent<MeshOutline>())
            {
                target.AddComponent<MeshOutline>();
                // Waits one frame after adding the component so its Start has run before its
                // properties are set below.
                await UniTask.NextFrame();
            }

            target.GetComponent<MeshOutline>().OutlineMaterial = meshOutlineMaterial;
        }


        //setup Interactable
        if (!target.GetComponent<Interactable>())
        {
            target.AddComponent<Interactable>();
            await UniTask.NextFrame();
        }

        var interactable = target.GetComponent<Interactable>();
        // Clearing first keeps a single touch receiver even when Assemble runs again on the same
        // target.
        interactable.InteractableEvents.Clear();
        interactable.InteractableEvents.Add(new InteractableEvent
        {
            ReceiverType = typeof(InteractableOnTouchReceiver)
        });

        //setup BoundingBox
        if (!target.GetComponent<BoundingBox>())
        {
            target.AddComponent<BoundingBox>();
            await UniTask.NextFrame();
        }

        // The box takes the target's BoxCollider as its bounds, so the target is expected to carry
        // one.
        var boundingBox = target.GetComponent<BoundingBox>();
        //Target
        boundingBox.Target = target;
        //bounds
        boundingBox.BoundsOverride = target.GetComponent<BoxCollider>();
        //Materials brj
        boundingBox.BoxMaterial = boxMaterial;
        boundingBox.BoxGrabbedMaterial = BoxGrabbedMaterial;
        boundingBox.WireframeMaterial = wireframeMaterial;
        boundingBox.HandleMaterial = handleMaterial;
        boundingBox.HandleGrabbedMaterial = handleGrabbedMaterial;

        //Handles
        boundingBox.ScaleHandleSize = 0;
        // With handle sizes of zero and the scale and rotation handles hidden, the bounding box
        // only draws its box and wireframe materials and offers no scaling or rotating.
        boundingBox.RotationHandleSize = 0;
        //ScaleHandles
        boundingBox.ShowScaleHandles = false;
        //RotationHandles
        boundingBox.ShowRotationHandleForX = false;
        boundingBox.ShowRotationHandleForY = false;
        boundingBox.ShowRotationHandleForZ = false;

        //TouchableVolume
        if (!target.GetComponent<NearInteractionTouchableVolume>())
        {
            // Gives the target a near-touch volume so hand touches can reach the
            // InteractableOnTouchReceiver set above.
            target.AddComponent<NearInteractionTouchableVolume>();
        }

        //setup ObjectManipulator
        if (isDrag)
        {
            if (!target.GetComponent<ObjectManipulator>())
            {
                target.AddComponent<ObjectManipulator>();
            }

            // HostTransform is the target itself, so dragging moves the target rather than a
            // parent.
            target.GetComponent<ObjectManipulator>().HostTransform = target.transform;
        }

        if (isToolTip)
        {
            // Returning here leaves the outline, bounding box and other setup already applied.
            if (toolTipPre == null)
            {
                Debug.LogError("提示预制体为空");
                return;
            }

            GameObject toolTipObj;
            // An existing ToolTip under the follow target, or under the target when no follow
            // target is set, is reused; otherwise the prefab is instantiated as a child there.
            if (toolTipFollowTarget != null)
            {
                if (toolTipFollowTarget.transform.GetComponentInChildren<ToolTip>() != null)
                {
                    //获取实例
                    toolTipObj = toolTipFollowTarget.transform.GetComponentInChildren<ToolTip>().gameObject;
                }
                else
                {
                    toolTipObj = GameObject.Instantiate(toolTipPre, toolTipFollowTarget.transform);
                }
            }
            else
            {
                if (target.transform.GetComponentInChildren<ToolTip>() != null)
                {
                    //获取实例
                    toolTipObj = target.transform.GetComponentInChildren<ToolTip>().gameObject;
                }
                else
                {
                    toolTipObj = GameObject.Instantiate(toolTipPre, target.transform);
                }
            }

            // Waits 0.1 seconds before reaching into the tooltip's Pivot/ContentParent children,
            // which must exist at these paths.
            await UniTask.Delay(TimeSpan.FromSeconds(0.1));
            //背景的缩放
            toolTipObj.transform.Find("Pivot/ContentParent/TipBackground").localScale =
                new Vector3(0.114185f, 0.02497678f, 1);
            toolTipObj.transform.Find("Pivot/ContentParent/").localPosition = new Vector3(0, -0.1f, 0);
            if (toolTipObj == null)
            {
                Debug.LogError("提示未正确实例化为空");
                return;
            }

            ToolTip tooltip = toolTipObj.GetComponent<ToolTip>();
            ToolTipConnector connector = toolTipObj.GetComponent<ToolTipConnector>();
            // The connector line points at the same object the tooltip was parented under: the
            // follow target when set, the target otherwise.
            if (toolTipFollowTarget == null)
            {
                //连线目标
                connector.Target = target;
            }
            else
            {
                connector.Target = toolTipFollowTarget;
            }

            tooltip.ToolTipText = content;
            // Adds an EntityItem if missing, then gives both the object and its EntityItem the
            // name toolTipEntityName.
            if (toolTipObj.GetComponent<EntityItem>() == false)
            {
                toolTipObj.AddComponent<EntityItem>();
            }

            toolTipObj.name = toolTipEntityName;
            toolTipObj.GetComponent<EntityItem>().entityName = toolTipEntityName;
        }
    }

    #endregion

    #region 生命周期

    public override void StartComponent()
    {
    }

    public override void EndComponent()
    {
    }

    #endregion

    #region 其他方法

    /// <summary>
    /// Sums world positions and divides by the count, so (0,0,0) and (2,4,0) place target at
    /// (1,2,0); obj must not be empty, and the target parameter hides the field of the same name.
    /// </summary>
    public void Center(List<Transform> obj, Transform target)
    {
        var tempCenter = Vector3.zero;
        foreach (Transform tempObj in obj)
        {
            tempCenter += tempObj.position;
        }

        target.transform.position = tempCenter / obj.Count;
    }

    #endregion
}
