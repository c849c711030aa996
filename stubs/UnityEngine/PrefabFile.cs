// Stand-in for the Unity engine: prefabs and scenes, which the engine keeps in its own binary
// files, are plain text here. The art itself is a blank placeholder: a prefab is the tree of
// objects and components it names, and nothing is drawn.
//
//   # a comment
//   Animation open=1.5 close=1
//   MeshRenderer
//   object bn_shadow
//   	Transform localPosition=0,0.1,0
//
// A line "object <name>" makes an object; the lines under it indented by one more tab are its
// components and children. A line "<Type> name=value ..." puts a component of that type on the
// object (Transform is there already), the type found by its name among the engine's components,
// then the loaded assemblies' (scripts). For an Animation, each name=value is a clip and its length
// in seconds, the first the default clip; for any other component, name=value sets its field or
// property of that name: an int or float, true/false, a string, an enum member, "x,y,z" for a Vector3,
// "x,y" for a Vector2, "r,g,b,a" for a Color, and for an object the name of an object of the same
// file (or its component of the field's type), else the path of an asset for Resources.Load; an
// array's items go separated by ';'. A value with spaces goes in double quotes.
//
// A prefab ("<name>.prefab", in Resources or in a bundle) is one object, named after the file:
// its top lines are the root object's components and children. A scene ("<name>.scene" in
// 002_LandeLor/Assets/Scenes, see Engine.LoadScene) holds only "object" lines at the top: its
// root objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	internal static class PrefabFile
	{
		private static readonly Dictionary<string, Type> s_componentTypes = new Dictionary<string, Type>();

		// A prefab: an object outside the scene, asleep.
		internal static GameObject ReadPrefab(string name, string text)
		{
			GameObject root = new GameObject(name, false);
			Read(text, name, root, false);
			return root;
		}

		// A scene's root objects, made in the scene and woken once all are made and set.
		internal static void ReadScene(string name, string text)
		{
			foreach (GameObject root in Read(text, name, null, true))
			{
				if (root.activeInHierarchy)
				{
					root.ActiveChanged(true);
				}
			}
		}

		// The script (or engine component) of that name: UnityEngine first, then the loaded
		// assemblies in load order; null when there is none.
		internal static Type FindComponentType(string name)
		{
			Type found;
			if (s_componentTypes.TryGetValue(name, out found))
			{
				return found;
			}
			found = FindIn(typeof(Component).Assembly, name, true);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (found != null)
				{
					break;
				}
				found = FindIn(assembly, name, false);
			}
			if (found != null)
			{
				s_componentTypes[name] = found;
			}
			return found;
		}

		private static Type FindIn(Assembly assembly, string name, bool engine)
		{
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = Array.FindAll(e.Types, t => t != null);
			}
			return Array.Find(types, t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
				&& !t.ContainsGenericParameters && (t.Namespace == typeof(Component).Namespace) == engine);
		}

		// The objects of the text: the root's tree for a prefab (root given), the top objects for a
		// scene. Field values naming objects are set once the whole tree is made.
		private static List<GameObject> Read(string text, string fileName, GameObject root, bool inScene)
		{
			List<GameObject> tops = new List<GameObject>();
			List<GameObject> made = new List<GameObject>();
			List<Action> settings = new List<Action>();
			// The object at each depth: the root (a prefab's) at 0.
			List<GameObject> open = new List<GameObject> { root };
			string[] lines = text.Replace("\r", string.Empty).Split('\n');
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n];
				int depth = 0;
				while (depth < line.Length && line[depth] == '\t')
				{
					depth++;
				}
				line = line.Substring(depth).Trim();
				if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
				{
					continue;
				}
				string where = fileName + ":" + (n + 1) + ": ";
				GameObject owner = depth < open.Count ? open[depth] : null;
				if (line.StartsWith("object ", StringComparison.Ordinal))
				{
					if (depth > 0 && owner == null)
					{
						Debug.LogWarning(where + "indented under no object; skipped");
						continue;
					}
					GameObject go = new GameObject(line.Substring(7).Trim(), inScene);
					made.Add(go);
					if (owner != null)
					{
						go.transform.m_parent = owner.transform;
						owner.transform.m_children.Add(go.transform);
					}
					else
					{
						tops.Add(go);
					}
					open.RemoveRange(depth + 1, open.Count - depth - 1);
					open.Add(go);
					continue;
				}
				if (owner == null)
				{
					Debug.LogWarning(where + "a component belongs under an object line; skipped");
					continue;
				}
				List<string> words = Words(line);
				Type type = FindComponentType(words[0]);
				if (type == null)
				{
					Debug.LogWarning(where + "no component " + words[0] + "; skipped");
					continue;
				}
				Component component = type == typeof(Transform) ? owner.transform : owner.AddComponentAsleep(type);
				for (int i = 1; i < words.Count; i++)
				{
					int eq = words[i].IndexOf('=');
					if (eq <= 0)
					{
						Debug.LogWarning(where + "not name=value: " + words[i]);
						continue;
					}
					string key = words[i].Substring(0, eq);
					string value = words[i].Substring(eq + 1);
					Animation animation = component as Animation;
					if (animation != null)
					{
						float length;
						if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out length))
						{
							animation.AddClip(new AnimationClip(key, length));
						}
						else
						{
							Debug.LogWarning(where + "clip " + key + ": not a length in seconds: " + value);
						}
						continue;
					}
					settings.Add(() => Set(component, key, value, made, where));
				}
			}
			if (root != null)
			{
				made.Insert(0, root);
			}
			foreach (Action set in settings)
			{
				set();
			}
			return tops;
		}

		// The line split at spaces, except inside double quotes (which are dropped).
		private static List<string> Words(string line)
		{
			List<string> words = new List<string>();
			System.Text.StringBuilder word = new System.Text.StringBuilder();
			bool quoted = false;
			foreach (char c in line + " ")
			{
				if (c == '"')
				{
					quoted = !quoted;
				}
				else if (!quoted && char.IsWhiteSpace(c))
				{
					if (word.Length > 0)
					{
						words.Add(word.ToString());
						word.Clear();
					}
				}
				else
				{
					word.Append(c);
				}
			}
			return words;
		}

		private static void Set(Component component, string key, string value, List<GameObject> made, string where)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = component.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(key, flags | BindingFlags.DeclaredOnly);
				PropertyInfo property = field == null ? t.GetProperty(key, flags | BindingFlags.DeclaredOnly) : null;
				if (field == null && (property == null || !property.CanWrite))
				{
					continue;
				}
				Type type = field != null ? field.FieldType : property.PropertyType;
				object parsed;
				if (!TryParse(value, type, made, out parsed))
				{
					Debug.LogWarning(where + key + ": cannot read \"" + value + "\" as " + type.Name);
					return;
				}
				if (field != null)
				{
					field.SetValue(component, parsed);
				}
				else
				{
					property.SetValue(component, parsed);
				}
				return;
			}
			Debug.LogWarning(where + component.GetType().Name + " has no " + key);
		}

		private static bool TryParse(string value, Type type, List<GameObject> made, out object parsed)
		{
			parsed = null;
			CultureInfo invariant = CultureInfo.InvariantCulture;
			if (type.IsArray)
			{
				string[] items = value.Length == 0 ? new string[0] : value.Split(';');
				Array array = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++)
				{
					object item;
					if (!TryParse(items[i], type.GetElementType(), made, out item))
					{
						return false;
					}
					array.SetValue(item, i);
				}
				parsed = array;
				return true;
			}
			if (type == typeof(string))
			{
				parsed = value;
				return true;
			}
			if (type.IsEnum)
			{
				try
				{
					parsed = Enum.Parse(type, value);
					return true;
				}
				catch (ArgumentException)
				{
					return false;
				}
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				parsed = FindObject(value, type, made);
				return parsed != null;
			}
			if (type == typeof(bool))
			{
				bool flag;
				parsed = bool.TryParse(value, out flag) ? (object)flag : null;
			}
			else if (type == typeof(int))
			{
				int integer;
				parsed = int.TryParse(value, NumberStyles.Integer, invariant, out integer) ? (object)integer : null;
			}
			else if (type == typeof(float))
			{
				float number;
				parsed = float.TryParse(value, NumberStyles.Float, invariant, out number) ? (object)number : null;
			}
			else
			{
				float[] numbers = Numbers(value);
				if (numbers == null)
				{
					return false;
				}
				if (type == typeof(Vector3) && numbers.Length == 3)
				{
					parsed = new Vector3(numbers[0], numbers[1], numbers[2]);
				}
				else if (type == typeof(Vector2) && numbers.Length == 2)
				{
					parsed = new Vector2(numbers[0], numbers[1]);
				}
				else if (type == typeof(Color) && (numbers.Length == 3 || numbers.Length == 4))
				{
					parsed = new Color(numbers[0], numbers[1], numbers[2], numbers.Length == 4 ? numbers[3] : 1f);
				}
			}
			return parsed != null;
		}

		private static float[] Numbers(string value)
		{
			string[] parts = value.Split(',');
			float[] numbers = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
				{
					return null;
				}
			}
			return numbers;
		}

		// An object of the file by name (the GameObject, or its component of the type), else an asset
		// from Resources.
		private static Object FindObject(string value, Type type, List<GameObject> made)
		{
			GameObject go = made.Find(g => g.name == value);
			if (go != null)
			{
				if (type.IsInstanceOfType(go))
				{
					return go;
				}
				Component component = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
				if (component != null)
				{
					return component;
				}
			}
			return Resources.Load(value, type);
		}
	}
}
