/*
 * Shows one panel of list at a time and disables the button of the shown tab. Awake picks index 0,
 * and each enable switches to defaultIndex when resetOnEnable is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabsAM : MonoBehaviour {
    public int defaultIndex;
    public Button[] butttonList;
    public GameObject[] list;
    public bool resetOnEnable = true;

    public void Select(int index) {
        for (int i = 0; i < list.Length; ++i) {
            list[i].SetActive(i == index);
            // butttonList needs at least as many entries as list.
            butttonList[i].interactable = i != index;
        }
    }

    public void Awake() {
        Select(0);
    }

    public void OnEnable() {
        if (resetOnEnable) Select(defaultIndex);
    }
}
