/*
 * Equips a fixed list of items once at start, then removes this component. Each ID is looked up in
 * InvDatabase. A found template becomes a game item with random quality and level, equipped on an
 * InvEquipment that is added if missing. An unknown ID only logs a warning.
 */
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
            InvEquipment equipment = base.GetComponent<InvEquipment>();
            if (equipment == null)
            {
                equipment = base.gameObject.AddComponent<InvEquipment>();
            }
            // Random.Range with int bounds excludes the upper bound, so quality ranges from 0 to
            // 11.
            int qualityLevels = 12;
            int index = 0;
            int length = this.itemIDs.Length;
            while (index < length)
            {
                int id = this.itemIDs[index];
                InvBaseItem itemTemplate = InvDatabase.FindByID(id);
                if (itemTemplate != null)
                {
                    InvGameItem item = new InvGameItem(id, itemTemplate);
                    item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityLevels);
                    item.itemLevel = NGUITools.RandomRange(itemTemplate.minItemLevel, itemTemplate.maxItemLevel);
                    equipment.Equip(item);
                }
                else
                {
                    UnityEngine.Debug.LogWarning("Can't resolve the item ID of " + id);
                }
                index++;
            }
        }
        // This runs even when itemIDs is null or empty, so the component never stays attached.
        UnityEngine.Object.Destroy(this);
    }
}
