/*
 * Counts enables of every instance in one static counter and requests an interstitial on each
 * enable once that count exceeds ADManager.startAdtime.
 */
using UnityEngine;

public class InertEnable : MonoBehaviour {

	public bool isdelay = false;
    static int intime = 0;
    void OnEnable()
    {
        intime ++;
        if(isdelay){
	
	        Invoke("iv",0.01f);
        }else{
	        iv();
        }
    }
    void iv()
    {
        print(gameObject.name+"==onenable"+intime);
        if(intime>ADManager._instance.startAdtime)
        ADManager._instance.showInsert();
    }

}
