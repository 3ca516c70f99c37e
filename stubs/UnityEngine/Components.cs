// Stand-ins for Unity's rendering, physics, particle, animation and sound components. Nothing is
// drawn, simulated or heard: each keeps the values that the scripts set and read (a particle system
// knows whether it plays; a sound source logs the clip it plays).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int pixelWidth = 720;
		public int pixelHeight = 1280;
		float aspectRatio = -1;

		/// <summary>The first camera of the scene whose object is active.</summary>
		public static Camera main
		{
			get
			{
				foreach (var go in Engine.objects)
				{
					var cam = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		public float aspect
		{
			get { return aspectRatio > 0 ? aspectRatio : (float)pixelWidth / pixelHeight; }
			set { aspectRatio = value; }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var p = position - transform.position;
			return new Vector3((p.x / (orthographicSize * aspect) + 1) * pixelWidth / 2, (p.y / orthographicSize + 1) * pixelHeight / 2, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var c = transform.position;
			return new Vector3(c.x + (position.x * 2 / pixelWidth - 1) * orthographicSize * aspect, c.y + (position.y * 2 / pixelHeight - 1) * orthographicSize, c.z + position.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		/// <summary>A unit square at the object's place, scaled with it: nothing is drawn here.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Debug.Log("sound: " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop() { isPlaying = false; }

		public void PlayOneShot(AudioClip oneShot, float volumeScale) { Debug.Log("sound: " + oneShot.name); }
	}
}
