using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
    public int[] itemIDs;

    private void Start()
    {
        if (((this.itemIDs != null) && (this.itemIDs.Length > 0)) && (this.itemIDs.Length > 0))
        {
            InvEquipment component = base.GetComponent<InvEquipment>();
            if (component == null)
            {
                // An InvEquipment component is added if none exists, so equipping always has a
                // target.
                component = base.gameObject.AddComponent<InvEquipment>();
            }
            int num = 12;
            int index = 0;
            int length = this.itemIDs.Length;
            while (index < length)
            {
                int iD = this.itemIDs[index];
                InvBaseItem itemTemplate = InvDatabase.FindByID(iD);
                if (itemTemplate != null)
                {
                    InvGameItem item = new InvGameItem(iD, itemTemplate);
                    // Random.Range excludes the maximum for ints, so quality falls in 0..11.
                    item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, num);
                    item.itemLevel = NGUITools.RandomRange(itemTemplate.minItemLevel, itemTemplate.maxItemLevel);
                    component.Equip(item);
                }
                else
                {
                    // Unknown IDs are logged and skipped, and the remaining items still equip.
                    UnityEngine.Debug.LogWarning("Can't resolve the item ID of " + iD);
                }
                index++;
            }
        }
        // This runs even for a null or empty list, so the component never lingers.
        UnityEngine.Object.Destroy(this);
    }
}
