/*
 * Scales the background to the cell size and unloads unused assets. It then loads scene 02_game
 * additively and destroys toDestroy once loading finishes.
 */
using UnityEngine;
using System.Collections;

public class BackScale: MonoBehaviour 
{
	public GameObject[] toDestroy;
	
	public void Awake()
	{
		transform.localScale = new Vector3( CONST.CELL_SIZE.x/0.8f, CONST.CELL_SIZE.y/0.8f, 1 );

		Resources.UnloadUnusedAssets();
	}
	
	public IEnumerator Start()
	{
		AsyncOperation async = Application.LoadLevelAdditiveAsync("02_game");
		// Wait until the asynchronous scene fully loads
		yield return async;
		
		foreach ( GameObject o in toDestroy )
			Destroy( o );
	}
}
