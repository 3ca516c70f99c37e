// Replacement for the HOTween tweening plug-in's entry points: HOTween.To/From/Kill/Complete, the parameters and the frame driver.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Plugins.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	/// <summary>The hidden behaviour that advances the running tweens every frame.</summary>
	public sealed class TweenDriver : MonoBehaviour
	{
		void Update() { HOTween.Advance(Time.deltaTime); }
	}
}

namespace Holoville.HOTween
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	public static class HOTween
	{
		internal static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static Core.TweenDriver driver;

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			var t = new Tweener(p_target, p_duration, p_parms, false);
			t.Play();
			return t;
		}

		/// <summary>Sets the properties to the given values at once and tweens them back to their current values.</summary>
		public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
		{
			var t = new Tweener(p_target, p_duration, p_parms, true);
			t.Play();
			return t;
		}

		/// <summary>Stops, without callbacks, every tween on the target (also inside sequences); returns how many.</summary>
		public static int Kill(object p_target)
		{
			int count = 0;
			foreach (var t in tweens.ToArray()) count += t.KillTarget(p_target);
			return count;
		}

		/// <summary>Jumps the tweens with this id to their end and calls their callbacks; returns how many.</summary>
		public static int Complete(int p_intId)
		{
			int count = 0;
			foreach (var t in tweens.ToArray())
			{
				if (t.intId != p_intId || t.isComplete || t.isKilled) continue;
				t.Complete();
				count++;
			}
			return count;
		}

		internal static void Register(ABSTweenComponent t)
		{
			if (!driver)
			{
				tweens.Clear();
				driver = new GameObject("HOTween").AddComponent<Core.TweenDriver>();
			}
			if (!tweens.Contains(t)) tweens.Add(t);
		}

		internal static void Advance(float deltaTime)
		{
			foreach (var t in tweens.ToArray())
			{
				if (t.isKilled || t.isComplete || t.TargetDestroyed)
				{
					tweens.Remove(t);
					continue;
				}
				if (!t.isPlaying || t.startFrame >= Time.frameCount) continue;
				t.Goto(t.elapsed + deltaTime);
				if (t.isComplete) tweens.Remove(t);
			}
		}
	}

	public abstract class ABSTweenComponentParms
	{
		internal int loops = 1;
		internal LoopType loopType;
		internal int intId = -1;
		internal TweenDelegate.TweenCallback onComplete;
	}

	public class TweenParms : ABSTweenComponentParms
	{
		internal readonly List<KeyValuePair<string, ABSTweenPlugin>> props = new List<KeyValuePair<string, ABSTweenPlugin>>();
		internal EaseType easeType = EaseType.Linear;
		internal float amplitude, period;

		public TweenParms Prop(string p_propName, object p_endValOrPlugin) { return Prop(p_propName, p_endValOrPlugin, false); }

		public TweenParms Prop(string p_propName, object p_endValOrPlugin, bool p_isRelative)
		{
			var plugin = p_endValOrPlugin as ABSTweenPlugin ?? new Plugins.Core.PlugValue(p_endValOrPlugin, p_isRelative);
			if (p_isRelative) plugin.isRelative = true;
			props.Add(new KeyValuePair<string, ABSTweenPlugin>(p_propName, plugin));
			return this;
		}

		public TweenParms Ease(EaseType p_easeType) { return Ease(p_easeType, 0, 0); }

		/// <summary>amplitude: Back overshoot or Elastic amplitude; period: Elastic period in seconds.</summary>
		public TweenParms Ease(EaseType p_easeType, float p_amplitude, float p_period)
		{
			easeType = p_easeType;
			amplitude = p_amplitude;
			period = p_period;
			return this;
		}

		/// <summary>-1 loops forever.</summary>
		public TweenParms Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			loopType = p_loopType;
			return this;
		}

		public TweenParms IntId(int p_intId)
		{
			intId = p_intId;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = p_function;
			return this;
		}
	}

	public class SequenceParms : ABSTweenComponentParms
	{
		public SequenceParms Loops(int p_loops) { return Loops(p_loops, LoopType.Restart); }

		public SequenceParms Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			loopType = p_loopType;
			return this;
		}

		public SequenceParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = p_function;
			return this;
		}
	}
}
