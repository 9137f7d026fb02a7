using UnityEngine;

public class loadingEnable : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Invoked by name, so renaming dispear breaks this; hides the object 2 seconds after
        // Start.
        Invoke("dispear",2);
	}

    void dispear()
    {
        gameObject.SetActive(false);
    }
}
