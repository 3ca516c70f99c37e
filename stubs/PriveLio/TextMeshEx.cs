// Replacement for PriveLio's TextMesh Pro extensions: a number shown in a text counts to its new value over the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;

namespace PriveLio
{
	public static class TextMeshEx
	{
		/// <summary>The hidden behaviour that runs the counts, so that they finish even while their text is hidden.</summary>
		sealed class Counter : MonoBehaviour
		{
			/// <summary>The latest count of each text; an older one stops where it is.</summary>
			public readonly Dictionary<TextMeshPro, int> latest = new Dictionary<TextMeshPro, int>();
		}

		static Counter counter;

		/// <summary>Counts the number in the text up (or down) to the target over the duration, then calls onComplete.</summary>
		public static void IncreaseNumberWithAnimation(this TextMeshPro text, int targetNumber, float duration = 0.5f, Action onComplete = null)
		{
			if (!counter)
				counter = new GameObject("TextMeshEx").AddComponent<Counter>();
			int id;
			counter.latest.TryGetValue(text, out id);
			counter.latest[text] = ++id;
			// A number shown with thousands separators keeps them while it counts.
			string format = text.text.Contains(",") ? "#,0" : "0";
			counter.StartCoroutine(Count(text, id, Parse(text.text), targetNumber, format, duration, onComplete));
		}

		static int Parse(string shown)
		{
			long number = 0;
			foreach (char c in shown)
				if (c >= '0' && c <= '9' && number < int.MaxValue)
					number = number * 10 + (c - '0');
			return (int)Math.Min(number, int.MaxValue);
		}

		static IEnumerator Count(TextMeshPro text, int id, int from, int to, string format, float duration, Action onComplete)
		{
			var owner = counter;
			for (float elapsed = 0; elapsed < duration; )
			{
				yield return null;
				if (owner.latest[text] != id)
					yield break;
				elapsed += Time.deltaTime;
				if (elapsed < duration)
					text.text = ((int)Math.Round(from + (to - from) * (double)(elapsed / duration))).ToString(format, CultureInfo.InvariantCulture);
			}
			text.text = to.ToString(format, CultureInfo.InvariantCulture);
			if (onComplete != null)
				onComplete();
		}
	}
}
