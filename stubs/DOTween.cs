// Stand-in for DOTween (DG.Tweening): a small working replacement with only the members this project calls.
// Tweens are advanced by the engine host through DOTween.Step; a tween made now is first updated on the next step.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { OutExpo, OutBounce, InOutExpo, InOutCirc, OutSine }

	// Rotation interpolates the euler vector straight from start to end, so 0 -> 360 spins once.
	public enum RotateMode { FastBeyond360 }

	public class Tween
	{
		internal UnityEngine.Object target;	// null for tweens with no target (DelayedCall)
		internal bool hasTarget;
		internal float duration, delay, delayElapsed, elapsed;
		internal bool easeSet;
		internal Ease ease;
		internal TweenCallback onStart, onComplete;
		internal Action readStart;	// reads the start value when the delay is over
		internal Action<float> apply;	// sets the value for an eased fraction in [0,1)
		internal Action applyEnd;	// sets the exact end value
		internal bool started, killed, paused;

		// complete: jump to the end value and run OnComplete; otherwise no callbacks.
		public void Kill(bool complete = false)
		{
			if (killed)
				return;
			if (complete)
				Finish();
			else
				DOTween.Remove(this);
		}

		internal bool TargetLost()
		{
			return hasTarget && target == null;
		}

		// One DOTween step for this tween.
		internal void Update(float deltaTime)
		{
			if (TargetLost())
			{
				DOTween.Warn("the tween's target was destroyed; the tween is killed.");
				DOTween.Remove(this);
				return;
			}
			float dt = deltaTime;
			if (!started)
			{
				delayElapsed += dt;
				if (delayElapsed < delay)
					return;
				dt = delayElapsed - delay;
				started = true;
				try
				{
					if (readStart != null) readStart();
					if (onStart != null) onStart();
				}
				catch (Exception e)
				{
					DOTween.WarnThrown(e);
					DOTween.Remove(this);
					return;
				}
				if (killed)
					return;
			}
			elapsed += dt;
			if (elapsed >= duration)
			{
				Finish();
				return;
			}
			try
			{
				if (apply != null) apply(Eval(elapsed / duration));
			}
			catch (Exception e)
			{
				DOTween.WarnThrown(e);
				DOTween.Remove(this);
			}
		}

		// Sets the exact end value, removes the tween and runs OnComplete.
		void Finish()
		{
			DOTween.Remove(this);
			if (TargetLost())
			{
				DOTween.Warn("the tween's target was destroyed; the tween is killed.");
				return;
			}
			try
			{
				if (applyEnd != null) applyEnd();
				if (onComplete != null) onComplete();
			}
			catch (Exception e)
			{
				DOTween.WarnThrown(e);
			}
		}

		float Eval(float t)
		{
			if (!easeSet)
				return t;
			switch (ease)
			{
				case Ease.OutExpo:
					return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				case Ease.OutBounce:
					return Bounce(t);
				case Ease.InOutExpo:
					if (t <= 0f) return 0f;
					if (t >= 1f) return 1f;
					return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
				case Ease.InOutCirc:
					if (t < 0.5f)
						return (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2f;
					float u = 2 - 2 * t;
					return ((float)Math.Sqrt(1 - u * u) + 1f) / 2f;
				case Ease.OutSine:
					return (float)Math.Sin(t * Math.PI / 2);
			}
			return t;
		}

		static float Bounce(float t)
		{
			const float n = 7.5625f, d = 2.75f;
			if (t < 1f / d)
				return n * t * t;
			if (t < 2f / d)
			{
				t -= 1.5f / d;
				return n * t * t + 0.75f;
			}
			if (t < 2.5f / d)
			{
				t -= 2.25f / d;
				return n * t * t + 0.9375f;
			}
			t -= 2.625f / d;
			return n * t * t + 0.984375f;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback callback) where T : Tween
		{
			t.onComplete = callback;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback callback) where T : Tween
		{
			t.onStart = callback;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			t.easeSet = true;
			return t;
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		// Removes every tween; no callbacks run.
		public static void KillAll()
		{
			Clear();
		}

		public static void PauseAll()
		{
			foreach (Tween t in tweens)
				t.paused = true;
		}

		public static void PlayAll()
		{
			foreach (Tween t in tweens)
				t.paused = false;
		}

		// For the engine host: advances every live, unpaused tween by deltaTime.
		internal static void Step(float deltaTime)
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.killed && !t.paused)
					t.Update(deltaTime);
			}
		}

		// For the engine host: drops all tweens for a fresh world.
		internal static void Clear()
		{
			foreach (Tween t in tweens)
				t.killed = true;
			tweens.Clear();
		}

		internal static Tween Add(Tween t)
		{
			tweens.Add(t);
			return t;
		}

		internal static void Remove(Tween t)
		{
			t.killed = true;
			tweens.Remove(t);
		}

		internal static void Warn(string message)
		{
			Debug.Log("DOTween warning: " + message);
		}

		internal static void WarnThrown(Exception e)
		{
			Warn("a tween callback threw " + e.GetType().Name + ": " + e.Message + "; the tween is killed.");
		}

		internal static Tween Make(UnityEngine.Object target, float duration, Action readStart, Action<float> apply, Action applyEnd)
		{
			Tween t = new Tween();
			t.target = target;
			t.hasTarget = (object)target != null;
			t.duration = duration;
			t.readStart = readStart;
			t.apply = apply;
			t.applyEnd = applyEnd;
			return Add(t);
		}
	}

	public static class DOVirtual
	{
		// A zero-duration tween that completes after delay and runs callback as its OnComplete.
		// ignoreTimeScale is accepted but unused: the host's Step gets a single delta.
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Tween t = DOTween.Make(null, 0f, null, null, null);
			t.delay = delay;
			t.onComplete = callback;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * t;
		}

		// A tween of a float that get reads and set writes.
		static Tween Float(UnityEngine.Object target, float endValue, float duration, Func<float> get, Action<float> set)
		{
			float start = endValue;
			return DOTween.Make(target, duration,
				delegate() { start = get(); },
				delegate(float t) { set(start + (endValue - start) * t); },
				delegate() { set(endValue); });
		}

		public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Float(target, endValue, duration, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a));
		}

		public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return Float(target, endValue, duration, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z));
		}

		// A tween of a Vector3 that get reads and set writes.
		static Tween Vector(Transform target, Vector3 endValue, float duration, Func<Vector3> get, Action<Vector3> set)
		{
			Vector3 start = endValue;
			return DOTween.Make(target, duration,
				delegate() { start = get(); },
				delegate(float t) { set(Lerp(start, endValue, t)); },
				delegate() { set(endValue); });
		}

		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, endValue, duration, () => target.localScale, v => target.localScale = v);
		}

		public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			return Vector(target, endValue, duration, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v));
		}

		public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, endValue, duration, () => target.position, v => target.position = v);
		}
	}
}
