// Replacement for the HOTween tweening plug-in's tweens: ABSTweenComponent (timeline, loops, callbacks), Tweener and Sequence.
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public interface IHOTweenComponent
	{
		void Play();
		void Kill();
		void Complete();
	}

	/// <summary>A timeline of one loop of duration, repeated loops times (-1 = forever); elapsed counts all loops.</summary>
	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		internal float duration, elapsed;
		internal int loops = 1, intId = -1, startFrame;
		internal LoopType loopType;
		internal bool isPlaying, isComplete, isKilled, touched;
		internal Sequence parent;
		internal TweenDelegate.TweenCallback onComplete;

		internal void SetParms(ABSTweenComponentParms parms)
		{
			if (parms == null) return;
			loops = parms.loops == 0 ? 1 : parms.loops;
			loopType = parms.loopType;
			intId = parms.intId;
			onComplete = parms.onComplete;
		}

		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
		internal virtual bool TargetDestroyed { get { return false; } }

		public void Play()
		{
			if (isKilled || isComplete || parent != null || isPlaying) return;
			isPlaying = true;
			startFrame = Time.frameCount;
			HOTween.Register(this);
		}

		/// <summary>Stops for good, without callbacks.</summary>
		public void Kill()
		{
			if (isKilled) return;
			isKilled = true;
			isPlaying = false;
			if (parent != null) parent.items.RemoveAll(i => i.Value == this);
			HOTween.tweens.Remove(this);
		}

		/// <summary>Jumps to the end (the end of the current loop if it loops forever) and calls the callbacks.</summary>
		public void Complete()
		{
			if (isKilled || isComplete) return;
			if (loops < 0) loops = duration > 0 ? (int)(elapsed / duration) + 1 : 1;
			Goto(FullDuration);
			HOTween.tweens.Remove(this);
		}

		internal virtual int KillTarget(object target) { return 0; }

		/// <summary>Moves the timeline to e, rendering each loop crossed on the way; calls OnComplete at the end.</summary>
		internal void Goto(float e)
		{
			e = Math.Max(0, Math.Min(e, FullDuration));
			touched = true;
			if (duration <= 0) Render(0, 0);
			else if (e < elapsed) Render(Local(elapsed), Local(e));
			else
			{
				int first = (int)Math.Floor(elapsed / duration), last = Math.Max(first, (int)Math.Ceiling(e / duration) - 1);
				if (loops > 0) last = Math.Min(last, loops - 1);
				first = Math.Max(Math.Min(first, last), last - 2);
				for (int i = first; i <= last; i++)
				{
					if (i > first && loopType == LoopType.Restart) Rewind();
					Render(Local(Math.Max(elapsed, i * duration), i), Local(Math.Min(e, (i + 1) * duration), i));
				}
			}
			elapsed = e;
			if (e < FullDuration) isComplete = false;
			else if (!isComplete)
			{
				isComplete = true;
				isPlaying = false;
				if (onComplete != null) onComplete();
			}
		}

		float Local(float e) { return Local(e, Math.Max(0, (int)Math.Ceiling(e / duration) - 1)); }

		float Local(float e, int loop)
		{
			float x = Math.Max(0, Math.Min(duration, e - loop * duration));
			return loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - x : x;
		}

		/// <summary>Shows the state at local time to (within one loop), coming from local time from.</summary>
		internal abstract void Render(float from, float to);

		/// <summary>Goes back to the start of the loop before a restart.</summary>
		internal virtual void Rewind() { }
	}

	public class Tweener : ABSTweenComponent
	{
		internal readonly object target;
		readonly List<KeyValuePair<Member, ABSTweenPlugin>> props = new List<KeyValuePair<Member, ABSTweenPlugin>>();
		readonly EaseType easeType;
		readonly float amplitude, period;
		readonly bool isFrom;
		bool started;

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			parms = parms ?? new TweenParms();
			this.target = target;
			this.duration = duration;
			this.isFrom = isFrom;
			SetParms(parms);
			easeType = parms.easeType;
			amplitude = parms.amplitude;
			period = parms.period;
			foreach (var p in parms.props)
			{
				var member = Member.Find(target, p.Key);
				if (member == null) Debug.Log("HOTween: no property or field " + p.Key + " on " + target);
				else props.Add(new KeyValuePair<Member, ABSTweenPlugin>(member, p.Value.Copy()));
			}
			if (isFrom) Render(0, 0);
		}

		internal override bool TargetDestroyed { get { return target is UnityEngine.Object o && !o; } }

		internal override int KillTarget(object t)
		{
			if (!ReferenceEquals(target, t) || isKilled) return 0;
			Kill();
			return 1;
		}

		internal override void Render(float from, float to)
		{
			if (TargetDestroyed) return;
			if (!started)
			{
				started = true;
				foreach (var p in props) p.Value.Begin(p.Key.type, p.Key.get());
			}
			float t = duration > 0 ? to / duration : 1;
			foreach (var p in props)
			{
				int kind = (int)(p.Value.easeType ?? easeType);
				float e = Easing.Evaluate(kind, t, amplitude, duration > 0 ? period / duration : 0);
				p.Key.set(p.Value.Evaluate(isFrom ? 1 - e : e));
			}
		}
	}

	/// <summary>Tweens placed on a timeline; it plays only after Play().</summary>
	public class Sequence : ABSTweenComponent
	{
		internal readonly List<KeyValuePair<float, ABSTweenComponent>> items = new List<KeyValuePair<float, ABSTweenComponent>>();

		public Sequence() : this(null) { }

		public Sequence(SequenceParms p_parms)
		{
			SetParms(p_parms);
			HOTween.Register(this);
		}

		/// <summary>Places the tween at the given time (taking it out of the running tweens); returns the sequence's duration.</summary>
		public float Insert(float p_time, IHOTweenComponent p_twMember)
		{
			var c = (ABSTweenComponent)p_twMember;
			HOTween.tweens.Remove(c);
			if (c.parent != null) c.parent.items.RemoveAll(i => i.Value == c);
			c.parent = this;
			c.isPlaying = false;
			items.Add(new KeyValuePair<float, ABSTweenComponent>(p_time, c));
			duration = Math.Max(duration, p_time + ChildDuration(c));
			return duration;
		}

		public float Append(IHOTweenComponent p_twMember) { return Insert(duration, p_twMember); }

		public float AppendInterval(float p_duration)
		{
			duration += p_duration;
			return duration;
		}

		static float ChildDuration(ABSTweenComponent c) { return c.loops < 0 ? c.duration : c.FullDuration; }

		internal override bool TargetDestroyed { get { return false; } }

		internal override int KillTarget(object target)
		{
			int count = 0;
			foreach (var i in items.ToArray()) count += i.Value.KillTarget(target);
			return count;
		}

		internal override void Render(float from, float to)
		{
			float lo = Math.Min(from, to), hi = Math.Max(from, to);
			var order = to >= from ? items.OrderBy(i => i.Key) : items.OrderByDescending(i => i.Key);
			foreach (var i in order.ToArray())
			{
				if (i.Value.isKilled || i.Key > hi || i.Key + ChildDuration(i.Value) < lo) continue;
				if (to < from && !i.Value.touched) continue;
				i.Value.Goto(to - i.Key);
			}
		}

		internal override void Rewind()
		{
			foreach (var i in items.OrderByDescending(i => i.Key).ToArray())
				if (i.Value.touched && !i.Value.isKilled) i.Value.Goto(0);
		}
	}
}
