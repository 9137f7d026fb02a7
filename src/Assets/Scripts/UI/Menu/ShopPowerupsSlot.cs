/*
 * Foldable shop slot base. Foldout forwards this slot's own index to foldoutCallbak, which the
 * owning tab sets in Awake. While the callback is unset, a click does nothing.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ShopPowerupsSlot : ShopCoinsSlot {

    public Image back = null;
    public GameObject[] toDisable = null;
    public Image foldout = null;

    public int index;
    public Action<int> foldoutCallbak = null;

    public void Foldout() {
        if(foldoutCallbak != null) {
            foldoutCallbak.Invoke(index);
        }
    }
}
