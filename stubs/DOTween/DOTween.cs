// Stand-in for DOTween (DG.Tweening): tweens on game time with loops, eases, relative ends, sequences and DOKill.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo }

	public enum Ease { Linear, OutQuad, OutCirc }

	public enum RotateMode { Fast, FastBeyond360 }

	public class Tween
	{
		internal UnityEngine.Object m_Target;
		internal float m_Duration, m_Elapsed;
		internal int m_Loops = 1;
		internal LoopType m_LoopType;
		internal Ease m_Ease = Ease.OutQuad;
		internal bool m_Relative, m_Started, m_Playing = true;
		internal TweenCallback m_OnComplete;

		internal float Total => m_Duration * m_Loops;

		internal virtual void Begin() { }
		internal virtual void Apply(float t) { }

		// Puts the tween at elapsed time e (over all loops); the end of the last loop is exact.
		internal void Goto(float e)
		{
			if (!m_Started)
			{
				m_Started = true;
				Begin();
			}
			int loop = m_Duration > 0 ? (int)(e / m_Duration) : 0;
			float t = m_Duration > 0 ? e / m_Duration - loop : 1;
			if (m_Loops >= 0 && e >= Total)
			{
				loop = m_Loops - 1;
				t = 1;
			}
			if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
			{
				t = 1 - t;
			}
			switch (m_Ease)
			{
				case Ease.OutQuad: t = t * (2 - t); break;
				case Ease.OutCirc: t = (float)Math.Sqrt(1 - (t - 1) * (t - 1)); break;
			}
			Apply(t);
		}

		public bool IsPlaying() => m_Playing && DOTween.s_Tweens.Contains(this);

		public void Pause() => m_Playing = false;

		/// <summary>
		/// A finished tween is put back in the list and replayed in this stub. DOTween kills a
		/// tween on completion by default, so Restart on it then does nothing.
		/// </summary>
		public void Restart(bool includeDelay = true)
		{
			m_Elapsed = 0;
			m_Playing = true;
			DOTween.Add(this);
			Goto(0);
		}
	}

	public class Tweener : Tween
	{
		private readonly Func<Vector3> m_Get;
		private readonly Action<Vector3> m_Set;
		private Vector3 m_From, m_To;

		internal Tweener(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration)
		{
			m_Target = target;
			m_Get = get;
			m_Set = set;
			m_To = to;
			m_Duration = duration;
			DOTween.Add(this);
		}

		internal override void Begin()
		{
			m_From = m_Get();
			if (m_Relative)
			{
				m_To += m_From;
			}
		}

		internal override void Apply(float t) => m_Set(m_From + (m_To - m_From) * t);
	}

	public class Sequence : Tween
	{
		private readonly List<Tween> m_Tweens = new List<Tween>();

		internal Sequence()
		{
			m_Ease = Ease.Linear;
			DOTween.Add(this);
		}

		public Sequence Append(Tween tween)
		{
			DOTween.s_Tweens.Remove(tween);
			m_Tweens.Add(tween);
			m_Duration += tween.Total;
			return this;
		}

		internal override void Apply(float t)
		{
			float p = t * m_Duration, start = 0;
			foreach (var tween in m_Tweens)
			{
				if (p < start)
				{
					break;
				}
				tween.Goto(Math.Min(p - start, tween.Total));
				start += tween.Total;
			}
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> s_Tweens = new List<Tween>();
		private static DOTweenDriver s_Driver;

		static DOTween()
		{
			Player.Resetting += () => s_Tweens.Clear();
		}

		public static Sequence Sequence() => new Sequence();

		internal static void Add(Tween tween)
		{
			if (!s_Tweens.Contains(tween))
			{
				s_Tweens.Add(tween);
			}
			if (s_Driver == null)
			{
				s_Driver = new GameObject("DOTween").AddComponent<DOTweenDriver>();
			}
		}

		// Tweens whose target was destroyed stop silently; OnComplete fires after the last loop.
		internal static void Update(float deltaTime)
		{
			foreach (var tween in s_Tweens.ToArray())
			{
				if (!tween.m_Playing || !s_Tweens.Contains(tween))
				{
					continue;
				}
				if (tween.m_Target is object && tween.m_Target == null)
				{
					s_Tweens.Remove(tween);
					continue;
				}
				tween.m_Elapsed += deltaTime;
				tween.Goto(tween.m_Elapsed);
				if (tween.m_Loops >= 0 && tween.m_Elapsed >= tween.Total && s_Tweens.Remove(tween))
				{
					tween.m_OnComplete?.Invoke();
				}
			}
		}
	}

	public class DOTweenDriver : MonoBehaviour
	{
		private void Update() => DOTween.Update(Time.deltaTime);
	}

	public static class TweenSettingsExtensions
	{
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			t.m_Relative = isRelative;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.m_Loops = loops;
			t.m_LoopType = loopType;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.m_Ease = ease;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.m_OnComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// snapping is ignored by every move shortcut in this stub, while DOTween rounds the
		/// tweened values to whole numbers when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 to, float duration, bool snapping = false) =>
			new Tweener(t, () => t.position, v => t.position = v, to, duration);

		// Only x is tweened; y and z keep their current values.
		public static Tweener DOMoveX(this Transform t, float to, float duration, bool snapping = false) =>
			new Tweener(t, () => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z), Vector3.right * to, duration);

		public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration, bool snapping = false) =>
			new Tweener(t, () => t.localPosition, v => t.localPosition = v, to, duration);

		public static Tweener DOScale(this Transform t, Vector3 to, float duration) =>
			new Tweener(t, () => t.localScale, v => t.localScale = v, to, duration);

		public static Tweener DOScale(this Transform t, float to, float duration) => t.DOScale(Vector3.one * to, duration);

		// The Euler angles are interpolated as numbers, so FastBeyond360 keeps every full turn.
		public static Tweener DORotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast) =>
			new Tweener(t, () => t.eulerAngles, v => t.eulerAngles = v, to, duration);

		/// <summary>
		/// complete is ignored here: matching tweens are only removed, never moved to their end and
		/// without OnComplete. DOTween with complete set to true first completes them.
		/// </summary>
		public static int DOKill(this Component target, bool complete = false) => DOTween.s_Tweens.RemoveAll(t => (object)t.m_Target == target);
	}
}
