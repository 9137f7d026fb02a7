/*
 * Holds one array of level text assets per location, filled in the scene, and an indexer that
 * turns a location number into its array.
 */
using UnityEngine;

// The level texts of the game scene: allLevels[location][level].
public class AllLevels : MonoBehaviour
{
    public TextAsset introLevel;
    public TextAsset[] location0 = new TextAsset[30];
    public TextAsset[] location1 = new TextAsset[30];
    public TextAsset[] location2 = new TextAsset[30];
    public TextAsset[] location3 = new TextAsset[1]; // the special location: the King

    /// <summary>
    /// Locations 0 to 3 return the stored array itself; any other number returns null, so callers
    /// must check before taking a level from it.
    /// </summary>
    public TextAsset[] this[int location]
    {
        get
        {
            switch (location)
            {
                case 0:
                    return location0;
                case 1:
                    return location1;
                case 2:
                    return location2;
                case 3:
                    return location3;
            }
            return null;
        }
    }
}
