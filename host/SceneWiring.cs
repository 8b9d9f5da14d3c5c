// Fills a scene object's fields as the editor's scene file would: references between objects by
// their role names, and leaf fields (texts, images, buttons, legacy GUI, textures, sprites, clips)
// with blank objects of their own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public class SceneWiring
	{
		readonly SceneBuilder b;
		readonly Dictionary<string, GameObject> roles = new Dictionary<string, GameObject>();
		readonly Dictionary<string, GameObject> classRoles = new Dictionary<string, GameObject>();
		readonly Dictionary<string, int> lengths = new Dictionary<string, int>();
		int guiSlot;

		public SceneWiring(SceneBuilder builder) { b = builder; }

		/// <summary>Names an object for every field (of any class) with one of these names.</summary>
		public GameObject Role(GameObject go, params string[] names)
		{
			foreach (string n in names) roles[n] = go;
			return go;
		}

		/// <summary>Names an object for one class's field ("Class.field").</summary>
		public void ClassRole(string classField, GameObject go) { classRoles[classField] = go; }

		/// <summary>The length of a leaf array field ("Class.field" or "field").</summary>
		public void Length(string field, int n) { lengths[field] = n; }

		public GameObject this[string role] { get { return roles[role]; } }

		static bool IsLeaf(Type t)
		{
			return t == typeof(GUIText) || t == typeof(GUITexture) || t == typeof(Text) || t == typeof(Image) || t == typeof(Button)
				|| t == typeof(Toggle) || t == typeof(InputField) || t == typeof(Slider) || t == typeof(Texture) || t == typeof(Sprite)
				|| t == typeof(AudioClip);
		}

		/// <summary>Fills every empty public field of the component.</summary>
		public void Fill(Component c)
		{
			string cls = c.GetType().Name;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly) continue;
				object value = f.GetValue(c);
				Type t = f.FieldType;
				if (t == typeof(GameObject))
				{
					if ((GameObject)value != null) continue;
					if (classRoles.TryGetValue(cls + "." + f.Name, out GameObject go) || roles.TryGetValue(f.Name, out go)) f.SetValue(c, go);
				}
				else if (IsLeaf(t))
				{
					if (value != null && !(value is UnityEngine.Object o && o == null)) continue;
					f.SetValue(c, Blank(t, f.Name, c.gameObject));
				}
				else if (t.IsArray && IsLeaf(t.GetElementType()))
				{
					if (value is Array a && a.Length > 0) continue;
					int n = lengths.TryGetValue(cls + "." + f.Name, out int len) || lengths.TryGetValue(f.Name, out len) ? len : 16;
					Array arr = Array.CreateInstance(t.GetElementType(), n);
					for (int i = 0; i < n; i++) arr.SetValue(Blank(t.GetElementType(), f.Name + i, c.gameObject), i);
					f.SetValue(c, arr);
				}
				else if (t == typeof(Light))
				{
					if (value == null && roles.TryGetValue("light", out GameObject light)) f.SetValue(c, light.GetComponent<Light>());
				}
				else if (typeof(MonoBehaviour).IsAssignableFrom(t) && value == null)
				{
					if (classRoles.TryGetValue(cls + "." + f.Name, out GameObject go) || roles.TryGetValue(f.Name, out go)) f.SetValue(c, go.GetComponent(t));
				}
			}
		}

		/// <summary>A blank leaf: an asset, or a child object holding that component.</summary>
		public object Blank(Type t, string name, GameObject owner)
		{
			if (t == typeof(Texture)) return new Texture(name);
			if (t == typeof(Sprite)) return new Sprite(name);
			if (t == typeof(AudioClip)) return new AudioClip(name);
			GameObject go = b.Obj(name, owner);
			if (t == typeof(GUIText) || t == typeof(GUITexture))
			{
				// Legacy elements each get their own spot on a grid, so hit tests don't overlap.
				go.transform.position = new Vector3(0.05f + 0.1f * (guiSlot % 10), 0.05f + 0.1f * (guiSlot / 10 % 10), 0);
				guiSlot++;
				GUIElement e = t == typeof(GUIText) ? (GUIElement)go.AddComponent<GUIText>() : go.AddComponent<GUITexture>();
				// The legacy GUI is hidden until the code shows an element.
				e.enabled = false;
				return e;
			}
			if (t == typeof(Button)) { go.AddComponent<Image>(); return go.AddComponent<Button>(); }
			if (t == typeof(Text)) return go.AddComponent<Text>();
			if (t == typeof(Image)) return go.AddComponent<Image>();
			if (t == typeof(Toggle)) return go.AddComponent<Toggle>();
			if (t == typeof(InputField)) return go.AddComponent<InputField>();
			if (t == typeof(Slider)) return go.AddComponent<Slider>();
			throw new ArgumentException("not a leaf: " + t);
		}

		/// <summary>A button on the component's object that calls the named method, taking the
		/// button field of that name when there is one.</summary>
		public Button Button(Component c, string method, params object[] args)
		{
			string name = method + (args.Length > 0 ? string.Join("", args) : "");
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) throw new ArgumentException(c.GetType().Name + " has no " + method);
			Button button = b.Button(c.gameObject, name, () => m.Invoke(c, args));
			return button;
		}

		/// <summary>A toggle that calls the method when it changes; in a group, when it turns on.</summary>
		public void Toggle(Toggle toggle, Component c, string method, ToggleGroup group = null)
		{
			MethodInfo m = c.GetType().GetMethod(method);
			toggle.group = group;
			toggle.onValueChanged.AddListener(v => { if (v || group == null) m.Invoke(c, null); });
		}

		public ToggleGroup Group(GameObject owner, string name) { return b.Obj(name, owner).AddComponent<ToggleGroup>(); }
	}
}
