using UnityEngine;

/// <summary>
/// Предоставляет функционал визуальных эффектов.
/// </summary>
public static class GEffects
{
	#region PUBLIC METHODS

	/// <summary>
	/// Прерывает все трансформации объекта.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <returns>True - трансформации найдены и прерваны</returns>
	public static bool CancelTransition(GameObject obj)
	{
		return GTransitions.CancelThread(obj);
	}

	/// <summary>
	/// Принудительно завершает все трансформации объекта, не дожидаясь их окончания.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <returns>True - трансформации найдены и принудительно завершены</returns>
	public static bool CompleteTransition(GameObject obj)
	{
		return GTransitions.CompleteThread(obj);
	}
	
	/// <summary>
	/// Ставит или снимает с паузу все трансформации объекта.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="pause">True - поставить трансформации на паузу; Flase - снять с паузы</param>
	public static void PauseTransition(GameObject obj, bool pause)
	{
		GTransitions.PauseThread(obj, pause);
	}
	
	/// <summary>
	/// Устанавливает прозрачность объекта
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="alpha">Прозрачность(от 0 до 1)</param>
	public static void SetAlpha(GameObject obj, float alpha)
	{
		SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
		Color color = renderer.color;
		color.a = alpha;
        renderer.color = color;
	}

	/// <summary>
	/// Проявляет объект.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="time">Время трансформации</param>
	/// <param name="delay">Задержка</param>
	/// <param name="onStart">Вызывается при начале трансформации</param>
	/// <param name="onEnd">Вызывается при окончании трансформации</param>
	public static void FadeIn(GameObject obj, float time, float delay = 0, Callback onStart = null, Callback onEnd = null)
	{
		GThreadParams transform = new GThreadParams();
		
		SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
		transform.color = renderer.color;
		transform.color.a = 1;
		
		GTransitions.To(obj, time, delay, transform, TRANSITION_TYPE.COLOR, onStart, onEnd);
	}

