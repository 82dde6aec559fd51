// Stand-in for DOTween: the tweens, sequences and shortcuts the game's scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback ();

	public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InOutSine, InBack, OutBack }

	public enum LoopType { Restart, Yoyo }

	public abstract class Tween
	{
		const float Epsilon = 0.0001f;

		internal Component target;
		internal object id;
		internal Ease ease = Ease.OutQuad; // DOTween's default
		internal float duration, delay, waited, position;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool started, killed;
		internal TweenCallback onStart, onComplete;
		internal float slot, at = -1f; // in a sequence: where the tween begins, the position last set

		// Seconds over all loops, past the delay.
		internal float Length { get { return duration <= 0f ? 0f : loops < 0 ? float.PositiveInfinity : duration * loops; } }

		// Reads the start value.
		internal virtual void Begin () { }

		// Sets the value for a progress of 0 to 1 through one loop.
		internal abstract void Apply (float progress);

		internal virtual bool Lost () { return target is not null && target == null; }

		internal void Start ()
		{
			started = true;
			Begin ();
			onStart?.Invoke ();
		}

		internal void Advance (float deltaTime)
		{
			if (Lost ()) {
				killed = true;
				return;
			}
			if (!started) {
				waited += deltaTime;
				if (waited < delay - Epsilon)
					return;
				deltaTime = Math.Max (0f, waited - delay);
				Start ();
				if (killed)
					return;
			}
			position += deltaTime;
			Goto (position);
			if (position >= Length - Epsilon) {
				killed = true;
				onComplete?.Invoke ();
			}
		}

		internal void Goto (float time)
		{
			int loop = loops - 1;
			float progress = 1f;
			if (time < Length - Epsilon) {
				loop = (int)(time / duration);
				progress = time / duration - loop;
			}
			Apply (loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - progress : progress);
		}
	}

	public class Tweener : Tween
	{
		internal Action begin;
		internal Action<float> set;

		internal Tweener () { }

		internal override void Begin () { begin (); }
		internal override void Apply (float progress) { set (Eased (progress)); }

		// Robert Penner's formulas.
		float Eased (float t)
		{
			const float c1 = 1.70158f, c3 = c1 + 1f;
			if (t <= 0f || t >= 1f)
				return t <= 0f ? 0f : 1f;
			switch (ease) {
			case Ease.InQuad: return t * t;
			case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
			case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
			case Ease.InOutSine: return -(MathF.Cos (MathF.PI * t) - 1f) / 2f;
			case Ease.InBack: return c3 * t * t * t - c1 * t * t;
			case Ease.OutBack: return 1f + c3 * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
			default: return t;
			}
		}
	}

	// Plays its tweens one after another; its ease is ignored.
	public sealed class Sequence : Tween
	{
		internal List<Tween> items = new List<Tween> ();

		internal override bool Lost () { return items.Exists (item => item.Lost ()); }

		// Later tweens first, so the one at the current time sets the value last; each tween
		// reads its start value when the sequence first reaches it.
		internal override void Apply (float progress)
		{
			float time = progress * duration;
			for (int i = items.Count - 1; i >= 0; i--)
				if (time < items [i].slot && items [i].started)
					Set (items [i], 0f);
			foreach (Tween item in items) {
				if (time >= item.slot) {
					if (!item.started)
						item.Start ();
					Set (item, Math.Min (time - item.slot, item.Length));
				}
			}
		}

		static void Set (Tween item, float time)
		{
			if (item.at != time)
				item.Goto (item.at = time);
		}
	}

	public static class DOTween
	{
		internal static List<Tween> tweens = new List<Tween> ();
		internal static System.Random random = new System.Random (0);

		public static Sequence Sequence () { return Add (new Sequence ()); }
		public static int Kill (object id) { return KillWhere (t => Equals (t.id, id)); }
		internal static T Add<T> (T tween) where T : Tween { tweens.Add (tween); return tween; }

		internal static int KillWhere (Predicate<Tween> match)
		{
			List<Tween> hit = tweens.FindAll (t => !t.killed && match (t));
			hit.ForEach (t => t.killed = true);
			return hit.Count;
		}

		// Tweens made meanwhile (in callbacks) start moving on the next update.
		internal static void Update (float deltaTime)
		{
			foreach (Tween tween in tweens.ToArray ())
				if (!tween.killed)
					tween.Advance (deltaTime);
			tweens.RemoveAll (t => t.killed);
		}

		internal static void Reset ()
		{
			tweens.Clear ();
			random = new System.Random (0);
		}
	}

	public static class ShortcutExtensions
	{
		static Tweener To (Component target, float duration, Action begin, Action<float> set)
		{
			return DOTween.Add (new Tweener { target = target, duration = duration, begin = begin, set = set });
		}

		// Reads the start value as the tween starts; gives the exact end value at the end.
		static Tweener To (Component target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
		{
			Vector3 from = Vector3.zero;
			return To (target, duration, () => from = get (), e => set (e == 1f ? end : from + (end - from) * e));
		}

		public static Tweener DOMove (this Transform target, Vector3 endValue, float duration)
		{
			return To (target, duration, () => target.position, value => target.position = value, endValue);
		}

		public static Tweener DOScale (this Transform target, float endValue, float duration)
		{
			return target.DOScale (Vector3.one * endValue, duration);
		}

		public static Tweener DOScale (this Transform target, Vector3 endValue, float duration)
		{
			return To (target, duration, () => target.localScale, value => target.localScale = value, endValue);
		}

		public static Tweener DORotate (this Transform target, Vector3 endValue, float duration)
		{
			return To (target, duration, () => target.rotation.eulerAngles, value => target.rotation = Quaternion.Euler (value), endValue);
		}

		public static Tweener DOAnchorPos (this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return To (target, duration, () => target.anchoredPosition, value => target.anchoredPosition = snapping ? new Vector2 (MathF.Round (value.x), MathF.Round (value.y)) : value, endValue);
		}

		// The alpha rides on x.
		public static Tweener DOFade (this Image target, float endValue, float duration)
		{
			return To (target, duration, () => new Vector3 (target.color.a, 0f, 0f), value => target.color.a = value.x, new Vector3 (endValue, 0f, 0f));
		}

		// Random offsets per axis, new ones vibrato times a second, shrinking to none at the end;
		// randomness is not used.
		public static Tweener DOShakeScale (this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
		{
			Vector3 from = Vector3.zero, offset = Vector3.zero;
			int step = -1;
			Func<float> jitter = () => (float)DOTween.random.NextDouble () * 2f - 1f;
			return To (target, duration, () => from = target.localScale, e => {
				int now = (int)(e * duration * vibrato);
				if (now != step) {
					step = now;
					offset = new Vector3 (jitter (), jitter (), jitter ());
				}
				target.localScale = e >= 1f ? from : from + offset * (strength * (1f - e));
			}).SetEase (Ease.Linear);
		}

		public static int DOKill (this Component target) { return DOTween.KillWhere (t => ReferenceEquals (t.target, target)); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T> (this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T> (this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetId<T> (this T t, object id) where T : Tween { t.id = id; return t; }
		public static T OnStart<T> (this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T> (this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		// Tweens play on their own; this is only for chains.
		public static T Play<T> (this T t) where T : Tween { return t; }

		// -1 loops forever.
		public static T SetLoops<T> (this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		// The tween leaves the independent ones and plays after the sequence's others, once.
		public static Sequence Append (this Sequence s, Tween t)
		{
			DOTween.tweens.Remove (t);
			if (t.loops < 0)
				t.loops = 1;
			t.slot = s.duration + t.delay;
			s.duration = t.slot + t.Length;
			s.items.Add (t);
			return s;
		}
	}
}
