/*
 * On click, equips one random item from the first InvDatabase's list into the assigned equipment,
 * with random quality and level; nothing happens if equipment is unset or the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    public InvEquipment equipment;

    private void OnClick()
    {
        if (this.equipment != null)
        {
            List<InvBaseItem> items = InvDatabase.list[0].items;
            if (items.Count != 0)
            {
                int qualityLevels = 12;
                int index = UnityEngine.Random.Range(0, items.Count);
                InvBaseItem itemTemplate = items[index];
                // The list position goes in as the first constructor argument, where EquipItems
                // passes the looked-up ID.
                InvGameItem item = new InvGameItem(index, itemTemplate);
                item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityLevels);
                item.itemLevel = NGUITools.RandomRange(itemTemplate.minItemLevel, itemTemplate.maxItemLevel);
                this.equipment.Equip(item);
            }
        }
    }
}
