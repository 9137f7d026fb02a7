/*
 * Plant slot that adds icon images and a sold-out marker to the foldable slot fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPlantsSlot : ShopPowerupsSlot {
  
    public Image[] icons = null;
    public Image soldOut = null;
   
}
