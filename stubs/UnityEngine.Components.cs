// Stand-in for the game engine's built-in components and assets (UnityEngine): blank textures,
// sprites and clips, materials, renderers, colliders with a top-down camera's ray picking, audio
// sources that only keep their state, lights, and the legacy GUIText/GUITexture and immediate GUI.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A blank placeholder image, told apart by reference and name.</summary>
	public class Texture : Object
	{
		public Texture() { }
		public Texture(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Texture texture { get; set; } = new Texture();
		public Rect textureRect { get; set; } = new Rect(0, 0, 64, 64);
		public Sprite() { }
		public Sprite(string name) { this.name = name; texture = new Texture(name); }
	}

	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Shader shader { get; set; } = new Shader { name = "Standard" };
		public Material() { }
		public Material(Material source) { mainTexture = source.mainTexture; shader = source.shader; name = source.name; }
	}

	public class Renderer : Component, StandIn.ICloneState
	{
		Material shared = new Material();
		bool own;
		public bool enabled = true;

		/// <summary>The renderer's own copy of its material; an assigned material is shared.</summary>
		public Material material
		{
			get
			{
				if (!own) { shared = new Material(shared); own = true; }
				return shared;
			}
			// The engine copies an assigned material on the next read when other renderers use it.
			set { shared = value; own = false; }
		}

		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
		public Material[] sharedMaterials { get { return new[] { shared }; } }
		void StandIn.ICloneState.AfterClone() { own = false; }
	}

	/// <summary>A box collider centred on its object.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = new Vector3(1, 0.2f, 1);

		internal bool Hit(Ray ray, out float distance)
		{
			distance = 0;
			Vector3 c = transform.position;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - size.x / 2, c.y - size.y / 2, c.z - size.z / 2 }, hi = { c.x + size.x / 2, c.y + size.y / 2, c.z + size.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
			}
			distance = tMin;
			return tMax >= tMin && tMax >= 0;
		}
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			var hits = new List<RaycastHit>();
			foreach (GameObject go in StandIn.Engine.objects)
			{
				if (go.destroyed || go.isPrefab || !go.activeInHierarchy) continue;
				Collider col = go.GetComponent<Collider>();
				if (col != null && col.enabled && col.Hit(ray, out float dist)) hits.Add(new RaycastHit { collider = col, distance = dist });
			}
			return hits.ToArray();
		}
	}

	/// <summary>A perspective camera; the main one is the enabled camera tagged MainCamera.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in StandIn.Engine.objects)
					if (go.tag == "MainCamera" && !go.destroyed && go.activeInHierarchy)
					{
						Camera cam = go.GetComponent<Camera>();
						if (cam != null && cam.enabled) return cam;
					}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
			float aspect = (float)Screen.width / Screen.height;
			float nx = (p.x / Screen.width * 2 - 1) * tan * aspect;
			float ny = (p.y / Screen.height * 2 - 1) * tan;
			return new Ray(transform.position, transform.rotation * new Vector3(nx, ny, 1));
		}

		/// <summary>The screen point of a world position (the host clicks hexes through it).</summary>
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Quaternion r = transform.rotation;
			Vector3 local = new Quaternion(-r.x, -r.y, -r.z, r.w) * (world - transform.position);
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((local.x / local.z / (tan * aspect) + 1) / 2 * Screen.width, (local.y / local.z / tan + 1) / 2 * Screen.height, local.z);
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;
		public AudioClip lastPlayed;
		public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
		public void Stop() { isPlaying = false; }
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public class GUIElement : Behaviour
	{
		internal virtual Rect ScreenRect
		{
			get { Vector3 p = transform.position; return new Rect(p.x * Screen.width - 40, p.y * Screen.height - 10, 80, 20); }
		}

		/// <summary>True when the screen point falls in the element's screen rectangle.</summary>
		public bool HitTest(Vector3 screenPosition) { return ScreenRect.Contains(screenPosition); }
	}

	/// <summary>A legacy text label placed in viewport coordinates by its transform.</summary>
	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>A legacy image placed in viewport coordinates by its transform, offset by pixelInset.</summary>
	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = Color.white;
		public Rect pixelInset = new Rect(-32, -32, 64, 64);

		internal override Rect ScreenRect
		{
			get { Vector3 p = transform.position; return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height); }
		}
	}

	public enum TextAnchor { UpperLeft }

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
	}

	/// <summary>The immediate-mode GUI: labels and fields drawn in OnGUI are kept for the host's
	/// screen; text typed into field N of an object (N counted in drawing order) is taken there.</summary>
	public static class GUI
	{
		public static int depth { get; set; }
		internal static readonly Dictionary<string, string> typed = new Dictionary<string, string>();

		public static void Label(Rect r, string text, GUIStyle style) { Record(text); }
		public static string TextField(Rect r, string text) { return Field(text, int.MaxValue, false); }
		public static string TextField(Rect r, string text, int maxLength) { return Field(text, maxLength, false); }
		public static string PasswordField(Rect r, string text, char mask) { return Field(text, int.MaxValue, true); }

		static string Field(string text, int max, bool password)
		{
			string id = StandIn.Engine.CurrentGuiOwner + "#" + StandIn.Engine.GuiLabels.Count(l => l.Key.StartsWith(StandIn.Engine.CurrentGuiOwner + "#"));
			if (typed.TryGetValue(id, out string add))
			{
				typed.Remove(id);
				text = (text ?? "") + add;
				if (text.Length > max) text = text.Substring(0, max);
			}
			StandIn.Engine.GuiLabels.Add(new KeyValuePair<string, string>(id, password ? new string('*', (text ?? "").Length) : text));
			return text;
		}

		static void Record(string text)
		{
			StandIn.Engine.GuiLabels.Add(new KeyValuePair<string, string>(StandIn.Engine.CurrentGuiOwner, text));
		}
	}
}
