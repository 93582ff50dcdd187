// Stand-in for Unity's rendering and audio (UnityEngine): meshes, materials, renderers, cameras,
// textures, lights and audio sources. Nothing is drawn or heard: they keep their state, a camera
// projects points as a plain perspective camera, and a clip plays for its length in frame time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] m_Vertices = new Vector3[0];
		Color[] m_Colors = new Color[0];
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])value.Clone(); } }

		/// <summary>Nothing is lit here.</summary>
		public void RecalculateNormals() {}
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Material : Object {
		Dictionary<string, Vector2> m_TextureScales = new Dictionary<string, Vector2>();
		public Color color = Color.white;

		internal override Object Clone() {
			var copy = (Material)MemberwiseClone();
			copy.name = name + "(Clone)";
			copy.m_TextureScales = new Dictionary<string, Vector2>(m_TextureScales);
			return copy;
		}

		public Vector2 GetTextureScale(string name) { return m_TextureScales.TryGetValue(name, out Vector2 s) ? s : new Vector2(1, 1); }
		public void SetTextureScale(string name, Vector2 scale) { m_TextureScales[name] = scale; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }

		/// <summary>Seen by an active camera: enabled, active, and in front of the camera within the screen.</summary>
		public bool isVisible {
			get {
				return enabled && gameObject.activeInHierarchy && PlayerLoop.s_Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Any(c => {
					if(c == null) return false;
					Vector3 p = c.WorldToScreenPoint(transform.position);
					return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
				});
			}
		}
	}

	public class MeshRenderer : Renderer {}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Light : Component {
		public Color color = Color.white;
	}

	/// <summary>A perspective camera looking along its transform's z axis.</summary>
	public class Camera : Component {
		public float fieldOfView = 60;

		public static Camera main {
			get { return PlayerLoop.s_Objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		float focal { get { return Screen.height * 0.5f / MathF.Tan(fieldOfView * MathF.PI / 360f); } }

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width * 0.5f + v.x / v.z * focal, Screen.height * 0.5f + v.y / v.z * focal, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			var v = new Vector3((position.x - Screen.width * 0.5f) * position.z / focal, (position.y - Screen.height * 0.5f) * position.z / focal, position.z);
			return transform.position + transform.rotation * v;
		}
	}

	public class RenderTexture : Object {
		public static RenderTexture active;
		public int width, height;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public enum TextureFormat { RGB24 }

	/// <summary>RGB24 pixels; no renderer fills a render texture here, so a photo reads back blank.</summary>
	public class Texture2D : Object {
		byte[] m_Pixels;
		public int width, height;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			this.width = width;
			this.height = height;
			m_Pixels = new byte[width * height * 3];
		}

		public void ReadPixels(Rect source, int destX, int destY) {
			if(RenderTexture.active == null) throw new InvalidOperationException("ReadPixels needs RenderTexture.active");
		}

		/// <summary>Uploads to the graphics card in Unity; nothing to do here.</summary>
		public void Apply() {}

		public byte[] EncodeToPNG() {
			var stream = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(m_Pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream);
			return stream.ToArray();
		}
	}

	public class Sprite : Object {
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
	}

	public class AudioClip : Object {
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		bool m_Playing, m_Paused;
		float m_End, m_OneShotEnd, m_Left;

		public bool isPlaying { get { return (m_Playing && !m_Paused && (loop || Time.time < m_End)) || Time.time < m_OneShotEnd; } }

		/// <summary>Without a clip nothing plays, as in Unity.</summary>
		public void Play() {
			if(clip == null) return;
			m_Playing = true;
			m_Paused = false;
			m_End = Time.time + clip.length;
		}

		public void PlayOneShot(AudioClip clip) { m_OneShotEnd = Time.time + clip.length; }

		public void Stop() { m_Playing = false; m_OneShotEnd = 0; }

		public void Pause() {
			m_Left = m_End - Time.time;
			m_Paused = true;
		}

		public void UnPause() {
			m_End = Time.time + m_Left;
			m_Paused = false;
		}
	}
}
