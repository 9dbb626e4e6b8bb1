// Stand-in for the DOTween plug-in (DG.Tweening): tweens and sequences run on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, InSine, OutQuad, InOutQuad, OutQuart, InCirc, InOutBounce }

	public enum LoopType { Restart, Yoyo }

	public enum PathType { Linear }

	public enum PathMode { Full3D }

	public enum RotateMode { WorldAxisAdd }

	public abstract class Tween
	{
		internal float duration;
		internal Ease ease = Ease.OutQuad;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool autoKill = true;
		internal bool isPlaying = true;
		internal bool isComplete;
		internal bool killed;
		internal bool nested;
		internal bool started;
		internal float elapsed;
		internal int createdFrame;
		internal TweenCallback onComplete;

		// Reads the start values (done when the tween first plays, or when its sequence reaches it).
		internal abstract void Startup();

		// Sets the target to the value at position seconds into one cycle.
		internal abstract void Goto(float position);

		internal abstract bool TargetDestroyed { get; }

		// Advances a tween that plays on its own; returns false once it is done with.
		internal void Advance(float deltaTime)
		{
			if (!started)
			{
				Startup();
				started = true;
			}
			elapsed += deltaTime;
			if (duration <= 0f || (loops >= 0 && elapsed >= duration * loops))
			{
				int last = Math.Max(loops, 1) - 1;
				Goto(loopType == LoopType.Yoyo && last % 2 == 1 ? 0f : duration);
				isComplete = true;
				isPlaying = false;
				if (onComplete != null)
					onComplete();
				if (autoKill)
					killed = true;
				return;
			}
			int cycle = (int)(elapsed / duration);
			float position = elapsed - cycle * duration;
			if (loopType == LoopType.Yoyo && cycle % 2 == 1)
				position = duration - position;
			Goto(position);
		}

		internal float Eased(float position)
		{
			float t = duration > 0f ? Mathf.Clamp01(position / duration) : 1f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case Ease.OutQuart: return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
				case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
				case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
				default: return t * (2f - t); // OutQuad, DOTween's default ease
			}
		}

		static float OutBounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}

	// A tween of one value of a target object: startup reads where the value is, apply sets it for an eased 0..1.
	public class Tweener : Tween
	{
		internal readonly UnityEngine.Object target;
		readonly Action startup;
		readonly Action<float> apply;

		internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.startup = startup;
			this.apply = apply;
		}

		internal override void Startup() { startup(); }

		internal override void Goto(float position) { apply(Eased(position)); }

		internal override bool TargetDestroyed => target == null;
	}

	public sealed class Sequence : Tween
	{
		readonly List<float> starts = new List<float>();
		readonly List<Tween> parts = new List<Tween>();

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		internal void Add(Tween t)
		{
			t.nested = true;
			starts.Add(duration);
			parts.Add(t);
			// Only the part's single duration is added, and Goto plays it once, so loops set on a
			// part don't play inside this stub's sequence; DOTween counts a nested tween's finite
			// loops in the sequence's length.
			duration += t.duration;
		}

		internal override void Startup() { }

		// Parts not reached yet go back to their start (last first), then the reached ones play in order.
		internal override void Goto(float position)
		{
			float at = Eased(position) * duration;
			for (int i = parts.Count - 1; i >= 0; i--)
			{
				Tween t = parts[i];
				if (at < starts[i] && t.started)
					t.Goto(0f);
			}
			for (int i = 0; i < parts.Count; i++)
			{
				Tween t = parts[i];
				if (at < starts[i])
					continue;
				if (!t.started)
				{
					t.Startup();
					t.started = true;
				}
				t.Goto(Math.Min(at - starts[i], t.duration));
			}
		}

		// Dropped with any of its parts' targets.
		internal override bool TargetDestroyed => parts.Exists(t => t.TargetDestroyed);
	}

	public static class DOTween
	{
		static DOTweenComponent runner;

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		internal static T Add<T>(T t) where T : Tween
		{
			if (runner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenComponent>();
			}
			t.createdFrame = Time.frameCount;
			runner.tweens.Add(t);
			return t;
		}

		internal static void Kill(UnityEngine.Object target)
		{
			if (runner == null)
				return;
			foreach (Tween t in runner.tweens)
			{
				if (t is Tweener tw && ReferenceEquals(tw.target, target))
					t.Kill();
			}
		}

		internal static Tweener To(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
		{
			return Add(new Tweener(target, duration, startup, apply));
		}
	}

	// The hidden object's behaviour that moves every live tween on by the frame's time.
	internal class DOTweenComponent : MonoBehaviour
	{
		internal readonly List<Tween> tweens = new List<Tween>();

		void Update()
		{
			float dt = Time.deltaTime;
			int frame = Time.frameCount;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.killed || t.nested || !t.isPlaying || t.createdFrame == frame)
					continue;
				if (t.TargetDestroyed)
				{
					t.killed = true;
					continue;
				}
				t.Advance(dt);
			}
			tweens.RemoveAll(t => t.killed || t.nested);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
		{
			t.autoKill = autoKillOnCompletion;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Add(t);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (!t.killed && !t.isComplete)
				t.isPlaying = true;
			return t;
		}

		public static void PlayForward(this Tween t)
		{
			t.Play();
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			t.isPlaying = false;
			return t;
		}

		public static void Kill(this Tween t)
		{
			t.killed = true;
			t.isPlaying = false;
		}
	}

	public static class ShortcutExtensions
	{
		// Kills the live tweens of this target.
		public static void DOKill(this Component target)
		{
			DOTween.Kill(target);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			// The snapping argument is ignored here, as in DOLocalMove and DOAnchorPosY; in
			// DOTween, true rounds the tweened values to whole numbers.
			Vector3 from = Vector3.zero;
			return DOTween.To(target, duration, () => from = target.position, t => target.position = Vector3.LerpUnclamped(from, endValue, t));
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			return DOTween.To(target, duration, () => from = target.localPosition, t => target.localPosition = Vector3.LerpUnclamped(from, endValue, t));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			return DOTween.To(target, duration, () => from = target.localScale, t => target.localScale = Vector3.LerpUnclamped(from, endValue, t));
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		// WorldAxisAdd: turns by endValue (Euler degrees) about the world axes, added to the rotation it starts from.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			Quaternion from = Quaternion.identity;
			return DOTween.To(target, duration, () => from = target.rotation, t => target.rotation = Quaternion.Euler(endValue * t) * from);
		}

		// A linear path: from where the target is through each point in turn, at an even speed.
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			return PathTween(target, path, duration, () => target.position, p => target.position = p);
		}

		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			return PathTween(target, path, duration, () => target.localPosition, p => target.localPosition = p);
		}

		static Tweener PathTween(Transform target, Vector3[] path, float duration, Func<Vector3> get, Action<Vector3> set)
		{
			Vector3[] points = new Vector3[path.Length + 1];
			float[] lengths = new float[points.Length];
			Array.Copy(path, 0, points, 1, path.Length);
			return DOTween.To(target, duration, () =>
			{
				points[0] = get();
				for (int i = 1; i < points.Length; i++)
					lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
			}, t =>
			{
				float d = t * lengths[lengths.Length - 1];
				int i = 1;
				while (i < points.Length - 1 && lengths[i] < d)
					i++;
				if (i >= points.Length)
					set(points[0]);
				else
				{
					float seg = lengths[i] - lengths[i - 1];
					set(Vector3.LerpUnclamped(points[i - 1], points[i], seg > 0f ? (d - lengths[i - 1]) / seg : 1f));
				}
			});
		}
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			float from = 0f;
			return DOTween.To(target, duration, () => from = target.color.a, t =>
			{
				Color c = target.color;
				c.a = from + (endValue - from) * t;
				target.color = c;
			});
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			float from = 0f;
			return DOTween.To(target, duration, () => from = target.anchoredPosition.y, t =>
			{
				Vector2 p = target.anchoredPosition;
				p.y = from + (endValue - from) * t;
				target.anchoredPosition = p;
			});
		}
	}
}
