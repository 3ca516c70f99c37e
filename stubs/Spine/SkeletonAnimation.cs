// Stand-in for the Spine runtime's skeleton animation: the name of the animation that plays and whether
// it loops. Nothing is drawn or animated.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		public bool loop;
		public string AnimationName { get; set; } = "";

		/// <summary>Applies the animation for this frame; nothing to draw here.</summary>
		public void Update()
		{
		}
	}
}
