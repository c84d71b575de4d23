// Stand-in for Unity's rendering, audio and application types (UnityEngine). Nothing is drawn or played here:
// art is blank, cameras map screen to world, renderers and sources hold what is set.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Sizes are fixed rather than read from real assets: every texture and sprite measures 64 by
	/// 64, and every clip lasts one second.
	/// </summary>
	public class Texture : Object
	{
		public int width { get; } = 64;
		public int height { get; } = 64;
	}

	public class Texture2D : Texture { }

	public sealed class Sprite : Object
	{
		public Rect rect => new Rect(0f, 0f, 64f, 64f);
		public Bounds bounds => new Bounds(new Vector3(rect.width, rect.height, 0f));
	}

	public sealed class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; } = new Vector3[0];
		public Color[] colors { get; set; } = new Color[0];
	}

	public sealed class AudioClip : Object
	{
		public float length => 1f;
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField] private Mesh mMesh;
		public Mesh mesh { get { return mMesh; } set { mMesh = value; } }
	}

	public class Renderer : Component
	{
		[SerializeField] private Material mMaterial;

		public Material sharedMaterial { get { return mMaterial; } set { mMaterial = value; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] private Sprite mSprite;
		public Sprite sprite { get { return mSprite; } set { mSprite = value; } }
	}

	public sealed class ParticleSystem : Component
	{
		[SerializeField] private float mDuration = 1f;
		[SerializeField] private bool mLoop;
		private bool mPlaying;
		private float mStartTime;

		public float duration { get { return mDuration; } set { mDuration = value; } }
		public bool loop { get { return mLoop; } set { mLoop = value; } }
		public bool isPlaying => mPlaying && (mLoop || Time.time - mStartTime < mDuration);
		public bool isStopped => !isPlaying;

		public void Play() { mPlaying = true; mStartTime = Time.time; }

		// 켜질 때 재생 (playOnAwake)
		internal override void OnEngineEnable() => Play();
	}

	/// <summary>
	/// Nothing starts on enable here, while Unity's AudioSource has playOnAwake on by default and
	/// plays its clip when enabled; PlayOneShot does nothing in this stub.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		private bool mPlaying;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying => mPlaying && (loop || clip == null || Time.time - mStartTime < clip.length);
		private float mStartTime;

		public void Play() { mPlaying = true; mStartTime = Time.time; }
		public void Stop() { mPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { }
	}

	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.sObjects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.isActiveAndEnabled && go.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public float orthographicSize { get; set; } = 5f;

		float UnitsPerPixel => 2f * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (screen.x - Screen.width / 2f) * UnitsPerPixel, p.y + (screen.y - Screen.height / 2f) * UnitsPerPixel, p.z + screen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = transform.position;
			return new Vector3((world.x - p.x) / UnitsPerPixel + Screen.width / 2f, (world.y - p.y) / UnitsPerPixel + Screen.height / 2f, world.z - p.z);
		}
	}

	public static class Screen
	{
		// 게임이 강제하는 아이폰 해상도
		public static int width { get; } = 640;
		public static int height { get; } = 1136;
	}

	public enum SystemLanguage { Korean }

	public static class Application
	{
		/// <summary>Where PlayerPrefs is kept: $UNITY_PERSISTENT_DATA_PATH, else a folder under the user's local data.</summary>
		public static string persistentDataPath =>
			Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") is string path && path.Length > 0
				? path
				: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dart.GameApp");

		/// <summary>
		/// Always Korean, whereas Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.Korean;

		public static void Quit()
		{
			PlayerPrefs.Save();
			FrameDriver.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message)
		{
			FrameDriver.Errors.Add(message?.ToString());
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			FrameDriver.Errors.Add(exception.ToString());
			Console.WriteLine("Exception: " + exception);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// The game imports this namespace but calls nothing in it.
	public static class SceneManager { }
}