	/// <summary>
	/// Затухает объект.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="time">Время трансформации</param>
	/// <param name="delay">Задержка</param>
	/// <param name="onStart">Вызывается при начале трансформации</param>
	/// <param name="onEnd">Вызывается при окончании трансформации</param>
    public static void FadeOut(GameObject obj, float time, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams transform = new GThreadParams();

        SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
        transform.color = renderer.color;
        transform.color.a = 0;

        GTransitions.To(obj, time, delay, transform, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }

	/// <summary>
	/// Высветляет или затухает объект до заданной прозрачности.
	/// </summary>
	/// <param name="obj">Объект</param>
    public static void Fade(GameObject obj, float time, float from, float to, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
        GThreadParams transform = new GThreadParams();

        SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
        Color color = renderer.color;
        color.a = from;
        renderer.color = color;

        transform.color = color;
        transform.color.a = to;

        GTransitions.To(obj, time, delay, transform, TRANSITION_TYPE.COLOR, onStart, onEnd);
    }

	/// <summary>
	/// Перемещает объект в заданную точку по смещению из текущей позиции.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="time">Время трансформации</param>
	/// <param name="dx">Смещение по x</param>
	/// <param name="dy">Смещение по y</param>
    public static void Move(GameObject obj, float time, float dx, float dy, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
		Vector2 position = obj.transform.position;

        GThreadParams transform = new GThreadParams();
        transform.position = new Vector2(position.x + dx, position.y + dy);

		GTransitions.To(obj, time, delay, transform, TRANSITION_TYPE.POSITION, onStart, onEnd);
    }

	/// <summary>
	/// Перемещает объект в заданную точку.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="time">Время трансформации</param>
	/// <param name="x">Координата x позиции</param>
	/// <param name="y">Координата y позиции</param>
	public static void MoveTo(GameObject obj, float time, float x, float y, float delay = 0, Callback onStart = null, Callback onEnd = null)
	{
	    GThreadParams transform = new GThreadParams();
		transform.position = new Vector2(x, y);
		
		GTransitions.To(obj, time, delay, transform, TRANSITION_TYPE.POSITION, onStart, onEnd);
	}

	/// <summary>
	/// Вращает объект на заданный угол относительно текущего.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="time">Время трансформации</param>
	/// <param name="angle">Угол</param>
	public static void Rotate(GameObject obj, float time, float angle, float delay = 0, Callback onStart = null, Callback onEnd = null)
	{
		Quaternion rotation = obj.transform.rotation;
		
		GThreadParams transform = new GThreadParams();
		transform.rotation = rotation.eulerAngles.z + angle;
		
		GTransitions.To(obj, time, delay, transform, TRANSITION_TYPE.ROTATION, onStart, onEnd);
	}

	/// <summary>
	/// Вращает объект на заданный угол.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="time">Время трансформации</param>
	/// <param name="angle">Угол поворота</param>
	public static void RotateTo(GameObject obj, float time, float angle, float delay = 0, Callback onStart = null, Callback onEnd = null)
	{
		GThreadParams transform = new GThreadParams();
		transform.rotation = angle;
		
		GTransitions.To(obj, time, delay, transform, TRANSITION_TYPE.ROTATION, onStart, onEnd);
	}

	/// <summary>
	/// Масштабирует объект на заданную величину относительно его текущего размера.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="time">Время трансформации</param>
	/// <param name="sx">Коэффициент по x</param>
	/// <param name="sy">Коэффициент по y</param>
	public static void Scale(GameObject obj, float time, float sx, float sy, float delay = 0, Callback onStart = null, Callback onEnd = null)
    {
		GThreadParams transform = new GThreadParams();
		transform.scale = new Vector2(obj.transform.localScale.x * sx, obj.transform.localScale.y * sy);

		GTransitions.To(obj, time, delay, transform, TRANSITION_TYPE.SCALE, onStart, onEnd);
    }

	/// <summary>
	/// Показывает объект.
	/// В случае отсутствия времени трансформации показывает объект моментально.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="time">Время трансформации</param>
	/// <param name="callback">Функция обратного вызова при завершении трансформации</param>
	/// <param name="hierarchy">True - осуществляет показ иерархии объекта</param>
	public static void ShowItem(GameObject obj, float time = 0, Callback callback = null, bool hierarchy = false, float delay = 0)
	{
		if (hierarchy)
		{
			SpriteRenderer[] renderers = obj.GetComponentsInChildren<SpriteRenderer>();

			if (time == 0)
			{
				foreach (SpriteRenderer renderer in renderers)
				{
					Color color = renderer.color;
					color.a = 1;
					renderer.color = color;
				}

				if (callback != null) callback();
			}
			else
			{
				bool called = false;

				foreach (SpriteRenderer renderer in renderers)
				{
					Callback onEnd = () => 
					{
						if (!called)
						{
							if (callback != null) callback();
							called = true;
						}
					};
					
					Fade(renderer.gameObject, time, 0, 1, delay,  null, onEnd);
				}
			}
		}
		else
		{
			SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();

			if (time == 0)
			{               
				Color color = renderer.color;
				color.a = 1;
				renderer.color = color;

				if (callback != null) callback();
			}
			else
			{
				Fade(renderer.gameObject, time, 0, 1, delay, null, callback);
			}
		}
	}

	/// <summary>
	/// Скрывает объект.
	/// В случае отсутствия времени трансформации Скрывает объект моментально.
	/// </summary>
	/// <param name="obj">Объект</param>
	/// <param name="time">Время трансформации</param>
	/// <param name="callback">Функция обратного вызова при завершении трансформации</param>
	/// <param name="hierarchy">True - осуществляет скрытие иерархии объекта</param>
	public static void HideItem(GameObject obj, float time = 0, Callback callback = null, bool hierarchy = true)
	{
		if (hierarchy)
		{
			SpriteRenderer[] renderers = obj.GetComponentsInChildren<SpriteRenderer>();

			if (time == 0)
			{
				foreach (SpriteRenderer renderer in renderers)
				{
					Color color = renderer.color;
					color.a = 0;
					renderer.color = color;
				}
				
				if (callback != null) callback();
			}
			else
			{   
				bool called = false;

				foreach (SpriteRenderer renderer in renderers)
				{
					Callback onEnd = () => 
					{
						if (!called)
						{
							if (callback != null) callback();
							called = true;
						}
					};
					
					Fade(renderer.gameObject, time, 1, 0, 0, null, onEnd);
				}   
			}
		}
		else
		{
			SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();

			if (time == 0)
			{               
				Color color = renderer.color;
				color.a = 0;
				renderer.color = color;
				
				if (callback != null) callback();
			}
			else
			{
				Fade(renderer.gameObject, time, 1, 0,  0, null, callback);
			}
		}
	}

	#endregion
}
