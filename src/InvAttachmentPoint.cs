/*
 * Keeps at most one instance of a prefab, parented under this transform.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
    private GameObject mChild;
    private GameObject mPrefab;
    public InvBaseItem.Slot slot;

    public GameObject Attach(GameObject prefab)
    {
        // Attaching the same prefab again returns the existing child without making a new
        // instance; a different prefab destroys the old child before instantiating the new one.
        if (this.mPrefab != prefab)
        {
            this.mPrefab = prefab;
            if (this.mChild != null)
            {
                UnityEngine.Object.Destroy(this.mChild);
            }
            if (this.mPrefab != null)
            {
                Transform point = base.transform;
                this.mChild = UnityEngine.Object.Instantiate(this.mPrefab, point.position, point.rotation) as GameObject;
                Transform child = this.mChild.transform;
                // Parenting first and then resetting the local values places the child exactly on
                // the point with unit local scale.
                child.parent = point;
                child.localPosition = Vector3.zero;
                child.localRotation = Quaternion.identity;
                child.localScale = Vector3.one;
            }
        }
        return this.mChild;
    }
}
