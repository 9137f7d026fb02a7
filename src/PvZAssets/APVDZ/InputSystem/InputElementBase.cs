/*
 * A base class for input receivers. Each instance adds itself to the static `all` list in `Awake`
 * and removes itself in `OnDestroy`. `Press` returns the element when it can process input and
 * null otherwise, while `Move` and `Stay` report the same check. `Release`, `OnDisable` and
 * `OnDestroy` all call `Reset`, which subclasses override to clear any gesture state. The default
 * priority is `NO`.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputElementBase : MonoBehaviour
{
    /// <summary>
    /// Shared by every element, and it holds duplicates if `Add` is called twice for the same one;
    /// `Remove` takes out only the first match.
    /// </summary>
    public static List<InputElementBase> all = new List<InputElementBase>();
    public static void Add(InputElementBase inputElement)
    {
        InputElementBase.all.Add(inputElement);
    }

    public static void Remove(InputElementBase inputElement)
    {
        InputElementBase.all.Remove(inputElement);
    }

    public virtual void Awake()
    {
        InputElementBase.Add(this);
    }

    public virtual void OnDestroy()
    {
        InputElementBase.Remove(this);
        Reset();
    }

    public virtual PRIORITY priority
    {
        get { return PRIORITY.NO; }
    }

    protected virtual bool CanProcess()
    {
        // `activeSelf` checks only the object's own active flag, not whether a parent is inactive.
        return enabled == true && gameObject.activeSelf == true;
    }

    public virtual InputElementBase Press(Vector2 position)
    {
        if(!CanProcess() == true)
            return null;

        return this;
    }

    public virtual bool Move(Vector2 position)
    {
        return CanProcess();
    }

    public virtual bool Stay(Vector2 position)
    {
        return CanProcess();
    }

    public virtual void Release(Vector2 position, Vector2 speed)
    {
        Reset();
    }

    public virtual void Reset()
    {
    }

    public virtual void OnDisable()
    {
        Reset();
    }
}
