/*
 * Base for objects that take input from InputManager. Every handler returns false unless a
 * subclass overrides it.
 */
using UnityEngine;

public class InputBase : MonoBehaviour
{
    protected bool focus;
    /// <summary>
    /// Decides which path delivers events: unfocused objects get raycast hits, focused ones get
    /// dispatch from the focus list.
    /// </summary>
    public bool IsFocused
    {
        get { return focus; }
        set { focus = value; }
    }

    public virtual bool OnTouchDown(Vector2 point)
    {
        return false;
    }

    public virtual bool OnTouchUp(Vector2 point)
    {
        return false;
    }
    
    public virtual bool OnTouchMove(Vector2 point)
    {
        return false;
    }

    public virtual bool OnTouchExit(Vector2 point)
    {
        return false;
    }
}
