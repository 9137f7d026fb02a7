/*
 * Keeps one of two objects in g active, swapping them on Awake and on every touch that begins. cur
 * must be 0 or 1.
 */
using UnityEngine;

public class TestFPS : MonoBehaviour {

    public GameObject[] g;

    public int cur;

	public void Awake () {
        Switch();
	}
	
	public void Update () {
        for (int i = 0; i < Input.touchCount; ++i) {
            if (Input.touches[i].phase == TouchPhase.Began) Switch();
        }
	}

    private void Switch() {
        g[cur].SetActive(true);
        cur = 1 - cur;
        g[cur].SetActive(false);

    }
}
