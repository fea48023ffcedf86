/*
 * Exercises the editor helpers one at a time on hand-built objects: ButtonAdaptationSceneComponent
 * fitting a button to an image and assembling outline, touch, bounds, manipulation and tooltip
 * parts on a target, then averaging positions, particle scaling and camel-case translation. Each
 * test builds its objects directly and checks the components and values the helper leaves behind.
 */
using System.Collections.Generic;
using Microsoft.MixedReality.Toolkit.Input;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
using RenviVel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EditorToolTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts from an emptied engine
        /// with its frame count at zero.
        /// </summary>
        public EditorToolTests() => Engine.Reset();

        private static ButtonAdaptationSceneComponent Tool() => new GameObject("tool").AddComponent<ButtonAdaptationSceneComponent>();

        [Fact]
        public void UIAdaptationSizesPlacesAndNamesTheButtonOverItsImage()
        {
            var tool = Tool();
            tool.image = new GameObject("OkUnSelect").AddComponent<Image>();
            tool.image.rectTransform.rect = new Rect(0, 0, 64, 32);
            tool.image.transform.localPosition = new Vector3(1, 2, 3);
            tool.interactable = new GameObject("Button").AddComponent<Interactable>();
            tool.UIAdaptation();
            var button = tool.interactable.transform;
            // Compared as two-decimal text, so float error under half a hundredth still passes;
            // with a 64 by 32 rect, x and y scale to 2000 and 1000 (31.25 per unit each) and z to
            // 500.
            Assert.Equal(new Vector3(2000, 1000, 500).ToString(), button.localScale.ToString());
            // x and y follow the image, while z goes from 3 to -2.
            Assert.Equal(new Vector3(1, 2, -2).ToString(), button.localPosition.ToString());
            Assert.Equal("Ok", button.name);
            Assert.False(button.Find("BackPlate").gameObject.activeSelf);

            // Both image names, OkUnSelect and OkSelect, must give the button the name Ok.
            tool.image.name = "OkSelect";
            tool.UIAdaptation();
            Assert.Equal("Ok", button.name);
        }

        [Fact]
        public void AssembleSetsUpABareObjectForTouch()
        {
            var tool = Tool();
            var target = tool.target = new GameObject("hazard");
            var bounds = target.AddComponent<BoxCollider>();
            tool.isDrag = true;
            tool.meshOutlineMaterial = new Material();
            tool.Assemble();
            // Five frames (0.1 s at 50 per second) run Start, any awaited delays and Update before
            // the checks.
            Engine.Run(0.1f);
            Assert.Same(tool.meshOutlineMaterial, target.GetComponent<MeshOutline>().OutlineMaterial);
            var events = target.GetComponent<Interactable>().InteractableEvents;
            Assert.IsType<InteractableOnTouchReceiver>(Assert.Single(events).Receiver);
            var box = target.GetComponent<BoundingBox>();
            Assert.Same(target, box.Target);
            Assert.Same(bounds, box.BoundsOverride);
            Assert.False(box.ShowScaleHandles || box.ShowRotationHandleForX || box.ShowRotationHandleForY || box.ShowRotationHandleForZ);
            Assert.NotNull(target.GetComponent<NearInteractionTouchableVolume>());
            Assert.Same(target.transform, target.GetComponent<ObjectManipulator>().HostTransform);
        }

        [Fact]
        public void AssembleAddsOneTooltipAndRefusesAMissingPrefab()
        {
            var tool = Tool();
            tool.target = new GameObject("hazard");
            tool.isToolTip = true;
            // No tooltip prefab is set yet, so Assemble must add nothing.
            tool.Assemble();
            Engine.Run(0.1f);
            Assert.Null(tool.target.GetComponentInChildren<ToolTip>());

            var prefab = new GameObject("tip");
            prefab.AddComponent<ToolTip>();
            prefab.AddComponent<ToolTipConnector>();
            // Taken out of the scene, the prefab is no longer one of its root objects, as a prefab
            // asset isn't.
            Engine.MakeAsset(prefab);
            tool.toolTipPre = prefab;
            tool.toolTipEntityName = "hazardTip";
            tool.content = "灭火器";
            tool.Assemble();
            Engine.Run(0.2f);
            // A second Assemble on the same target must not add another tooltip; counting with
            // inactive children included also catches a hidden duplicate.
            tool.Assemble();
            Engine.Run(0.2f);
            var tips = tool.target.GetComponentsInChildren<ToolTip>(true);
            var tip = Assert.Single(tips);
            Assert.Equal("灭火器", tip.ToolTipText);
            Assert.Same(tool.target, tip.GetComponent<ToolTipConnector>().Target);
            Assert.Equal("hazardTip", tip.GetComponent<EntityItem>().entityName);
        }

        [Fact]
        public void CenterAveragesPositions()
        {
            var a = new GameObject("a").transform;
            var b = new GameObject("b").transform;
            // a stays at the origin, so the mean of (0,0,0) and (2,4,6) is (1,2,3).
            b.position = new Vector3(2, 4, 6);
            var center = new GameObject("center").transform;
            Tool().Center(new List<Transform> { a, b }, center);
            Assert.Equal(new Vector3(1, 2, 3).ToString(), center.position.ToString());
        }

        [Fact]
        public void SetZoomFollowParentMakesEveryParticleSystemScaleWithItsParent()
        {
            var parent = new GameObject("effects");
            var hidden = new GameObject("smoke");
            hidden.transform.SetParent(parent.transform);
            // The inactive child must be changed too, not only the active system.
            hidden.SetActive(false);
            var systems = new[] { parent.AddComponent<ParticleSystem>(), hidden.AddComponent<ParticleSystem>() };
            new GameObject("particles").AddComponent<ParticleSystemSceneComponent>().SetZoomFollowParent();
            Assert.All(systems, p => Assert.Equal(ParticleSystemScalingMode.Hierarchy, p.scalingMode));
        }

        [Fact]
        public void TranslationJoinsWordsInCamelCase()
        {
            var translation = new GameObject("translation").AddComponent<TranslationSceneComponent>();
            // Three words become openMainMenu: the first stays lower case and the later ones get
            // an upper-case first letter.
            translation.content = "open main menu";
            translation.Translation();
            Assert.Equal("openMainMenu", translation.translationContent);
        }
    }
}
