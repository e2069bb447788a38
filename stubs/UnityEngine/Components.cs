// Stand-in for Unity (UnityEngine): the components, assets and player services the game scripts use.
// Nothing is rendered or heard: each keeps the state that the scripts set.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;

		// From the camera through a viewport point; the centre (0.5, 0.5) is the camera's forward.
		public Ray ViewportPointToRay(Vector3 position)
		{
			float spread = 2 * MathF.Tan(fieldOfView / 2 * Mathf.Deg2Rad);
			var direction = new Vector3((position.x - 0.5f) * spread, (position.y - 0.5f) * spread, 1);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MeshCollider : Collider { }

	public class Halo : Behaviour { }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; }
		// Stand-in only: the host makes one for the object that hit.
		public Collision(GameObject other) => gameObject = other;
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;
	}

	public class Texture : Object
	{
		private static int lastID;
		private readonly int nativeID = ++lastID;
		public int GetNativeTextureID() => nativeID;
	}

	public enum TextureFormat { RGB565 = 7 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }

		public Material() { }
		public Material(Material source)
		{
			floats = new Dictionary<string, float>(source.floats);
			(name, color, mainTexture) = (source.name, source.color, source.mainTexture);
		}

		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0;
	}

	public class Renderer : Component
	{
		private Material own;
		public Material sharedMaterial { get; set; } = new Material();
		// The renderer's own copy, made on first use.
		public Material material
		{
			get => own ??= sharedMaterial = new Material(sharedMaterial);
			set => own = sharedMaterial = value;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1;
		public AudioClip clip { get; set; }
		// Stand-in only: the clips played, for a test to read.
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void Play() => played.Add(clip);
		public void PlayOneShot(AudioClip clip) => played.Add(clip);
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}

	public static class Time
	{
		private static double now;
		public static float deltaTime { get; private set; }
		public static float time => (float)now;
		public static float timeScale { get; set; } = 1;

		internal static void Advance(float delta)
		{
			deltaTime = delta * timeScale;
			now += deltaTime;
		}
		internal static void Reset() => (now, deltaTime, timeScale) = (0, 0, 1);
	}

	public static class Input
	{
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		public static bool anyKeyDown => pressed.Count > 0;
		public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
	}

	public enum RuntimePlatform { LinuxEditor = 16, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; } = "";
		// The setters are the host's part.
		public static RuntimePlatform platform { get; set; }
		public static string streamingAssetsPath { get; set; }

		// Scenes are not written: loading only records which one was asked for.
		public static void LoadLevel(int index) => loadedLevel = index;
		public static void LoadLevel(string name) => loadedLevelName = name;

		internal static void Reset()
		{
			(loadedLevel, loadedLevelName, platform) = (0, "", RuntimePlatform.LinuxEditor);
			streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		}
		static Application() => Reset();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}
}

namespace AOT
{
	// Unity's mark on a static method that native code calls back.
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type) { }
	}
}
