/*
 * Reports the visible world-space edges of the main camera by converting the screen corners; each
 * read calls Camera.main again.
 */
using UnityEngine;

public static class GetScreen
{
    public static float left
    {
        get { return Camera.main.ScreenToWorldPoint(Vector3.zero).x; }
    }

    public static float right
    {
        get { return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).x; }
    }

    public static float bottom
    {
        get { return Camera.main.ScreenToWorldPoint(Vector3.zero).y; }
    }

    public static float top
    {
        get { return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).y; }
    }

    public static float width
    {
        // Derived from the edges, for example left -5 and right 5 give a width of 10.
        get { return (right - left); }
    }

    public static float height
    {
        get { return (top - bottom); }
    }
}
