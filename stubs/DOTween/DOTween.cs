// Replacement for the DOTween tweening library: DOMove/DOScale tweens and sequences that auto-play on the engine's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>Same order as Holoville.HOTween.EaseType, whose formulas it uses.</summary>
	public enum Ease
	{
		Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart,
		InQuint, OutQuint, InOutQuint,
		InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc,
		InElastic, OutElastic, InOutElastic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	/// <summary>The hidden behaviour that advances the running tweens every frame.</summary>
	internal sealed class DOTweenDriver : MonoBehaviour
	{
		void Update() { DOTween.Advance(Time.deltaTime); }
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenDriver driver;

		public static Sequence Sequence()
		{
			var s = new Sequence();
			Register(s);
			return s;
		}

		internal static void Register(Tween t)
		{
			if (!driver)
			{
				tweens.Clear();
				driver = new GameObject("DOTween").AddComponent<DOTweenDriver>();
			}
			if (tweens.Contains(t)) return;
			t.startFrame = Time.frameCount;
			tweens.Add(t);
		}

		internal static void Unregister(Tween t) { tweens.Remove(t); }

		internal static void Advance(float deltaTime)
		{
			foreach (var t in tweens.ToArray())
			{
				if (t.TargetDestroyed) tweens.Remove(t);
				if (t.TargetDestroyed || t.startFrame >= Time.frameCount) continue;
				t.Goto(t.elapsed + deltaTime);
				if (t.complete) tweens.Remove(t);
			}
		}
	}

	public abstract class Tween
	{
		internal float duration, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal bool speedBased, started, complete;
		internal int startFrame;
		internal Sequence parent;
		internal TweenCallback onComplete;

		internal virtual float Duration { get { return duration; } }
		internal virtual bool TargetDestroyed { get { return false; } }
		internal virtual void Startup() { }
		internal abstract void Render(float time);

		/// <summary>Moves to time t (starting the tween the first time); calls OnComplete at the end.</summary>
		internal void Goto(float t)
		{
			if (!started)
			{
				started = true;
				Startup();
			}
			Render(t);
			elapsed = t;
			if (t < Duration || complete) return;
			complete = true;
			if (onComplete != null) onComplete();
		}
	}

	public abstract class Tweener : Tween
	{
	}

	/// <summary>Moves a transform's world position or local scale in a straight line.</summary>
	internal sealed class TransformTweener : Tweener
	{
		readonly Transform target;
		readonly bool position, snapping;
		readonly Vector3 to;
		Vector3 from;

		internal TransformTweener(Transform target, bool position, Vector3 to, float duration, bool snapping)
		{
			this.target = target;
			this.position = position;
			this.to = to;
			this.duration = duration;
			this.snapping = snapping;
			DOTween.Register(this);
		}

		internal override bool TargetDestroyed { get { return !target; } }

		internal override void Startup()
		{
			if (!target) return;
			from = position ? target.position : target.localScale;
			if (speedBased) duration = duration > 0 ? (to - from).magnitude / duration : 0;
		}

		internal override void Render(float time)
		{
			if (!target) return;
			float e = Holoville.HOTween.Easing.Evaluate((int)ease, duration > 0 ? time / duration : 1, 0, 0);
			var v = (1 - e) * from + e * to;
			if (snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
			if (position) target.position = v;
			else target.localScale = v;
		}
	}

	/// <summary>Tweens placed on a timeline; its length follows the tweens (a speed-based one knows its length once started).</summary>
	public sealed class Sequence : Tween
	{
		internal readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

		internal Sequence() { }

		internal override float Duration
		{
			get { return items.Count == 0 ? 0 : items.Max(i => i.Key + i.Value.Duration); }
		}

		internal override void Render(float time)
		{
			foreach (var i in items.OrderBy(i => i.Key).ToArray())
				if (time >= i.Key && !i.Value.complete) i.Value.Goto(time - i.Key);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new TransformTweener(target, true, endValue, duration, snapping);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new TransformTweener(target, false, endValue, duration, false);
		}
	}

	public static class TweenExtensions
	{
		/// <summary>Tweens already play on their own; this plays again one that is not running (not in a sequence).</summary>
		public static T Play<T>(this T t) where T : Tween
		{
			if (t.parent == null && !t.complete) DOTween.Register(t);
			return t;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		/// <summary>The duration becomes a speed in units per second; the length is worked out when the tween starts.</summary>
		public static T SetSpeedBased<T>(this T t) where T : Tween
		{
			if (!t.started) t.speedBased = true;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		/// <summary>Places the tween at the given time; the sequence then drives it (as in DOTween, a sequenced tween is never speed based).</summary>
		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			DOTween.Unregister(t);
			t.parent = s;
			t.speedBased = false;
			s.items.Add(new KeyValuePair<float, Tween>(atPosition, t));
			return s;
		}
	}
}
