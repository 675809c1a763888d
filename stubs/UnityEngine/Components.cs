// Stand-in for the Unity engine's built-in components and assets (Rigidbody, colliders, Camera,
// Renderer, Material, textures, GUIText, GUITexture, audio, particles, NetworkView): they keep the
// state the game's scripts set and read; nothing is rendered or heard, audio and network calls are
// logged through Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		/// <summary>
		/// Only this velocity moves the body, once per fixed step. There is no gravity, drag, mass
		/// or collision response, unlike Unity, where a rigidbody falls under gravity by default.
		/// </summary>
		public Vector3 velocity;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// A collider other than a box has no extent here, so it overlaps only as a point at its
		/// object's position; Unity tests the collider's real shape.
		/// </summary>
		internal virtual Vector3 halfExtents { get { return Vector3.zero; } }
		internal virtual Vector3 centre { get { return transform.position; } }

		/// <summary>Axis-aligned boxes around the objects' positions.</summary>
		internal bool Overlaps(Collider other)
		{
			Vector3 d = centre - other.centre, a = halfExtents, b = other.halfExtents;
			return Mathf.Abs(d.x) <= a.x + b.x && Mathf.Abs(d.y) <= a.y + b.y && Mathf.Abs(d.z) <= a.z + b.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 centre { get { return transform.TransformPoint(center); } }

		/// <summary>
		/// The box ignores rotation and stays axis-aligned; Unity's box collider turns with its
		/// transform.
		/// </summary>
		internal override Vector3 halfExtents
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
			}
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float orthographicSize = 5;
		public Color backgroundColor;

		/// <summary>The first enabled camera of an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float height = 2.0f * v.z * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float width = height * Screen.width / Screen.height;
			return transform.position + transform.forward * v.z + transform.right * ((v.x - 0.5f) * width) + transform.up * ((v.y - 0.5f) * height);
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> m_values = new Dictionary<string, object>();

		public Material(Shader shader) { name = shader == null ? string.Empty : shader.name; }

		public Material(Material source)
		{
			name = source.name;
			m_values = new Dictionary<string, object>(source.m_values);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		/// <summary>
		/// True here only for a property already set on this material; Unity asks whether the
		/// shader declares it.
		/// </summary>
		public bool HasProperty(string property) { return m_values.ContainsKey(property) || m_values.ContainsKey(property + "#offset"); }
		public void SetFloat(string property, float value) { m_values[property] = value; }
		public void SetVector(string property, Vector4 value) { m_values[property] = value; }
		public void SetTexture(string property, Texture value) { m_values[property] = value; }
		public Texture GetTexture(string property) { object v; return m_values.TryGetValue(property, out v) ? v as Texture : null; }
		public void SetTextureOffset(string property, Vector2 offset) { m_values[property + "#offset"] = offset; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		[NonSerialized] Material m_instance;

		/// <summary>The renderer's own copy of its shared material, named "NAME (Instance)".</summary>
		public Material material
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
					m_instance.name = (sharedMaterial == null ? "Default-Material" : sharedMaterial.name) + " (Instance)";
				}
				return m_instance;
			}
		}

		/// <summary>
		/// Holds one material only; Unity gives an instance of each of the renderer's materials.
		/// </summary>
		public Material[] materials { get { return new Material[] { material }; } }
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public class Texture : Object
	{
		[NonSerialized] protected int m_width;
		[NonSerialized] protected int m_height;

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	public class Texture2D : Texture
	{
		byte[] m_pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

		/// <summary>
		/// The format and mipmap flag are ignored: pixels are always stored as four bytes each, so
		/// an RGB24 texture is kept as RGBA.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width;
			m_height = height;
			m_pixels = new byte[width * height * 4];
		}

		/// <summary>Copies the screen, which the stand-in keeps blank (opaque black).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height && y + destY < m_height; y++)
				for (int x = 0; x < (int)source.width && x + destX < m_width; x++)
				{
					int i = ((y + destY) * m_width + x + destX) * 4;
					m_pixels[i] = m_pixels[i + 1] = m_pixels[i + 2] = 0;
					m_pixels[i + 3] = 255;
				}
		}

		public void Apply() { }

		/// <summary>An RGBA PNG of the pixels, top row first.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				for (int y = m_height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					z.Write(m_pixels, y * m_width * 4, m_width * 4);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			writeBigEndian(header, 0, (uint)m_width);
			writeBigEndian(header, 4, (uint)m_height);
			header[8] = 8;
			header[9] = 6;
			writeChunk(png, "IHDR", header);
			writeChunk(png, "IDAT", raw.ToArray());
			writeChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void writeBigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void writeChunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			writeBigEndian(chunk, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
				chunk[4 + i] = (byte)type[i];
			Array.Copy(data, 0, chunk, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			writeBigEndian(chunk, data.Length + 8, ~crc);
			s.Write(chunk, 0, chunk.Length);
		}
	}

	/// <summary>Drawn at its transform's viewport position, sized by its scale and pixel inset.</summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;

		/// <summary>
		/// The camera argument is ignored and the whole screen is used; Unity places the element
		/// within the camera's pixel rectangle.
		/// </summary>
		public Rect GetScreenRect(Camera camera)
		{
			Vector3 p = transform.position, s = transform.localScale;
			return new Rect(p.x * Screen.width + pixelInset.x - s.x * Screen.width * 0.5f,
			                p.y * Screen.height + pixelInset.y - s.y * Screen.height * 0.5f,
			                s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
		}
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		[NonSerialized] float m_length;

		public float length { get { return m_length; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_length = lengthSamples / (float)frequency;
			return clip;
		}
	}

	public static class AudioListener
	{
		static bool s_pause;

		public static bool pause
		{
			get { return s_pause; }
			set
			{
				if (value != s_pause)
					Host.Log("audio: listener " + (value ? "paused" : "unpaused"));
				s_pause = value;
			}
		}
	}

	/// <summary>A source plays until its clip's length has passed in game time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[NonSerialized] float m_endTime = -1;

		public bool isPlaying { get { return m_endTime >= 0 && Time.time < m_endTime; } }

		public void Play()
		{
			m_endTime = Time.time + (clip == null ? 0 : clip.length);
			Host.Log("audio: play '" + (clip == null ? "none" : clip.name) + "' on " + name);
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			Host.Log("audio: one shot '" + (oneShot == null ? "none" : oneShot.name) + "' on " + name);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Host.Log("audio: '" + (clip == null ? "none" : clip.name) + "' at " + position);
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
	}

	public enum NetworkPeerType
	{
		Disconnected,
		Server,
		Client
	}

	public enum RPCMode
	{
		Others
	}

	/// <summary>Remote calls are logged; there are no sockets and no peers.</summary>
	public class NetworkView : Behaviour
	{
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Host.Log("RPC " + name + "(" + string.Join(", ", args) + ") to " + mode);
		}
	}

	public static class Network
	{
		static NetworkPeerType s_peerType;

		public static NetworkPeerType peerType { get { return s_peerType; } internal set { s_peerType = value; } }

		public static void InitializeServer(int connections, int listenPort, bool useNat)
		{
			Host.Log("network: server on port " + listenPort + " for " + connections + " connections");
			s_peerType = NetworkPeerType.Server;
		}

		/// <summary>
		/// The peer becomes a client at once and nothing is connected; Unity connects
		/// asynchronously and answers with OnConnectedToServer or OnFailedToConnect.
		/// </summary>
		public static void Connect(string ip, int port)
		{
			Host.Log("network: connect to " + ip + ":" + port);
			s_peerType = NetworkPeerType.Client;
		}

		public static void Disconnect(int timeout)
		{
			Host.Log("network: disconnect");
			s_peerType = NetworkPeerType.Disconnected;
		}
	}

	/// <summary>Sends nothing: done on the next frame, with a reply unless the host is offline.</summary>
	public sealed class Ping
	{
		int m_frame;
		int m_time = int.MinValue;

		public Ping(string address) { m_frame = Engine.s_frameCount; }

		public bool isDone { get { return Engine.s_frameCount > m_frame; } }

		public int time
		{
			get
			{
				if (!isDone)
					return -1;
				if (m_time == int.MinValue)
					m_time = Host.online ? 20 : -1;
				return m_time;
			}
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}
}
