// Replacement for the HOTween tweening plug-in's value plug-ins: plain values, PlugQuaternion (euler angles), PlugVector3Path.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core
{
	/// <summary>Computes a property's value along a tween; each tween works on its own copy.</summary>
	public abstract class ABSTweenPlugin
	{
		internal bool isRelative;
		internal EaseType? easeType;
		protected Type valueType;

		/// <summary>Called once, when the tween starts, with the property's type and current value.</summary>
		internal virtual void Begin(Type type, object current) { valueType = type; }

		/// <summary>The value at the eased fraction e (0 = start, 1 = end; may overshoot).</summary>
		internal abstract object Evaluate(float e);

		internal ABSTweenPlugin Copy() { return (ABSTweenPlugin)MemberwiseClone(); }

		internal static float[] ToArray(object v)
		{
			switch (v)
			{
				case float f: return new[] { f };
				case int i: return new float[] { i };
				case double d: return new[] { (float)d };
				case Vector2 a: return new[] { a.x, a.y };
				case Vector3 a: return new[] { a.x, a.y, a.z };
				case Color c: return new[] { c.r, c.g, c.b, c.a };
				case Quaternion q: return new[] { q.x, q.y, q.z, q.w };
			}
			throw new ArgumentException("HOTween cannot tween a value of type " + (v == null ? "null" : v.GetType().Name));
		}

		static float At(float[] a, int i) { return i < a.Length ? a[i] : 0; }

		internal static object FromArray(Type type, float[] a)
		{
			if (type == typeof(float)) return a[0];
			if (type == typeof(int)) return (int)Math.Round(a[0]);
			if (type == typeof(double)) return (double)a[0];
			if (type == typeof(Vector2)) return new Vector2(At(a, 0), At(a, 1));
			if (type == typeof(Vector3)) return new Vector3(At(a, 0), At(a, 1), At(a, 2));
			if (type == typeof(Color)) return new Color(At(a, 0), At(a, 1), At(a, 2), a.Length > 3 ? a[3] : 1);
			if (type == typeof(Quaternion))
			{
				float n = (float)Math.Sqrt(a[0] * a[0] + a[1] * a[1] + a[2] * a[2] + a[3] * a[3]);
				return n > 0 ? new Quaternion(a[0] / n, a[1] / n, a[2] / n, a[3] / n) : Quaternion.identity;
			}
			throw new ArgumentException("HOTween cannot tween a property of type " + type.Name);
		}

		/// <summary>(1 - e) * a + e * b, which gives exactly a at 0 and b at 1.</summary>
		internal static float[] Lerp(float[] a, float[] b, float e)
		{
			var r = new float[Math.Max(a.Length, b.Length)];
			for (int i = 0; i < r.Length; i++) r[i] = (1 - e) * At(a, i) + e * At(b, i);
			return r;
		}
	}

	/// <summary>A float, int, Vector2, Vector3, Color or Quaternion end value.</summary>
	internal sealed class PlugValue : ABSTweenPlugin
	{
		readonly object endValue;
		float[] from, to;

		internal PlugValue(object endValue, bool isRelative)
		{
			this.endValue = endValue;
			this.isRelative = isRelative;
		}

		internal override void Begin(Type type, object current)
		{
			base.Begin(type, current);
			from = ToArray(current);
			to = ToArray(endValue);
			if (!isRelative) return;
			var sum = Lerp(from, from, 0);
			for (int i = 0; i < Math.Min(sum.Length, to.Length); i++) sum[i] += to[i];
			to = sum;
		}

		internal override object Evaluate(float e) { return FromArray(valueType, Lerp(from, to, e)); }
	}

	/// <summary>A property or field of the target, found by name (public or not).</summary>
	internal sealed class Member
	{
		internal Type type;
		internal Func<object> get;
		internal Action<object> set;

		internal static Member Find(object target, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var p = t.GetProperty(name, flags);
				if (p != null && p.CanRead && p.CanWrite)
					return new Member { type = p.PropertyType, get = () => p.GetValue(target), set = v => p.SetValue(target, v) };
				var f = t.GetField(name, flags);
				if (f != null)
					return new Member { type = f.FieldType, get = () => f.GetValue(target), set = v => f.SetValue(target, v) };
			}
			return null;
		}
	}
}

namespace Holoville.HOTween.Plugins
{
	using Holoville.HOTween.Plugins.Core;

	/// <summary>Tweens a Quaternion property through its euler angles.</summary>
	public class PlugQuaternion : ABSTweenPlugin
	{
		readonly Vector3 endEuler;
		bool beyond360;
		Vector3 from, to;

		public PlugQuaternion(Vector3 p_endVal) : this(p_endVal, false) { }
		public PlugQuaternion(Vector3 p_endVal, bool p_isRelative)
		{
			endEuler = p_endVal;
			isRelative = p_isRelative;
		}
		public PlugQuaternion(Vector3 p_endVal, EaseType p_easeType, bool p_isRelative) : this(p_endVal, p_isRelative) { easeType = p_easeType; }

		/// <summary>Turns by the literal euler difference (e.g. 0 to 720 spins twice) instead of the shortest way.</summary>
		public PlugQuaternion Beyond360()
		{
			beyond360 = true;
			return this;
		}

		internal override void Begin(Type type, object current)
		{
			base.Begin(type, current);
			from = current is Quaternion q ? q.eulerAngles : current is Vector3 v ? v : Vector3.zero;
			to = isRelative ? from + endEuler : endEuler;
			if (beyond360 || isRelative) return;
			to = from + new Vector3(Shortest(to.x - from.x), Shortest(to.y - from.y), Shortest(to.z - from.z));
		}

		static float Shortest(float d)
		{
			d %= 360f;
			return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
		}

		internal override object Evaluate(float e)
		{
			var euler = (1 - e) * from + e * to;
			return valueType == typeof(Vector3) ? (object)euler : Quaternion.Euler(euler);
		}
	}

	/// <summary>Moves a Vector3 property along the given points, starting from its current value.</summary>
	public class PlugVector3Path : ABSTweenPlugin
	{
		readonly Vector3[] points;
		readonly PathType pathType;
		Vector3[] path;
		float[] lengths;

		public PlugVector3Path(Vector3[] p_path, PathType p_type)
		{
			points = p_path;
			pathType = p_type;
		}

		internal override void Begin(Type type, object current)
		{
			base.Begin(type, current);
			var list = new List<Vector3> { (Vector3)current };
			list.AddRange(points);
			path = list.ToArray();
			lengths = new float[path.Length];
			for (int i = 1; i < path.Length; i++) lengths[i] = lengths[i - 1] + (path[i] - path[i - 1]).magnitude;
		}

		internal override object Evaluate(float e)
		{
			int last = path.Length - 1;
			float total = lengths[last], d = e * total;
			if (e == 0 || e == 1 || total <= 0) return e == 0 ? path[0] : path[last];
			int i = 1;
			while (i < last && lengths[i] < d) i++;
			float seg = lengths[i] - lengths[i - 1];
			float u = seg <= 0 ? 1 : (d - lengths[i - 1]) / seg;
			Vector3 p0 = path[i - 1], p1 = path[i];
			if (pathType == PathType.Linear) return (1 - u) * p0 + u * p1;
			// Catmull-Rom through the points, with the end points doubled.
			Vector3 a = path[Math.Max(i - 2, 0)], b = path[Math.Min(i + 1, last)];
			return 0.5f * (2 * p0 + (p1 - a) * u + (2 * a - 5 * p0 + 4 * p1 - b) * (u * u) + (3 * p0 - a - 3 * p1 + b) * (u * u * u));
		}
	}
}
