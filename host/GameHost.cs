// The start: does the engine's part. It builds the scene's root objects, runs the frame loop and
// turns typed lines into touches (see README.md for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HedgehogTeam.EasyTouch;
using Qarth;

namespace SydaTia.Game.Host
{
	public static class GameHost
	{
		// Scene roots in creation order; GameMgr comes last, its Start boots the game.
		private static readonly string[] SCENE_ROOTS = { "UIRoot", "EventSystem", "GameCam", "Gameplay", "GameMgr" };

		public static void Boot()
		{
			// The engine finds the game's classes by name among the loaded assemblies.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(GameMgr).TypeHandle);
			foreach (var name in SCENE_ROOTS)
			{
				var go = UnityEngine.Object.Instantiate(Resources.Load(name) as GameObject);
				// Instantiate names each copy with a "(Clone)" suffix, so renaming it back lets
				// Find match paths such as "UIRoot/..." against the prefab name.
				go.name = name;
			}
			Engine.Step();
		}

		/// <summary>Runs one typed command; returns what it prints (null for quit).</summary>
		public static string Execute(string line)
		{
			// This split gives at most three words: the command, the object path and the rest of
			// the line. For example, "drag A B" gives ["drag", "A", "B"].
			var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				// A blank line prints nothing, and Main keeps reading because only quit returns
				// null.
				return string.Empty;
			}
			switch (parts[0])
			{
				case "wait":
					// The invariant culture makes "wait 0.5" mean half a second whatever the
					// machine's locale.
					Engine.Run(float.Parse(parts[1], CultureInfo.InvariantCulture));
					return string.Empty;
				case "tap":
					// A tap presses the object and then releases at the same screen point that
					// Press returned.
					return WithObject(parts, 1, go => { Release(Press(go)); return string.Empty; });
				case "drag":
					// The drag target is looked up before the source, so when both are missing the
					// reply names the target.
					var to = parts.Length > 2 ? Find(parts[2]) : null;
					if (to == null)
					{
						return NoSuch(parts.Length > 2 ? parts[2] : string.Empty);
					}
					return WithObject(parts, 1, go => { Drag(go, to); return string.Empty; });
				case "type":
					// The line is split again with empty entries kept, so the third piece is the
					// whole rest of the line and "type Form/Name Ann Lee" sets "Ann Lee". With no
					// text after the path, the field is emptied.
					var typed = line.Trim().Split(new[] { ' ' }, 3);
					return WithObject(parts, 1, go =>
					{
						var input = go.GetComponent<InputField>();
						input.text = typed.Length > 2 ? typed[2] : string.Empty;
						// Setting text alone does not run the listeners of a finished edit, so
						// onEndEdit is invoked with the new text.
						input.onEndEdit.Invoke(input.text);
						Engine.Step();
						return string.Empty;
					});
				case "back":
					UIMgr.S.OnBackKey();
					Engine.Step();
					return string.Empty;
				case "pause":
					// Focus is dropped before the pause is sent; resume reverses both, regaining
					// focus before unpausing.
					Engine.SendApplicationFocus(false);
					Engine.SendApplicationPause(true);
					Engine.Step();
					return string.Empty;
				case "resume":
					Engine.SendApplicationFocus(true);
					Engine.SendApplicationPause(false);
					Engine.Step();
					return string.Empty;
				case "open":
					// A fresh split without the three-word limit lets a panel take any number of
					// arguments: "open ShopPanel 3 1.5 x" passes 3 (int), 1.5 (float) and "x".
					var args = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					var panelArgs = new object[args.Length - 2];
					for (int i = 2; i < args.Length; i++)
					{
						panelArgs[i - 2] = ParseArg(args[i]);
					}
					UIMgr.S.OpenPanel(args[1], panelArgs);
					Engine.Step();
					return string.Empty;
				case "show":
					return Show();
				case "quit":
					// Game data is saved before returning the null that ends Main's loop.
					DataClassHandler<GameData>.Save(true);
					return null;
				default:
					return "unknown command: " + parts[0] + "\n";
			}
		}

