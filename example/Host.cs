/*
 * Boot resets the engine, registers every scene, starts at MainMenu and runs one frame. Execute
 * splits a command line into words and dispatches it: click, drag and swipe turn an object into a
 * screen point, press there through Input and Engine.Press, step frames, then release; touch,
 * release and escape set input and run a single frame; state builds a text snapshot. The static
 * hit is cleared at the start of each Execute and filled by PressAt, and Missed reads it to
 * explain a failed tap. Input is driven only through mousePosition, SetButton and SetTouches, so a
 * press stays held until the helper that made it releases it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

// The host's part: starts the game at the main menu and turns typed commands into input and frames.
public static class Host
{
	public static void Boot()
	{
		Engine.Reset();
		Scenes.RegisterAll();
		Engine.StartAt("MainMenu");
		Engine.Frame();
	}

	public static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	public static void Wait(float seconds)
	{
		Engine.Run(seconds);
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	public static Vector3 ScreenPoint(GameObject go)
	{
		Camera cam = Camera.main;
		// With no main camera every object maps to the screen centre.
		if (cam == null) return new Vector3(Screen.width / 2, Screen.height / 2, 0);
		tk2dCamera tk = cam.GetComponent<tk2dCamera>();
		float zoom = tk != null ? tk.zoomScale : 1;
		// The offset from the camera is scaled by the tk2d zoom and then shifted by half the
		// screen. With the camera at (260, 400), zoom 1 and an object at (300, 500), d is (40,
		// 100), so the point is 40 right of and 100 above the centre.
		Vector3 d = (go.transform.position - cam.transform.position) * zoom;
		return new Vector3(d.x + Screen.width / 2, d.y + Screen.height / 2, 0);
	}

	// What the camera sees: objects whose position falls inside the screen.
	static bool OnScreen(GameObject go)
	{
		Vector3 p = ScreenPoint(go);
		// The bounds are inclusive, so a point lying exactly on a screen edge still counts as on
		// screen.
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	// What the command's press hit: its name, "" for nothing, null when there was no object to press at.
	static string hit;

	// The finger goes down at the object's screen point; the press lands on what is in front there.
	static bool PressAt(GameObject go)
	{
		Vector3 p = ScreenPoint(go);
		Input.mousePosition = p;
		Input.SetButton(true);
		Input.SetTouches(p);
		GameObject front = Engine.Press(p);
		hit = front == null ? "" : front.name;
		// True only when the front object is go itself; a hit on a child or on anything else still
		// presses but reports a miss.
		return front == go;
	}

	static string Missed(string name)
	{
		// null means no press was made, "" means the press hit nothing, anything else names what
		// it hit instead.
		return "no tap landed on " + name + (hit == null ? ": there is none" : hit == "" ? ": nothing was hit" : ": it hit " + hit);
	}

	public static bool Click(string name)
	{
		GameObject go = Find(name);
		// An unknown name returns false without running any frames.
		return go != null && Click(go);
	}

	public static bool Click(GameObject go)
	{
		bool landed = PressAt(go);
		// Two frames with the button held and two after release let per-frame scripts see both the
		// down state and the release.
		Engine.Frame();
		Engine.Frame();
		Input.SetButton(false);
		Input.SetTouches();
		Engine.Frame();
		Engine.Frame();
		return landed;
	}

	public static bool Drag(string name, float dx, float dy)
	{
		GameObject go = Find(name);
		return go != null && Drag(go, dx, dy);
	}

	public static bool Drag(GameObject go, float dx, float dy)
	{
		bool landed = PressAt(go);
		Vector3 start = Input.mousePosition;
		// One frame runs with the finger still at its start point before any movement.
		Engine.Frame();
		// The finger moves over 0.2 s, a step each frame.
		for (int k = 1; k <= 12; k++)
		{
			// Each frame moves k/12 of the way: a 60-unit drag advances 5 units a frame and
			// reaches the full 60 on the twelfth.
			Input.mousePosition = start + new Vector3(dx, dy, 0) * (k / 12f);
			Input.SetTouches(Input.mousePosition);
			Engine.Frame();
		}
		Input.SetButton(false);
		Input.SetTouches();
		// After release 0.1 s runs, giving scripts that react to the drop time to act.
		Engine.Run(0.1f);
		return landed;
	}

	public static GameObject Tile(int row, int col)
	{
		// The level's MainScript is preferred, and the tutorial's is tried only when there is
		// none; row and col index its types array directly.
		GameObject main = GameObject.FindGameObjectWithTag("MainScript");
		if (main != null)
			return main.GetComponent<MainScript>().types[row, col];
		GameObject tutorial = GameObject.FindGameObjectWithTag("TutorialMainScript");
		return tutorial != null ? tutorial.GetComponent<TutorialMainScript>().types[row, col] : null;
	}

	public static bool Swipe(int row, int col, string dir)
	{
		GameObject tile = Tile(row, col);
		if (tile == null) return false;
		// Each direction is one 60-unit cell; any other word gives a zero drag, which still
		// presses the tile.
		float dx = dir == "left" ? -60 : dir == "right" ? 60 : 0;
		float dy = dir == "up" ? 60 : dir == "down" ? -60 : 0;
		return Drag(tile, dx, dy);
	}

	public static void Touch(params Vector2[] points)
	{
		// The given points replace all current touches, so passing none behaves like Release.
		Input.SetTouches(points);
		Engine.Frame();
	}

	public static void Release()
	{
		Input.SetTouches();
		Engine.Frame();
	}

	public static void Escape()
	{
		Input.PressKey(KeyCode.Escape);
		Engine.Frame();
	}

	static object Field(GameObject go, string field)
	{
		// The first MonoBehaviour that has a field of this name, public or private, supplies its
		// value; null when none has it.
		foreach (Component c in go.GetComponents(typeof(MonoBehaviour)))
		{
			FieldInfo f = c.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (f != null) return f.GetValue(c);
		}
		return null;
	}

	static void Board(StringBuilder sb, GameObject[,] types, GameObject[,] units)
	{
		if (units != null)
		{
			// One customer can fill several cells, so the set lists each object once, at the first
			// cell met in row-major order.
			var seen = new HashSet<GameObject>();
			for (int i = 0; i < units.GetLength(0); i++)
				for (int x = 0; x < units.GetLength(1); x++)
					if (units[i, x] != null && seen.Add(units[i, x]))
						sb.AppendLine("customer " + units[i, x].name + " at " + i + "," + x + " needs " + Field(units[i, x], "neededBreadAmount") + " " + Field(units[i, x], "neededBreadTag"));
		}
		if (types == null) return;
		sb.AppendLine("board:");
		for (int i = 0; i < types.GetLength(0); i++)
		{
			var row = new List<string>();
			for (int x = 0; x < types.GetLength(1); x++)
				row.Add(types[i, x] == null || !types[i, x].renderer.enabled ? "....." : types[i, x].tag);
			sb.AppendLine("  " + string.Join(" ", row));
		}
	}

	public static string State()
	{
		var sb = new StringBuilder();
		// Invariant culture keeps the decimal point the same whatever the machine's locale.
		sb.AppendLine("scene " + Application.loadedLevelName + " time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " timeScale " + Time.timeScale);
		if (Camera.main != null)
			sb.AppendLine("camera " + Camera.main.transform.position + (Camera.main.GetComponent<tk2dCamera>() != null ? " zoom " + Camera.main.GetComponent<tk2dCamera>().zoomScale.ToString("0.00", CultureInfo.InvariantCulture) : ""));
		GameObject main = GameObject.FindGameObjectWithTag("MainScript");
		if (main != null && main.GetComponent<MainScript>() != null)
		{
			MainScript m = main.GetComponent<MainScript>();
			sb.AppendLine("gold " + m.gold);
			Board(sb, m.types, m.units);
		}
		GameObject tutorial = GameObject.FindGameObjectWithTag("TutorialMainScript");
		if (tutorial != null)
		{
			TutorialMainScript t = tutorial.GetComponent<TutorialMainScript>();
			sb.AppendLine("gold " + t.gold + " stage " + t.stage);
			Board(sb, t.types, t.units);
		}
		// The list is copied with ToList before it is walked.
		foreach (GameObject go in Engine.SceneObjects.ToList())
		{
			// Objects that are inactive, hidden or off screen are skipped.
			if (!go.activeInHierarchy || (go.renderer != null && !go.renderer.enabled) || !OnScreen(go)) continue;
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			if (text != null && !string.IsNullOrEmpty(text.text))
				sb.AppendLine("text " + go.name + ": " + text.text);
			tk2dSprite sprite = go.GetComponent<tk2dSprite>();
			// Spawned copies whose names end in (Clone) list their text but not their sprite.
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName) && !go.name.EndsWith("(Clone)"))
				sb.AppendLine("sprite " + go.name + ": " + sprite.spriteName);
		}
		foreach (KeyValuePair<string, object> pref in PlayerPrefs.All)
			sb.AppendLine("pref " + pref.Key + " = " + pref.Value);
		foreach (GameObject go in Engine.SceneObjects.ToList())
			foreach (Component c in go.GetComponents(typeof(AudioSource)))
			{
				AudioSource a = (AudioSource)c;
				if (a.isPlaying && a.clip != null)
					sb.AppendLine("audio " + go.name + " plays " + a.clip.name + " volume " + a.volume.ToString(CultureInfo.InvariantCulture));
				if (a.oneShots.Count > 0)
					sb.AppendLine("audio " + go.name + " one-shots " + string.Join(", ", a.oneShots.Select(s => s == null ? "none" : s.name)));
				// One-shots are cleared after they are read, so each state reports only those
				// played since the last state.
				a.oneShots.Clear();
			}
		return sb.ToString().TrimEnd();
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	public static string Execute(string line)
	{
		// A null separator array splits on any whitespace, and empty entries are dropped.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		// Reset here so that a tap on a name that does not exist reports "there is none".
		hit = null;
		switch (w[0])
		{
			case "load": Load(w[1]); return "loaded " + Application.loadedLevelName;
			case "wait": Wait(F(w[1])); return "";
			case "click": return Click(w[1]) ? "" : Missed(w[1]);
			case "drag": return Drag(w[1], F(w[2]), F(w[3])) ? "" : Missed(w[1]);
			case "swipe": return Swipe(int.Parse(w[1]), int.Parse(w[2]), w[3]) ? "" : Missed("the tile at " + w[1] + "," + w[2]);
			case "touch":
				var points = new List<Vector2>();
				// Words are read in X Y pairs, and an odd trailing value is ignored.
				for (int i = 1; i + 1 < w.Length; i += 2) points.Add(new Vector2(F(w[i]), F(w[i + 1])));
				Touch(points.ToArray());
				return "";
			case "release": Release(); return "";
			case "escape": Escape(); return "";
			case "state": return State();
			// Any unknown command returns the usage list.
			default: return "commands: load SCENE | wait SECONDS | click NAME | drag NAME DX DY | swipe ROW COL left|right|up|down | touch X Y [X2 Y2] | release | escape | state";
		}
	}
}
