/*
 * Marks the next level to play on a map. Four arrays of 30 level objects form one index from 0 to
 * 119. ShowFlag hides every direct child, then shows the first level after the given index that
 * has no points and was never played, and loads its icon into a shared material. Before each new
 * load, and again on destroy, the previous icon texture is detached and unused assets are
 * unloaded.
 */
using UnityEngine;

public class Flags : MonoBehaviour
{
    public Material iconMaterial;
    public GameObject[] location1 = new GameObject[30];
    public GameObject[] location2 = new GameObject[30];
    public GameObject[] location3 = new GameObject[30];
    public GameObject[] location4 = new GameObject[30];
   
    public GameObject this[int index]
    {
        get
        {
            // Index 67 gives location 2 (location3), slot 7. Indexes of 120 and above fall through
            // to null.
            int loc_id = index / 30;
            int lev_id = index % 30;

            switch (loc_id)
            {
                case 0:
                    return location1[lev_id];
                case 1: 
                    return location2[lev_id];
                case 2:
                    return location3[lev_id];
                case 3: 
                    return location4[lev_id];
            }
            return null;
        }
    }

    public void ShowFlag(int loc_lev)
    {
        foreach (Transform i in transform)
            i.gameObject.SetActive(false);

        // The search starts one past loc_lev, so the given level itself is never flagged.
        for(int level = loc_lev + 1; level < 120; level++)
        {
            if (this[level] != null)
            {
                if (APvDZ_Progress.GetLevelPoints(level/30,level%30) <= 0 && APvDZ_Progress.WasPlayed(level/30,level%30) == false)
                {
                    this[level].SetActive(true);
                    if(iconMaterial.mainTexture != null)
                    {
                        iconMaterial.mainTexture = null;
                        Resources.UnloadUnusedAssets();
                    }
                    // The icon name is taken from Briefing.TEXTURE_NAMES by the flag's position
                    // among its siblings, and break stops after the first flag shown.
                    iconMaterial.mainTexture = (Resources.Load("novelty_on_map/icons/"+Briefing.TEXTURE_NAMES[this[level].transform.GetSiblingIndex()],typeof(Texture)) as Texture);
                    break;
                }
            }
        }
    }

    public void OnDestroy()
    {
        if (iconMaterial.mainTexture != null)
        {
            iconMaterial.mainTexture = null;
            Resources.UnloadUnusedAssets();
        }
    }
}
