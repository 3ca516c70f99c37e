// Stand-in for SeltaVex's game object extensions: fading an object's colours in and out, and sliding it, with HOTween tweens.
using System.Collections.Generic;
using Holoville.HOTween;
using TMPro;
using UnityEngine;

namespace SeltaVex
{
	public static class GameObjectExtensions
	{
		/// <summary>Shows the object and fades its own sprites and texts from clear to alpha.</summary>
		public static void FadeIn(this GameObject go, float duration, float alpha)
		{
			go.SetActive(true);
			Fade(Colored(go, false), 0f, alpha, duration, null);
		}

		/// <summary>Shows the object and fades the sprites and texts of it and its children from clear to alpha.</summary>
		public static void FadeInRecursively(this GameObject go, float duration, float alpha)
		{
			go.SetActive(true);
			Fade(Colored(go, true), 0f, alpha, duration, null);
		}

		/// <summary>Fades the object's own sprites and texts to clear; hides the object at the end when deactivate is set.</summary>
		public static void FadeOut(this GameObject go, float duration, bool deactivate)
		{
			Fade(Colored(go, false), -1f, 0f, duration, deactivate ? (TweenDelegate.TweenCallback)(() => { if (go) go.SetActive(false); }) : null);
		}

		public static Tweener SlideX(this GameObject go, float distance, float duration, EaseType easeType, float overshoot)
		{
			return Slide(go, new Vector3(distance, 0f, 0f), true, duration, easeType, overshoot);
		}

		public static Tweener SlideY(this GameObject go, float distance, float duration, EaseType easeType, float overshoot)
		{
			return Slide(go, new Vector3(0f, distance, 0f), true, duration, easeType, overshoot);
		}

		/// <summary>Slides the local position by delta.</summary>
		public static Tweener SlideLocal(this GameObject go, Vector3 delta, float duration, EaseType easeType, float overshoot)
		{
			return Slide(go, delta, true, duration, easeType, overshoot);
		}

		/// <summary>Slides the local position to localPosition.</summary>
		public static Tweener SlideLocalAbs(this GameObject go, Vector3 localPosition, float duration, EaseType easeType, float overshoot)
		{
			return Slide(go, localPosition, false, duration, easeType, overshoot);
		}

		static Tweener Slide(GameObject go, Vector3 value, bool relative, float duration, EaseType easeType, float overshoot)
		{
			return HOTween.To(go.transform, duration, new TweenParms().Prop("localPosition", value, relative).Ease(easeType, overshoot, 0f));
		}

		/// <summary>The components that carry a colour: tk2d sprites, texts and sprite renderers.</summary>
		static List<Component> Colored(GameObject go, bool children)
		{
			var list = new List<Component>();
			if (children)
			{
				list.AddRange(go.GetComponentsInChildren<tk2dBaseSprite>());
				list.AddRange(go.GetComponentsInChildren<TextMeshPro>());
				list.AddRange(go.GetComponentsInChildren<SpriteRenderer>());
			}
			else
			{
				list.AddRange(go.GetComponents<tk2dBaseSprite>());
				list.AddRange(go.GetComponents<TextMeshPro>());
				list.AddRange(go.GetComponents<SpriteRenderer>());
			}
			return list;
		}

		/// <summary>Tweens each colour's alpha from from (below 0: where it is) to to; the callback runs once at the end.</summary>
		static void Fade(List<Component> components, float from, float to, float duration, TweenDelegate.TweenCallback onComplete)
		{
			foreach (var c in components)
			{
				HOTween.Kill(c);
				var prop = c.GetType().GetProperty("color");
				var color = (Color)prop.GetValue(c);
				if (from >= 0f)
				{
					color.a = from;
					prop.SetValue(c, color);
				}
				color.a = to;
				HOTween.To(c, duration, new TweenParms().Prop("color", color));
			}
			if (onComplete != null)
				HOTween.To(new FadeEnd(), duration, new TweenParms().Prop("t", 1f).OnComplete(onComplete));
		}

		/// <summary>A clock for the end of a fade, also when nothing had a colour to fade.</summary>
		class FadeEnd
		{
			public float t;
		}
	}
}
