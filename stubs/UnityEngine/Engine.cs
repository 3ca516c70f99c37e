// The stand-in's own frame loop (not a Unity type): the host steps it, and each step sends Start and
// Update, resumes the coroutines whose wait is over and runs the Invokes that are due. Time.deltaTime
// and Time.time come from it; Debug.Log writes to its log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		/// <summary>The length of one frame for Run.</summary>
		public static float FrameLength = 1f / 30f;
		public static float CurrentTime { get; private set; }
		public static float DeltaTime { get; private set; }
		public static int FrameCount { get; private set; }

		/// <summary>What the game logged (Debug.Log and the device stand-ins), oldest first.</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>Runs one frame of the given length.</summary>
		public static void Step(float seconds)
		{
			DeltaTime = seconds;
			CurrentTime += seconds;
			FrameCount++;
			behaviours.RemoveAll(b => b.destroyed);
			// As Unity's player loop: every Start due this frame runs before the first Update.
			foreach (var b in behaviours.ToList())
			{
				if (b.started || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				b.SendLifeMessage("Start");
			}
			foreach (var b in behaviours.ToList())
			{
				if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) b.SendLifeMessage("Update");
			}
			foreach (var b in behaviours.ToList())
				foreach (var co in b.running.ToList())
					if (co.Ready) co.Advance();
			foreach (var inv in invokes.Where(i => i.due <= CurrentTime).ToList())
			{
				invokes.Remove(inv);
				if (inv.target) inv.target.CallMessage(inv.method, null);
			}
		}

		/// <summary>Runs frames of FrameLength until the given seconds have passed.</summary>
		public static void Run(float seconds)
		{
			const float epsilon = 1e-4f;
			while (seconds > epsilon)
			{
				float step = Math.Min(FrameLength, seconds);
				Step(step);
				seconds -= step;
			}
		}

		/// <summary>Destroys every object and clears time, log, PlayerPrefs and Resources, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToList())
			{
				foreach (var c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			Log.Clear();
			CurrentTime = 0;
			DeltaTime = 0;
			FrameCount = 0;
			PlayerPrefs.Clear();
			Resources.Clear();
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.DeltaTime; } }
		public static float time { get { return Engine.CurrentTime; } }
		public static int frameCount { get { return Engine.FrameCount; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.Add(message == null ? "Null" : message.ToString()); }
		public static void LogException(Exception exception) { Engine.Log.Add("Exception: " + exception); }
	}
}
