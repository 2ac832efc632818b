// Stands in for the Unity engine: the camera, and the components that only keep state here
// (audio, animator, renderers, lights, particles, text mesh). Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>The enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled)
					{
						return cam;
					}
				}
				return null;
			}
		}

		float HalfWidth
		{
			get { return orthographicSize * Screen.width / Screen.height; }
		}

		/// <summary>Orthographic: the camera's view spans 2 * orthographicSize world units up the
		/// screen; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			// Always orthographic and blind to the camera's rotation, unlike Unity, which also
			// handles perspective and rotated cameras.
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x + HalfWidth) / (2f * HalfWidth) * Screen.width, (position.y - c.y + orthographicSize) / (2f * orthographicSize) * Screen.height, position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(position.x / Screen.width * 2f * HalfWidth - HalfWidth + c.x, position.y / Screen.height * 2f * orthographicSize - orthographicSize + c.y, position.z + c.z);
		}
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float spatialBlend;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			// isPlaying stays true until Stop, unlike Unity, where it turns false once a
			// non-looping clip ends.
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		/// <summary>Nothing is heard here.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public float speed = 1f;

		public string state { get; private set; }

		public bool GetBool(string name)
		{
			return parameters.TryGetValue(name, out object v) && v is bool b && b;
		}

		public float GetFloat(string name)
		{
			return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			parameters[name] = value;
		}

		public void SetInteger(string name, int value)
		{
			parameters[name] = value;
		}

		public void SetTrigger(string name)
		{
			// The trigger stays set because nothing consumes it, unlike Unity, where a transition
			// that uses a trigger resets it.
			parameters[name] = true;
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			// Only the state name is kept; layer and normalizedTime are ignored.
			state = stateName;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public int sortingOrder;

		/// <summary>A one-unit square (the placeholder art) scaled by the transform.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public bool flipX;
		public Sprite sprite;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class RectTransform : Transform
	{
	}

	public class ParticleSystem : Component
	{
		Vector3 shapePosition;
		Vector3 shapeRotation;
		bool emissionEnabled = true;

		public Color startColor = Color.white;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public ShapeModule shape
		{
			get { return new ShapeModule(this); }
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		/// <summary>As in Unity, a module is a handle: setting its members changes the system.</summary>
		public struct ShapeModule
		{
			readonly ParticleSystem system;

			internal ShapeModule(ParticleSystem system)
			{
				this.system = system;
			}

			public Vector3 position
			{
				get { return system.shapePosition; }
				set { system.shapePosition = value; }
			}

			public Vector3 rotation
			{
				get { return system.shapeRotation; }
				set { system.shapeRotation = value; }
			}
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled
			{
				get { return system.emissionEnabled; }
				set { system.emissionEnabled = value; }
			}
		}
	}
}
