// The host's command loop: loads the Menu scene, plays frames and passes typed input to the game.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Numbers are parsed in the invariant culture, so "0.5" reads the same whatever the system
	/// locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static void Main(string[] args)
	{
		Engine.SetPlatform(args.Contains("--android") ? "android" : "desktop");
		Config.DEBUG = args.Contains("--debug");
		int stat = Array.IndexOf(args, "--stat-server");
		// --stat-server must be followed by three integers; if one is missing or not a number,
		// startup throws before the loop.
		if (stat >= 0) new StatServer(int.Parse(args[stat + 1]), int.Parse(args[stat + 2]), int.Parse(args[stat + 3]));
		int screen = Array.IndexOf(args, "--screen");
		// --screen is followed by two integers and a float.
		if (screen >= 0) Engine.SetScreen(int.Parse(args[screen + 1]), int.Parse(args[screen + 2]), F(args[screen + 3]));
		Host.Register();
		// The Menu scene is loaded and one frame played before any input is read.
		SceneManager.LoadScene("Menu");
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped, so command scripts can hold
			// comments.
			if (line == "" || line.StartsWith("#")) continue;
			if (line == "quit") break;
			// A failing command prints its message after "! " and the loop goes on. The inner
			// exception is shown so that errors from reflected calls appear as thrown.
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
		}
		Engine.Quit();
	}

	/// <summary>Runs one typed command against the playing game.</summary>
	public static void Run(string line)
	{
		// Repeated spaces are dropped; w[0] is the command word.
		var w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			// "frames N [dt]" plays N frames, each with dt if given, otherwise Engine.frameTime; N
			// of 0 or less plays none.
			case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Engine.Frame(w.Length > 2 ? F(w[2]) : Engine.frameTime); break;
			case "press": Press(w.Skip(1).ToArray()); break;
			// Every word after Type.Method is joined into a single argument.
			case "click": Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); break;
			case "set": Set(w[1], string.Join(" ", w.Skip(2))); break;
			case "gui": Engine.ClickGui(string.Join(" ", w.Skip(1))); Engine.Frame(); break;
			case "key": Engine.PressKey(w[1]); Engine.Frame(); break;
			// axis and tilt only set input and play no frame, unlike most other commands.
			case "axis": Engine.SetAxis(w[1], F(w[2])); break;
			// The word order is x, y, then the mouse name passed first to SetMouse.
			case "mouse": Engine.SetMouse(w[3], F(w[1]), F(w[2])); Engine.Frame(); break;
			case "touch": Engine.SetTouch(int.Parse(w[1]), F(w[2]), F(w[3]), w[4]); Engine.Frame(); break;
			case "tilt": Engine.SetTilt(F(w[1]), F(w[2]), F(w[3])); break;
			case "platform": Engine.SetPlatform(w[1]); break;
			case "scene": SceneManager.LoadScene(w[1]); Engine.Frame(); break;
			case "pause": Engine.Pause(w[1] == "on"); Engine.Frame(); break;
			case "show": Show(); break;
			default: Console.WriteLine("? " + line); break;
		}
	}

	static float F(string s) { return float.Parse(s, Inv); }

	static Component Find(string typeName)
	{
		// The type is matched by its simple name, searching the game's assembly before
		// UnityEngine's; First throws if no type has that name.
		var type = typeof(Config).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).First(t => t.Name == typeName);
		// An active, enabled component (or one that is not a Behaviour) is preferred, and
		// otherwise the first one found is used.
		var found = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>().FirstOrDefault(c => !(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)
			?? UnityEngine.Object.FindObjectsOfType(type).Cast<Component>().FirstOrDefault();
		if (found == null) throw new InvalidOperationException("no active " + typeName);
		return found;
	}

	static string PathOf(Component c)
	{
		string path = c.name;
		// The path is built root first, for example "Canvas/MENU/BtPlay".
		for (var p = c.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
		return path;
	}

	// what a tap on a shown, interactable uGUI button or toggle does: the button's onClick, or the toggle flips;
	// of several shown under one name, a number picks the nth as `show` lists them
	static void Press(string[] w)
	{
		int nth = 0;
		// A number counts only when more words come before it, so "press 2" looks for a control
		// named "2".
		bool numbered = w.Length > 1 && int.TryParse(w[w.Length - 1], out nth);
		var name = string.Join(" ", numbered ? w.Take(w.Length - 1) : w);
		var hits = UnityEngine.Object.FindObjectsOfType<Selectable>()
			.Where(s => (s is Button || s is Toggle) && s.isActiveAndEnabled && s.interactable)
			.Where(s => PathOf(s) == name || PathOf(s).EndsWith("/" + name)).ToList();
		// With no number, more than one match throws; with a number, it must lie between 1 and the
		// match count.
		if (hits.Count == 0 || (numbered ? nth < 1 || nth > hits.Count : hits.Count > 1))
			throw new InvalidOperationException(hits.Count == 0 ? "no shown, interactable button " + name : hits.Count + " shown as " + name + ": add which one, 1 to " + hits.Count);
		var hit = hits[numbered ? nth - 1 : 0];
		// A toggle is flipped through isOn, which raises its onValueChanged listeners; a button
		// has its onClick invoked directly.
		if (hit is Toggle) ((Toggle)hit).isOn = !((Toggle)hit).isOn;
		else ((Button)hit).onClick.Invoke();
		Engine.Frame();
	}

	static void Click(string target, string arg)
	{
		var dot = target.IndexOf('.');
		// The text before the first dot names the component type and the rest names the method, so
		// a target without a dot throws here.
		var comp = Find(target.Substring(0, dot));
		var name = target.Substring(dot + 1);
		var m = comp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.First(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1));
		m.Invoke(comp, arg == null ? null : new[] { Parse(arg, m.GetParameters()[0].ParameterType) });
		Engine.Frame();
	}

	static void Set(string path, string value)
	{
		// The path is a type name followed by member names; every member except the last is read
		// to reach the next object.
		var parts = path.Split('.');
		object target = Find(parts[0]);
		for (int i = 1; i < parts.Length; i++)
		{
			var t = target.GetType();
			var f = t.GetField(parts[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// Fields are searched public and non-public; the property fallback finds only public
			// ones.
			var p = f == null ? t.GetProperty(parts[i]) : null;
			if (i == parts.Length - 1)
			{
				if (f != null) f.SetValue(target, Parse(value, f.FieldType)); else p.SetValue(target, Parse(value, p.PropertyType));
			}
			else target = f != null ? f.GetValue(target) : p.GetValue(target);
		}
		Engine.Frame();
	}

	static object Parse(string s, Type t)
	{
		if (t == typeof(string)) return s;
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (t == typeof(bool)) return bool.Parse(s);
		// Colors are written "r,g,b[,a]" with alpha defaulting to 1, so "1,0,0" is opaque red.
		if (t == typeof(Color)) { var c = s.Split(',').Select(F).ToArray(); return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1f); }
		if (t == typeof(Vector3)) { var v = s.Split(',').Select(F).ToArray(); return new Vector3(v[0], v[1], v[2]); }
		// Any other type, such as int or float, is converted with the invariant culture.
		return Convert.ChangeType(s, t, Inv);
	}

	static void Show()
	{
		Console.WriteLine("scene " + Engine.SceneName);
		// The player is looked up from Config.MyPlayer first, then from the object named "Player".
		var player = Config.MyPlayer ? Config.MyPlayer.gameObject : GameObject.Find("Player");
		if (player) Console.WriteLine("  player " + Pose(player.transform));
		var cam = GameObject.Find("Main Camera");
		if (cam) Console.WriteLine("  camera " + Pose(cam.transform));
		if (AudioListener.pause) Console.WriteLine("  sound paused");
		foreach (var l in Engine.ShownUi()) Console.WriteLine("  " + l);
		foreach (var l in Engine.DrawnLastFrame()) Console.WriteLine("  gui " + l);
		foreach (var l in Engine.TakeLog()) Console.WriteLine("  log " + l);
	}

	// position and angles (y is the heading)
	static string Pose(Transform t)
	{
		Vector3 p = t.position, a = t.eulerAngles;
		// Positions are printed to two decimals and angles to one.
		return string.Format(Inv, "{0} at ({1:0.##}, {2:0.##}, {3:0.##}) angles ({4:0.#}, {5:0.#}, {6:0.#})", t.name, p.x, p.y, p.z, a.x, a.y, a.z);
	}
}
