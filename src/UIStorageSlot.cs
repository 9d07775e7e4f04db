/*
 * Ties a UI item slot to one index in a UIItemStorage: it shows and swaps that entry. With no
 * storage set, the offered item is returned unchanged.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
    public int slot;
    public UIItemStorage storage;

    protected override InvGameItem observedItem
    {
        get
        {
            return (this.storage == null) ? null : this.storage.GetItem(this.slot);
        }
    }

    protected override InvGameItem Replace(InvGameItem item)
    {
        return ((this.storage == null) ? item : this.storage.Replace(this.slot, item));
    }
}
