/*
 * On start, registers this object's EntityItem, which must exist on it, then hides the QRCode
 * entity; logs on destruction.
 */
using RenviVel;
using QRTracking;
using UnityEngine;

public class QRCodeAddToEntity : MonoBehaviour
{
    private void Start()
    {
        GetComponent<EntityItem>().AddToEntityList();
        EntityFrameComponent.Instance.DisplayEntity(false, "QRCode");
    }
    private void OnDestroy()
    {
        Debug.Log("被摧毁了");
    }
}
