/*
 * Stores only inspector-set vertical and horizontal rotation limits, each as a Vector2 pair.
 */
using UnityEngine;
namespace RenviVel
{
    public class ControllerRotateAngleData : MonoBehaviour
    {
        public Vector2 topAndDownLimit;//上下限制
        public Vector2 leftAndRightLimit;//左右限制
    }
}
