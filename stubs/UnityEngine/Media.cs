// Stand-in for the Unity engine's sound and render data: AudioSource/AudioClip (plays recorded for the host), materials, shaders, renderers, lights, cameras, particles, animators.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Clips here last one second unless set, and isPlaying counts that length down from Play;
		/// Unity takes the length from the audio data and tracks real playback.
		/// </summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>Every Play: clip name, position, volume, game time.</summary>
		public static readonly List<string> played = new List<string>();
		public AudioClip clip;
		public float volume = 1f, panLevel = 1f, minDistance = 1f;
		public bool loop;
		[NonSerialized] float startedAt = -1f;

		public bool isPlaying { get { return startedAt >= 0 && clip != null && (loop || Time.time < startedAt + clip.length); } }
		public void Play()
		{
			startedAt = Time.time;
			played.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,7:F2} {1} at {2} volume {3:F2}{4}", Time.time, clip != null ? clip.name : "(no clip)", transform.position, volume, loop ? " looped" : ""));
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			if (!known.TryGetValue(name, out s))
			{
				// Any name gives a shader here, made on first request; Unity's Shader.Find returns
				// null for an unknown name.
				known[name] = s = new Shader { name = name };
			}
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "Material";
		}
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			values = new Dictionary<string, object>(source.values);
		}
		public void SetTexture(string property, Texture texture) { values[property] = texture; }
		public Texture GetTexture(string property)
		{
			object v;
			return values.TryGetValue(property, out v) ? v as Texture : null;
		}
		public void SetFloat(string property, float value) { values[property] = value; }
		public float GetFloat(string property)
		{
			object v;
			return values.TryGetValue(property, out v) ? (float)v : 0f;
		}
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] Material[] own;
		/// <summary>Copies of the shared materials made for this renderer on first use, as Unity does.</summary>
		public Material[] materials
		{
			get { return own ?? (own = sharedMaterials.Select(m => new Material(m)).ToArray()); }
			set { own = value; }
		}
		public Material material { get { return materials.FirstOrDefault(); } }
	}
	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public Color startColor = Color.white;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float fieldOfView = 60f;
		public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
		public Ray ScreenPointToRay(Vector3 p)
		{
			float f = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 d = new Vector3((p.x / Screen.width * 2 - 1) * f * Screen.width / Screen.height, (p.y / Screen.height * 2 - 1) * f, 1f);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public class Animator : Behaviour
	{
		public int PlayCount { get; private set; }
		public int State { get; private set; }
		/// <summary>
		/// These setters ignore their values here, while Unity's Animator stores them to drive its
		/// transitions.
		/// </summary>
		public void SetFloat(string name, float value) { }
		public void SetBool(string name, bool value) { }
		public void Play(int stateNameHash)
		{
			State = stateNameHash;
			PlayCount++;
		}
	}
}