		public static void Main()
		{
			Boot();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string output;
				try
				{
					output = Execute(line);
				}
				catch (Exception e)
				{
					// As the engine does: the exception is logged and the game goes on.
					output = "Error: " + e + "\n";
				}
				if (output == null)
				{
					break;
				}
				Console.Write(output);
			}
		}

		/// <summary>
		/// Int is tried before float, so "3" stays an int while "3.5" and "1e3" (1000) become
		/// floats. Anything else is passed on as the string itself.
		/// </summary>
		private static object ParseArg(string text)
		{
			int i;
			float f;
			if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			{
				return i;
			}
			if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			{
				return f;
			}
			return text;
		}

		private static string WithObject(string[] parts, int index, Func<GameObject, string> action)
		{
			var path = parts.Length > index ? parts[index] : string.Empty;
			var go = Find(path);
			return go == null ? NoSuch(path) : action(go);
		}

		private static string NoSuch(string path)
		{
			return "no such object: " + path + "\n";
		}

		/// <summary>A path starts at a scene root or at an open panel (a child of UIRoot).</summary>
		public static GameObject Find(string path)
		{
			// The path is split at the first slash only: "UIRoot/Panel/Button" names the root
			// "UIRoot" and hands "Panel/Button" to Transform.Find, which walks the rest level by
			// level.
			var names = path.Split(new[] { '/' }, 2);
			foreach (var root in Roots())
			{
				// A root whose subpath is missing is skipped, and the next root with the same name
				// is tried.
				if (root.name != names[0])
				{
					continue;
				}
				var found = names.Length == 1 ? root.transform : root.transform.Find(names[1]);
				if (found != null)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		private static IEnumerable<GameObject> Roots()
		{
			// Open panels are yielded first, so a panel shadows any scene root with the same name.
			foreach (var panel in UIMgr.S.GetOpenPanels())
			{
				yield return panel.gameObject;
			}
			// FindObjectsOfType leaves out inactive objects, so an inactive scene root cannot be
			// found.
			foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				if (t.parent == null)
				{
					yield return t.gameObject;
				}
			}
		}

		private static bool IsUI(GameObject go)
		{
			return go.GetComponentInParent<Canvas>() != null;
		}

		private static Vector2 Press(GameObject go)
		{
			// The screen point is computed once and used for every event. UI objects are pressed
			// directly and world objects at the point, with touch start before and touch down
			// after. The point is returned for Release and Drag.
			var pos = PointerInput.ScreenPoint(go);
			EasyTouch.RaiseTouchStart(pos);
			if (IsUI(go))
			{
				PointerInput.PressObject(go);
			}
			else
			{
				PointerInput.Press(pos);
			}
			EasyTouch.RaiseTouchDown(pos);
			Engine.Step();
			return pos;
		}

		private static void Release(Vector2 pos)
		{
			EasyTouch.RaiseTouchUp(pos);
			PointerInput.Release(pos);
			Engine.Step();
		}

		private static void Drag(GameObject from, GameObject to)
		{
			var start = Press(from);
			var end = PointerInput.ScreenPoint(to);
			const int STEPS = 6;
			// Six touch-down events are sent, each a sixth further along and each followed by a
			// step. From (0,0) to (60,0) they fall at x 10, 20 and so on up to 60, the last on the
			// target.
			for (int i = 1; i <= STEPS; i++)
			{
				EasyTouch.RaiseTouchDown(start + (end - start) * ((float)i / STEPS));
				Engine.Step();
			}
			Release(end);
		}

		/// <summary>Each open panel, then the world's TextMesh labels.</summary>
		public static string Show()
		{
			var sb = new StringBuilder();
			foreach (var panel in UIMgr.S.GetOpenPanels())
			{
				sb.Append("== ").Append(panel.name).Append('\n');
				Describe(panel.transform, panel.name, sb);
			}
			sb.Append("== World\n");
			foreach (var mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			{
				if (mesh.gameObject.activeInHierarchy)
				{
					sb.Append(PathOf(mesh.transform)).Append(": ").Append(mesh.text).Append('\n');
				}
			}
			return sb.ToString();
		}

		private static void Describe(Transform t, string path, StringBuilder sb)
		{
			// An inactive object ends the walk and hides its whole subtree, even where a child is
			// itself active.
			if (!t.gameObject.activeSelf)
			{
				return;
			}
			string value = null;
			var text = t.GetComponent<Text>();
			var input = t.GetComponent<InputField>();
			var slider = t.GetComponent<Slider>();
			var toggle = t.GetComponent<Toggle>();
			var image = t.GetComponent<Image>();
			var selectable = t.GetComponent<Selectable>();
			// The first match wins: an InputField beats a Text on the same object, then come a
			// slider's value (0.456 gives "0.46"), a toggle's on or off, and an Image only if it
			// has a sprite.
			if (input != null) value = input.text;
			else if (text != null) value = text.text;
			else if (slider != null) value = slider.value.ToString("0.##", CultureInfo.InvariantCulture);
			else if (toggle != null) value = toggle.isOn ? "on" : "off";
			else if (image != null && image.sprite != null) value = image.sprite.name;
			if (selectable != null && !selectable.interactable)
			{
				// A non-interactable control is listed even without a value, as "path:
				// [disabled]".
				value = (value ?? string.Empty) + " [disabled]";
			}
			if (value != null)
			{
				sb.Append(path).Append(": ").Append(value).Append('\n');
			}
			for (int i = 0; i < t.childCount; i++)
			{
				var child = t.GetChild(i);
				Describe(child, path + "/" + child.name, sb);
			}
		}

		private static string PathOf(Transform t)
		{
			// The path is built from the scene root down by recursion, so a label B under root A
			// gives "A/B".
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}
	}
}
