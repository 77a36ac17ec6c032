// Stand-in for the Unity engine (plain code, not Unity's): the engine's own components (renderers, camera, audio, animator, particles, colliders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public Color color { get => m_Color; set => m_Color = value; }
		/// <summary>World bounds: the sprite's bounds placed and scaled by the transform.</summary>
		public override Bounds bounds
		{
			get
			{
				if (m_Sprite == null) return new Bounds(transform.position, Vector3.zero);
				var sb = m_Sprite.bounds;
				var s = transform.lossyScale;
				var size = Vector3.Scale(sb.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(sb.center), size);
			}
		}
	}

	public sealed class Camera : Behaviour
	{
		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 5f;
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] RenderTexture m_TargetTexture;
		float? aspectOverride;

		public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
		public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
		public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
		public int pixelWidth => m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
		public int pixelHeight => m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
		public float aspect { get => aspectOverride ?? (float)pixelWidth / pixelHeight; set => aspectOverride = value; }

		/// <summary>The first enabled camera tagged "MainCamera" in an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (var g in Engine.AllLiveGameObjects())
					if (g.CompareTag("MainCamera") && g.activeInHierarchy)
						foreach (var c in g.components)
							if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
				return null;
			}
		}

		/// <summary>Draws nothing: there is no renderer here.</summary>
		public void Render() { }

		float HalfHeight(float z) => m_Orthographic ? m_OrthographicSize : z * (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2);
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = HalfHeight(v.z), hw = hh * aspect;
			var local = new Vector3((v.x - 0.5f) * 2 * hw, (v.y - 0.5f) * 2 * hh, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z));
	}

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }

	/// <summary>A sound device stand-in: keeps what plays, for how long, and how.</summary>
	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] bool m_Mute;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[SerializeField] AudioRolloffMode m_RolloffMode = AudioRolloffMode.Logarithmic;
		bool playing, paused;
		float position;
		readonly List<(AudioClip clip, float left)> oneShots = new List<(AudioClip, float)>();

		public AudioClip clip { get => m_Clip; set { if (!ReferenceEquals(value, m_Clip)) { playing = paused = false; position = 0; } m_Clip = value; } }
		public bool loop { get => m_Loop; set => m_Loop = value; }
		public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
		public bool mute { get => m_Mute; set => m_Mute = value; }
		public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
		public float pitch { get => m_Pitch; set => m_Pitch = value; }
		public AudioRolloffMode rolloffMode { get => m_RolloffMode; set => m_RolloffMode = value; }
		public float time { get => position; set => position = m_Clip != null ? Mathf.Clamp(value, 0, m_Clip.length) : 0; }
		/// <summary>True while the clip or a one-shot sounds.</summary>
		public bool isPlaying => (playing && !paused) || oneShots.Count > 0;
		/// <summary>Not Unity API: the one-shot clips still sounding (for the host's display).</summary>
		public AudioClip[] playingOneShots => oneShots.ConvertAll(o => o.clip).ToArray();

		public void Play()
		{
			if (!Playable) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (m_Clip == null) return;
			if (!paused) position = 0;
			playing = true;
			paused = false;
		}
		public void Stop() { playing = paused = false; position = 0; oneShots.Clear(); }
		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !Playable) return;
			oneShots.Add((clip, clip.length));
		}

		bool Playable => enabled && gameObject.activeInHierarchy && !gameObject.isAsset;

		internal override void EngineEnable() { if (m_PlayOnAwake && m_Clip != null) Play(); }
		internal override void EngineDisable() => Stop();
		internal override void EngineTick(float dt)
		{
			float step = Engine.unscaledDeltaTime * Math.Max(0f, m_Pitch);
			for (int i = oneShots.Count - 1; i >= 0; i--)
			{
				float left = oneShots[i].left - step;
				if (left <= 0) oneShots.RemoveAt(i); else oneShots[i] = (oneShots[i].clip, left);
			}
			if (!playing || paused || m_Clip == null) return;
			position += step;
			float len = m_Clip.length;
			if (position >= len)
			{
				if (m_Loop && len > 0) position %= len;
				else { playing = false; position = 0; }
			}
		}
	}

	/// <summary>
	/// Plays one clip, looping. Its length (seconds) and the end event (a method name sent with SendMessage at each
	/// clip end, as an animation event does) are set by the scene or prefab builder.
	/// </summary>
	public sealed class Animator : Behaviour
	{
		/// <summary>Not Unity API: the clip length in seconds.</summary>
		public float clipLength = 1f;
		/// <summary>Not Unity API: method sent to the object at each clip end (null: none).</summary>
		public string endEventMethod;
		/// <summary>Not Unity API: the state (clip) name on show.</summary>
		public string stateName = "";
		float t;
		public float speed { get; set; } = 1f;

		public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
		public void Play(string stateName, int layer, float normalizedTime = float.NegativeInfinity)
		{
			this.stateName = stateName ?? "";
			Seek(normalizedTime);
		}
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => Seek(normalizedTime);
		void Seek(float normalizedTime) => t = float.IsNegativeInfinity(normalizedTime) ? 0f : Math.Max(0f, normalizedTime) * clipLength;

		internal override void EngineEnable() => t = 0;
		internal override void EngineTick(float dt)
		{
			if (speed <= 0 || clipLength <= 0) return;
			t += dt * speed;
			for (int i = 0; i < 100 && t >= clipLength && live; i++)
			{
				t -= clipLength;
				if (!string.IsNullOrEmpty(endEventMethod)) gameObject.SendMessage(endEventMethod, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public sealed class ParticleSystem : Component
	{
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] bool m_Looping = true;
		[SerializeField] float m_Duration = 5f;
		[SerializeField] float m_StartLifetime = 5f;
		[SerializeField] bool m_Emission = true;
		bool playing, paused;
		float t;
		readonly List<float> particles = new List<float>();

		public bool enableEmission { get => m_Emission; set => m_Emission = value; }
		public bool isPlaying => playing && !paused;

		IEnumerable<ParticleSystem> Targets(bool withChildren) =>
			withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		public void Play(bool withChildren = true) { foreach (var p in Targets(withChildren)) { if (!p.paused) p.t = 0; p.playing = true; p.paused = false; } }
		public void Stop(bool withChildren = true) { foreach (var p in Targets(withChildren)) { p.playing = p.paused = false; p.t = 0; } }
		public void Emit(int count) { for (int i = 0; i < count; i++) particles.Add(m_StartLifetime); }

		internal override bool HasLifecycle => true;
		internal override void EngineEnable() { if (m_PlayOnAwake) { t = 0; playing = true; paused = false; } }
		internal override void EngineDisable() { playing = paused = false; particles.Clear(); }
		internal override void EngineTick(float dt)
		{
			if (paused) return;
			for (int i = particles.Count - 1; i >= 0; i--) { particles[i] -= dt; if (particles[i] <= 0) particles.RemoveAt(i); }
			if (!playing) return;
			t += dt;
			if (t >= m_Duration && !m_Looping) playing = false;
		}
	}

	/// <summary>The legacy particle emitter: only referenced, nothing runs it.</summary>
	public class ParticleEmitter : Component { }

	public class Collider2D : Behaviour { }

	public sealed class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 m_Size = Vector2.one;
		public Vector2 size { get => m_Size; set => m_Size = value; }
	}
}
