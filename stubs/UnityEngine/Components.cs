// Stand-in for the Unity engine's built-in components and assets that the game scripts use:
// renderers, text, colliders, a 2D rigidbody, audio, the animator and the camera. Nothing is
// drawn, simulated or heard: each keeps the state the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class AudioClip : Object
	{
		public float length;
	}

	public class Renderer : Behaviour { }
	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public enum TextAnchor { UpperLeft, UpperCenter }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public int fontSize;
		public Color color = Color.white;

		// A text mesh is drawn by the mesh renderer that comes with it.
		internal override void OnAdded() { if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>(); }
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public TextAnchor anchor;
	}

	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}
	public class BoxCollider2D : Collider2D { }

	public struct RaycastHit2D { }

	/// <summary>Keeps velocities and forces as set; no physics step moves the body.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1;

		/// <summary>Adds the force to the velocity, as on a body of mass 1.</summary>
		public void AddForce(Vector2 force) { velocity = velocity + force; }
	}

	/// <summary>Records what it is asked to play; isPlaying lasts the clip's length of game time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public float pitch = 1;
		public List<AudioClip> oneShots = new List<AudioClip>();
		internal override void OnCloned() { oneShots = new List<AudioClip>(); }
		float playEnd = -1;

		public bool isPlaying { get { return playEnd >= 0 && Time.time < playEnd; } }
		public void Play() { playEnd = Time.time + (clip == null ? 0 : clip.length); }
		public void Pause() { playEnd = -1; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
	}

	/// <summary>Keeps its parameters; the host reads them to see what would be animated.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, int> integers = new Dictionary<string, int>();
		internal override void OnCloned() { integers = new Dictionary<string, int>(integers); }
		public void SetInteger(string name, int value) { integers[name] = value; }
		public int GetInteger(string name) { return integers.TryGetValue(name, out int v) ? v : 0; }
	}

	public class Camera : Behaviour
	{
		public float aspect = 1;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				return Engine.SceneObjects().Where(go => go.activeInHierarchy && go.tag == "MainCamera")
					.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
	}
}
