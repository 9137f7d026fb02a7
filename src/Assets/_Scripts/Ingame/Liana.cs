/*
 * Animates a spawned object flying off: big ones rise ever faster, others spin and drift up-left,
 * and each destroys itself after 1.2 unpaused seconds.
 */
using UnityEngine;

public class Liana : MonoBehaviour
{
	float _time = 0;

	public bool isBig = false;

	Vector3 _startPosition = Vector3.zero;

	public void LateUpdate() 
	{
		if(GameLogic.isPause)
		{
			return;
		}

		if(_time == 0f)
		{
			_startPosition = transform.position;
		}

		_time += Time.deltaTime;

		if(isBig)
		{
			// Offset grows as 5·t², so at 1.2 s it is 7.2 cell radii.
			transform.position = _startPosition + new Vector3(0f, 5f*_time)*_time*CONST.CELL_RADIUS; 
		}
		else
		{
			transform.eulerAngles -= Vector3.forward*(Time.deltaTime*60f);
			transform.position = _startPosition + new Vector3(-5f, 5f)*_time*CONST.CELL_RADIUS; 
		}

		if(_time > 1.2f)
		{
			Destroy(gameObject);
		}
	}
}
