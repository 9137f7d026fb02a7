/*
 * Scrolls the object upward from its local origin at 0.4 units per second and snaps it back once
 * local y passes 11.8.
 */
using UnityEngine;

public class CreditsMove : MonoBehaviour
{
    public void	OnEnable()
    {
        transform.localPosition	= Vector3.zero;
    }

    public void	Update()
    {
        transform.localPosition	+= Vector3.up * Time.deltaTime * 0.4f;

        if (transform.localPosition.y > 11.8f)
        {
            transform.localPosition	= Vector3.zero;
        }
    }
}
