using UnityEngine;

// The level map behind the map scroll: it follows the scroll along x.
public class LocationMapNew : MonoBehaviour
{
	/// <summary>
	/// value is the local x computed by LevelSelectMenu.ScrollMap; y and z are kept.
	/// </summary>
	public void Scroll(float value)
	{
		Vector3 position = transform.localPosition;
		position.x = value;
		transform.localPosition = position;
	}
}
