/*
 * Repeats a highlight cycle while enabled. It waits 4 s, then shows the image and circle and fades
 * the circle to 0.65 alpha while rotating it 90 degrees over 2 s. It fades back out after 1 s and
 * hides the image 1 s later. Disabling kills the circle's tweens and stops the loop.
 */
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class TreasureCircleAnimation : MonoBehaviour
{
	public tk2dSprite circle;
	public PuddingAnimation image;

	private void OnEnable()
	{
		circle.gameObject.SetActive(false);
		image.enabled = false;
		// Started by name so that OnDisable can stop it with StopCoroutine("CoDo").
		StartCoroutine("CoDo");
	}

	private void OnDisable()
	{
		HOTween.Kill(circle.transform);
		HOTween.Kill(circle);
		circle.gameObject.SetActive(false);
		StopCoroutine("CoDo");
	}

	private IEnumerator CoDo()
	{
		circle.color = new Color(1f, 1f, 1f, 0f);

		while (true)
		{
			yield return new WaitForSeconds(4);

			image.enabled = true;
			circle.gameObject.SetActive(true);
			// Rotation is reset each cycle, so every cycle turns the circle from 0 to 90 degrees
			// rather than adding to the last turn.
			circle.transform.localRotation = Quaternion.identity;

			var parm = new TweenParms()
				.Prop("color", new Color(1,1,1, 0.65f));
			HOTween.To(circle, 1f, parm);

			parm = new TweenParms()
				.Prop("localRotation", new PlugQuaternion(new Vector3(0, 0, 90), EaseType.Linear, false).Beyond360());

			HOTween.To(circle.transform, 2f, parm);

			yield return new WaitForSeconds(1);
			
			parm = new TweenParms()
				.Prop("color", new Color(1,1,1, 0f));
			HOTween.To(circle, 1f, parm);

			yield return new WaitForSeconds(1);

			image.enabled = false;
		}
	}
}
