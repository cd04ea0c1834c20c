/*
 * Routes pointer input to InputBase objects. Each frame, Process first sends moves, ups and
 * cancels to focused objects, then raycasts the pointer so the unfocused object under it gets its
 * event, and finally records the world position and its delta. GameManager calls Init when a scene
 * opens, Release when it closes, and Process from Update only while not loading. An object can
 * call SetFocus to keep receiving events after the pointer leaves its collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour {
	public static InputManager Instance;

	//маска слоёв для рейкаста касаний в функции CheckTouch
	public LayerMask touchInputMask;

	//элементы, получившие фокус
	private List<InputBase> focused;

	//позиция пальца пользователя в мировых координатах
	private Vector2 touchPosition;
	private Vector2 prevTouchPosition;
    private Vector2 deltaPosition;

    //блокировка обработки касаний
    private bool lockTouchListener;

    //инстанс
	private void Awake()
	{
		Instance = this;
	}

	//запуск фокусировок
	public void Init()
	{
		// Must run before SetFocus or Release, because the list is created here. It replaces the
		// list without resetting IsFocused on the old entries.
		focused = new List<InputBase>();
        lockTouchListener = false;

		touchPosition = new Vector2();
		prevTouchPosition = new Vector2();
        deltaPosition = new Vector2();
	}

    //замыкание на отключении функции касаний
    public void LockListener(bool _lock)
    {
        lockTouchListener = _lock;
    }

    //снятие фокуса со всех элементов
    public void Release()
    {
        for (int i = 0; i < focused.Count; i++)
            focused[i].IsFocused = false;

        focused.Clear();
        lockTouchListener = false;
    }

    public bool IsListenerLocked()
    {
        return lockTouchListener;
    }

    //получить вектор-позицию
    public Vector2 GetTouchPosition()
    {
        return touchPosition;
    }

    //смещение позиции касания с прошлого кадра
    public Vector2 GetDeltaPosition()
    {
        return deltaPosition;
    }

    //func for focus - фокусирует на нужном элементе
    public void SetFocus(InputBase _focus)
    {
        // Only adds to the list and allows duplicates. IsFocused is not set here, yet focused
        // dispatch requires it to be true.
        focused.Add(_focus);
    }

    //removing focus - убирает фокусировку
    public void RemoveFocus(InputBase _focus)
    {
        // List.Remove drops only the first occurrence.
        focused.Remove(_focus);
    }   

	//проверка касания - высчитывание координат относительного экрана и установка вектор-точки - отправление в функцию Touch(event события, hitposition точка нажатия)
	private void CheckTouch(TouchPhase phase, Vector3 position)
	{
		Vector3 screenPoint = Camera.main.ScreenToWorldPoint(position); //screen to world
		// A zero direction with distance 20 returns the collider under the point, limited to
		// touchInputMask.
		RaycastHit2D hit = Physics2D.Raycast (screenPoint, Vector2.zero, 20, touchInputMask); //raycast

		if (hit.collider != null)
		{
			GameObject gameObject = hit.transform.gameObject; //extract object - элемент сцены, в который попал луч
			// Dispatching with focus false skips objects whose IsFocused is true, so focused
			// objects get events only through FocusedItems.
			InputBase script = gameObject.GetComponent<InputBase>(); //find component script InputBase
                                                                     //ставлю на объект без фокуса
			if (script)
                Touch(script, phase, hit.point, false); //отправить в функцию Touch - установку событий экрана
        }
	}

	//функция обработки событий экрана
    private bool Touch(InputBase input, TouchPhase phase, Vector2 point, bool focus = false)
    {
        bool success = false;
        // When the focus state does not match, no handler runs and the result is false.
        if (input != null && input.IsFocused == focus)
        {
            if (phase == TouchPhase.Began)
                success = input.OnTouchDown(point);

            if (phase == TouchPhase.Ended)
                success = input.OnTouchUp(point);

            // Both Moved and Stationary map to OnTouchMove.
            if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
                success = input.OnTouchMove(point);

            if (phase == TouchPhase.Canceled)
                success = input.OnTouchExit(point);
        }
        return success;
    }

    private void FocusedItems()
    {
        // Began is the default, so a frame with no mouse button or touch dispatches nothing to
        // focused items.
        TouchPhase phase = TouchPhase.Began;
        Vector3 position = new Vector3();
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButton(0))
        {
            if (Input.GetMouseButtonUp(0))
                phase = TouchPhase.Ended;
            else if (Input.GetMouseButton(0))
                phase = TouchPhase.Moved;
            position = Input.mousePosition;
        }

        // When a touch exists, it overrides the mouse values.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            phase = touch.phase;
            position = touch.position;
        }
        // Converted to world space, so focused handlers get the same kind of point as raycast
        // hits.
        position = Camera.main.ScreenToWorldPoint(position);

        // Began never reaches focused items; a press arrives only through the raycast.
        if (phase != TouchPhase.Began)
        {
            // Iterates backwards, so a handler can remove its own focus during the loop without
            // skipping another entry.
            for (int i = focused.Count - 1; i >= 0; i--)
            {
                InputBase input = focused[i];
                Touch(input, phase, position, true);
            }
        }
    }

    //функция, обрабатывающая каждый кадр
	public void Process()
	{
        //отсылка вектор-события
		prevTouchPosition = touchPosition;

        // When locked, the method returns here, so touchPosition and deltaPosition keep their last
        // values.
        if (lockTouchListener)
            return;

        FocusedItems();

		if(Input.GetMouseButtonDown(0))
		    CheckTouch(TouchPhase.Began, Input.mousePosition);
		else if(Input.GetMouseButtonUp(0))
			CheckTouch (TouchPhase.Ended, Input.mousePosition);
            else if(Input.GetMouseButton(0))
			  CheckTouch (TouchPhase.Moved, Input.mousePosition);
        // Follows the mouse every frame even with no button pressed; the first touch overwrites it
        // when present.
        touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		if(Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			CheckTouch(touch.phase, touch.position);
			touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
		}

		// Example: previous (1, 2) and current (1.5, 2) give a delta of (0.5, 0).
		deltaPosition = touchPosition - prevTouchPosition;
	}
}
