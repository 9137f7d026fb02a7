using UnityEngine;

// The level texts of the game scene: allLevels[location][level].
public class AllLevels : MonoBehaviour
{
    public TextAsset introLevel;
    public TextAsset[] location0 = new TextAsset[30];
    public TextAsset[] location1 = new TextAsset[30];
    public TextAsset[] location2 = new TextAsset[30];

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
            }
            return null;
        }
    }
}
