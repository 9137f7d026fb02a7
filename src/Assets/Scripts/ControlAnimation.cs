/*
 * Caches the Animator in Awake and drives its "isHidden" bool; Toggle inverts the current value,
 * and SetValue does nothing without an Animator.
 */
using UnityEngine;

public class ControlAnimation : MonoBehaviour
{
    protected Animator	_animator;

    public void	Awake()
    {
        _animator	= GetComponent<Animator>();
    }

    public virtual void	Toggle()
    {
        SetValue(!_animator.GetBool("isHidden"));
    }
    public virtual void	SetValue(bool value)
    {
        if (_animator != null) _animator.SetBool("isHidden", value);
    }
}
