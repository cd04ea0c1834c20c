using UnityEngine;

/// <summary>
/// Представляет собой базовый класс для параметров нити трансформации.
/// </summary>
public class GThreadParams
{
    public Vector2 position;
	public Vector2 scale;
	public float rotation;
    public Color color;
}

/// <summary>
/// Представляет собой класс нити трансформации.
/// </summary>
public class GThread
{
	public GameObject obj;
	public Transform transform;
	public SpriteRenderer renderer;

	public GThreadParams from;
	public GThreadParams to;

	public int id;
	public float duration;
	public float delay;
	public float time;
	public bool pause;

	public TRANSITION_TYPE type;

	public Callback onStart;
	public Callback onEnd;
}
