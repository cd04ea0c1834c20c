// Stand-in for HOTween (Holoville.HOTween): a small working replacement with only the members this project calls.
// Tweens set a property or field by reflection; the engine host advances them through HOTween.Step.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	public class Tweener
	{
		readonly object target;
		readonly float duration;
		readonly object endValue;
		readonly Func<object> get;
		readonly Action<object> set;
		Func<float, object> lerp;	// value for a fraction in [0,1], set up when the tween starts
		float elapsed;
		bool started;

		internal Tweener(object target, float duration, string propertyName, object endValue)
		{
			this.target = target;
			this.duration = duration;
			this.endValue = endValue;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			Type type = target.GetType();
			PropertyInfo p = type.GetProperty(propertyName, flags);
			if (p == null)
				throw new ArgumentException("HOTween stand-in: " + type.Name + " has no property '" + propertyName + "'");
			get = delegate() { return p.GetValue(target); };
			set = delegate(object v) { p.SetValue(target, v); };
		}

		internal bool TargetLost()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return (object)o != null && o == null;
		}

		// Advances by dt; returns the time left over once finished, or -1 while still running.
		internal float Advance(float dt)
		{
			if (!started)
			{
				started = true;
				Start();
			}
			elapsed += dt;
			if (elapsed >= duration)
			{
				set(lerp(1f));
				return elapsed - duration;
			}
			set(lerp(elapsed / duration));
			return -1f;
		}

		// Reads the start value now and picks the interpolation for the value types.
		void Start()
		{
			object start = get();
			if (start is Vector3 && endValue is Vector3)
			{
				Vector3 a = (Vector3)start, b = (Vector3)endValue;
				lerp = delegate(float t) { return t >= 1f ? b : a + (b - a) * t; };
			}
			else if (start is Quaternion && endValue is Vector3)
			{
				// A Vector3 end value for a rotation means Euler angles.
				Vector3 a = ((Quaternion)start).eulerAngles, b = (Vector3)endValue;
				lerp = delegate(float t) { return Quaternion.Euler(t >= 1f ? b : a + (b - a) * t); };
			}
			else
				throw new ArgumentException("HOTween stand-in: cannot tween " + (start == null ? "null" : start.GetType().Name) + " to " + (endValue == null ? "null" : endValue.GetType().Name));
		}
	}

	public class SequenceParms
	{
		internal TweenDelegate.TweenCallback onComplete;

		public SequenceParms OnComplete(TweenDelegate.TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}
	}

	public class Sequence
	{
		readonly SequenceParms parms;
		readonly List<Tweener> tweens = new List<Tweener>();
		int index;
		bool playing, done;

		public Sequence(SequenceParms p)
		{
			parms = p;
		}

		// Takes the tween out of the standalone list; appended tweens run one after another.
		public void Append(Tweener t)
		{
			HOTween.standalone.Remove(t);
			tweens.Add(t);
		}

		public void Play()
		{
			if (playing || done)
				return;
			playing = true;
			HOTween.sequences.Add(this);
		}

		// Returns true when the sequence has finished (and ran its OnComplete).
		internal bool Advance(float dt)
		{
			while (index < tweens.Count)
			{
				if (tweens[index].TargetLost())
				{
					HOTween.Warn("the tween's target was destroyed; the sequence is killed.");
					return true;
				}
				dt = tweens[index].Advance(dt);
				if (dt < 0f)
					return false;
				index++;
			}
			done = true;
			if (parms != null && parms.onComplete != null)
				parms.onComplete();
			return true;
		}
	}

	public static class HOTween
	{
		internal static readonly List<Tweener> standalone = new List<Tweener>();
		internal static readonly List<Sequence> sequences = new List<Sequence>();

		// The tween runs standalone from the next step unless it is appended to a Sequence.
		public static Tweener To(object target, float duration, string propertyName, object endValue)
		{
			Tweener t = new Tweener(target, duration, propertyName, endValue);
			standalone.Add(t);
			return t;
		}

		// For the engine host: advances standalone tweens and playing sequences by deltaTime.
		internal static void Step(float deltaTime)
		{
			foreach (Tweener t in standalone.ToArray())
			{
				if (!standalone.Contains(t))
					continue;
				bool finished;
				try
				{
					finished = t.TargetLost();
					if (finished)
						Warn("the tween's target was destroyed; the tween is killed.");
					else
						finished = t.Advance(deltaTime) >= 0f;
				}
				catch (Exception e)
				{
					WarnThrown(e);
					finished = true;
				}
				if (finished)
					standalone.Remove(t);
			}
			foreach (Sequence s in sequences.ToArray())
			{
				if (!sequences.Contains(s))
					continue;
				bool finished;
				try
				{
					finished = s.Advance(deltaTime);
				}
				catch (Exception e)
				{
					WarnThrown(e);
					finished = true;
				}
				if (finished)
					sequences.Remove(s);
			}
		}

		// For the engine host: drops all tweens and sequences for a fresh world.
		internal static void Clear()
		{
			standalone.Clear();
			sequences.Clear();
		}

		internal static void Warn(string message)
		{
			Debug.Log("HOTween warning: " + message);
		}

		internal static void WarnThrown(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Warn(e.GetType().Name + ": " + e.Message + "; the tween is killed.");
		}
	}
}
