using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Предоставляет функционал для создания трансформаций над объектами.
/// Включает в себя трансформации перемещения, масштабирования, поворота и альфа-канала.
/// Вызывает соответствующие функции обратного вызова, если таковые назначены в параметрах нити трансформации.
/// </summary>
public static class GTransitions
{
	#region PUBLIC METHODS

	/// <summary>
	/// Инициализирует систему трансформаций.
	/// </summary>
	public static void Init()
	{
		threads = new List<GThread>();
		callbacks = new List<Callback>();
		id = 0;
	}

	/// <summary>
	/// Освобождает все ресурсы, занятые системой трансформаций.
	/// </summary>
	public static void Release()
	{
		threads.Clear();
		callbacks.Clear();
		id = 0;
	}

	/// <summary>
	/// Прерывает все трансформации объекта.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <returns>True - трансформации найдены и прерваны</returns>
	public static bool CancelThread(GameObject obj)
	{
		bool result = false;
		
		for (int i = threads.Count - 1; i >= 0; i--)
		{
			GThread thread = threads[i];
			
			if (thread.obj == obj)
			{
				threads.RemoveAt(i);
				result = true;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Принудительно завершает все трансформации объекта, не дожидаясь их окончания.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <returns>True - трансформации найдены и принудительно завершены</returns>
	public static bool CompleteThread(GameObject obj)
	{
		bool result = false;
		
		for (int i = threads.Count - 1; i >= 0; i--)
		{
			GThread thread = threads[i];
			
			if (thread.obj == obj)
			{
				thread.time = thread.duration + thread.delay;
				result = true;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Ставит или снимает с паузу все трансформации объекта.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="pause">True - поставить трансформации на паузу; Flase - снять с паузы</param>
	public static void PauseThread(GameObject obj, bool pause)
	{
		for (int i = threads.Count - 1; i >= 0; i--)
		{
			GThread thread = threads[i];
			
			if (thread.obj == obj)
			{
				thread.pause = pause;
			}
		}
	}

	/// <summary>
	/// Прерывает одну трансформацию объекта по идентификатору нити.
	/// </summary>
	/// <param name="id">Идентификатор нити трансформации</param>
	/// <returns>True - трансформации найдена и прервана</returns>
	public static bool Cancel(int id)
	{
		bool result = false;
		
		for (int i = threads.Count - 1; i >= 0; i--)
		{
			GThread thread = threads[i];
			
			if (thread.id == id)
			{
				threads.RemoveAt(i);
				result = true;
			}
		}
		
		return result;
	}

	public static void To(GameObject obj, float duration, float delay, GThreadParams transform, TRANSITION_TYPE type, Callback onStart, Callback onEnd)
	{
		id++;

		GThread thread = new GThread();
		thread.obj = obj;
		thread.transform = obj.transform;
		thread.renderer = obj.GetComponent<SpriteRenderer>();
		thread.id = id;
		thread.time = 0;
		thread.duration = duration;
		thread.delay = delay;
		thread.type = type;
		thread.onStart = onStart;
		thread.onEnd = onEnd;
		thread.to = transform;
		thread.pause = false;
		thread.from = new GThreadParams();

		if (type == TRANSITION_TYPE.POSITION)
		{
			thread.from.position = thread.transform.position;
		}
		else if (type == TRANSITION_TYPE.ROTATION)
		{
			thread.from.rotation = thread.transform.rotation.eulerAngles.z;
		}
		else if (type == TRANSITION_TYPE.SCALE)
		{
			thread.from.scale = thread.transform.localScale;
		}
		else if (type == TRANSITION_TYPE.COLOR)
		{
			thread.from.color = thread.renderer.color;
		}
		
		threads.Add(thread);
	}

	/// <summary>
	/// Обновляет состояние системы трансформаций.
	/// </summary>
	public static void Update()
	{
		for (int i = threads.Count - 1; i >= 0; i--)
		{
			GThread thread = threads[i];

			if (thread.pause)
			{
				continue;
			}

			if (thread.obj == null)
			{
				Debug.Log("WARNING: Transition object with id '" + thread.id + "' doesn`t exist!");
				Cancel(thread.id);
				continue;
			}

			thread.time += Time.deltaTime;

			if (thread.time > thread.delay)
			{
				if (thread.onStart != null)
				{
					thread.onStart();
					thread.onStart = null;
				}
				
				GThreadParams interpolatedFrame = new GThreadParams();

				if (thread.time >= thread.duration + thread.delay)
				{
				    interpolatedFrame = thread.to;
				}
				else
				{
					if (thread.type == TRANSITION_TYPE.POSITION)
					{
						interpolatedFrame.position = Vector2.Lerp(thread.from.position, thread.to.position, (thread.time - thread.delay) / thread.duration);
					}
					else if (thread.type == TRANSITION_TYPE.ROTATION)
					{
						interpolatedFrame.rotation = Mathf.LerpAngle(thread.from.rotation, thread.to.rotation, (thread.time - thread.delay) / thread.duration);
					}
					else if (thread.type == TRANSITION_TYPE.SCALE)
					{
						interpolatedFrame.scale = Vector2.Lerp(thread.from.scale, thread.to.scale, (thread.time - thread.delay) / thread.duration);
					}
                    else if (thread.type == TRANSITION_TYPE.COLOR)
                    {
                        interpolatedFrame.color = Color.Lerp(thread.from.color, thread.to.color, (thread.time - thread.delay) / thread.duration);
                    }
				}
			
				if (thread.type == TRANSITION_TYPE.POSITION)
				{
					thread.transform.position = new Vector3(interpolatedFrame.position.x, interpolatedFrame.position.y, thread.transform.position.z);
				}
				else if (thread.type == TRANSITION_TYPE.ROTATION)
				{
                    thread.transform.rotation = Quaternion.Euler(new Vector3(0, 0, interpolatedFrame.rotation));
				}
				else if (thread.type == TRANSITION_TYPE.SCALE)
				{
				    thread.transform.localScale = new Vector3(interpolatedFrame.scale.x, interpolatedFrame.scale.y, thread.transform.localScale.z);
				}
                else if (thread.type == TRANSITION_TYPE.COLOR)
                {
                    thread.renderer.color = interpolatedFrame.color;
                }
			}
		}

		for (int i = threads.Count - 1; i >= 0; i--)
		{
			GThread thread = threads[i];
		
			if (thread.time >= thread.duration + thread.delay)
			{
				if (thread.onEnd != null)
				{
					callbacks.Add(thread.onEnd);
				}
				
				threads.RemoveAt(i);
			}
		}
		
		for (int i = callbacks.Count - 1; i >= 0; i--)
		{
			Callback callback = callbacks[i];
		    if (callback != null) callback();
		}
		
		callbacks.Clear();
	}

	#endregion

	#region PRIVATE FIELDS

	private static List<GThread> threads;
	private static List<Callback> callbacks;
	private static int id;

	#endregion
}
