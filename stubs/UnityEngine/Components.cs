// Stand-in for Unity's engine (UnityEngine): camera, textures, renderers, audio, particles, Animator and the Android bridge; no renderer, nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's camera, texture, renderer, audio, particle, Animator and Android bridge
	/// classes without drawing, playing sound or reaching Java; Camera.main picks from the cameras
	/// EngineLoop registers as components are added.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get { return EngineLoop.cameras.FirstOrDefault(c => c.tag == "MainCamera" && c.isActiveAndEnabled && c.gameObject.inScene); }
		}

		/// <summary>No renderer: draws nothing.</summary>
		public void Render() { }
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		byte[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		/// <summary>Reads the blank pixels of the active render target.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { Array.Clear(pixels, 0, pixels.Length); }

		public void Apply() { }

		public byte[] EncodeToJPG()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, stream, 75);
				return stream.ToArray();
			}
		}

		public override string ToString() { return "Texture2D " + width + "x" + height; }
	}

	public class RenderTexture : Object
	{
		public static RenderTexture active;

		/// <summary>
		/// Width, height and depth are ignored and every call gives a new texture, whereas Unity
		/// returns a pooled texture of the requested size.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(); }

		public static void ReleaseTemporary(RenderTexture texture) { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Never null here, unlike Unity, where a shader name it cannot find gives null.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader = new Shader { name = "Standard" };
	}

	public class Renderer : Behaviour
	{
		Material _material;

		/// <summary>Each renderer gets its own material on first use.</summary>
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true from the first Play on, while in Unity it turns false once the clip
		/// has finished.
		/// </summary>
		public void Play() { isPlaying = true; }

		/// <summary>A clip over whatever plays; nothing is heard.</summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class ParticleSystem : Behaviour
	{
		public float duration = 0.5f;
		float stopTime = float.MaxValue;
		bool playing = true;

		void Awake() { stopTime = Time.time + duration; }

		public bool isPlaying { get { return playing && Time.time < stopTime; } }
		public bool isStopped { get { return !isPlaying; } }

		public void Play() { playing = true; stopTime = Time.time + duration; }
		public void Stop() { playing = false; }
	}

	/// <summary>Keeps the state played; when it ends (the next frame) sends the animation events the scene attached to it.</summary>
	public class Animator : Behaviour
	{
		/// <summary>Events as "State:Method", sent to this object when that state ends.</summary>
		public string[] events = new string[0];
		int playedFrame = -1;

		public string state { get; private set; }
		public bool isFinished { get; private set; }

		public void Play(string stateName)
		{
			state = stateName;
			isFinished = false;
			playedFrame = Time.frameCount;
		}

		void Update()
		{
			if (state == null || isFinished || Time.frameCount <= playedFrame) return;
			isFinished = true;
			foreach (string e in events)
				if (e.StartsWith(state + ":"))
					gameObject.SendMessage(e.Substring(state.Length + 1), null, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Stands in for the phone: records the intent built; startActivity prints the share it would open.</summary>
	public class AndroidJavaObject
	{
		protected readonly string className;
		internal string value;
		internal AndroidJavaObject intent;
		internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();
		internal string action, type;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			value = args.Length > 0 ? args[0].ToString() : null;
		}

		public override string ToString() { return value ?? className; }

		public T Call<T>(string method, params object[] args)
		{
			if (method == "setAction") action = args[0].ToString();
			else if (method == "setType") type = args[0].ToString();
			else if (method == "putExtra") extras[args[0].ToString()] = args[1].ToString();
			return (T)(object)this;
		}

		public void Call(string method, params object[] args)
		{
			if (method != "startActivity") return;
			AndroidJavaObject chooser = (AndroidJavaObject)args[0];
			AndroidJavaObject i = chooser.intent;
			Debug.Log("Share \"" + chooser.value + "\" (" + i.action + ", " + i.type + ")\n" +
				string.Join("\n", i.extras.Select(e => e.Key + ": " + e.Value)));
		}

		public T GetStatic<T>(string field)
		{
			string v = field == "ACTION_SEND" ? "android.intent.action.SEND" : field.StartsWith("EXTRA_") ? "android.intent.extra." + field.Substring(6) : field;
			if (typeof(T) == typeof(string)) return (T)(object)v;
			return (T)(object)new AndroidJavaObject("java.lang.String", v);
		}

		public T CallStatic<T>(string method, params object[] args)
		{
			if (method == "createChooser")
				return (T)(object)new AndroidJavaObject("android.content.Intent", args[1]) { intent = (AndroidJavaObject)args[0] };
			return (T)(object)new AndroidJavaObject(className, args[0]);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
