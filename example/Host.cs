// The host's part of the game, in place of the Unity editor and player: builds the scene in code (what the
// scene file and the serializer give in Unity), steps the player loop 30 frames a second, and turns typed
// commands into NGUI's clicks, held keys, touches and the ball's collisions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds the scene's script list between BuildScene and Fill and turns each command into input
/// followed by frames; every command but show ends by running at least one frame, so the game has
/// moved on before the next line is read.
/// </summary>
public static class Host
{
	/// <summary>
	/// One frame's seconds: Frames divides by it, so 0.5 seconds is Round(0.5 * 30) = 15 frames.
	/// </summary>
	const float FrameTime = 1f / 30;
	/// <summary>
	/// The child names Car gives each car; Show looks for the same names to report torque, in this
	/// order.
	/// </summary>
	static readonly string[] Wheels = { "LB", "LF", "RB", "RF" };
	// public fields of the scripts whose object goes by another name
	static readonly Dictionary<string, string> ObjectNamed = new Dictionary<string, string>
	{
		{ "ResumeGame", "ResumeBtn" }, { "PauseGame", "PauseBtn" }, { "manuBtn", "ManuBtn" },
		{ "ManuPanel", "MenuPanel" }, { "Menupanel", "MenuPanel" }, { "ball", "BallSphere" },
	};
	/// <summary>
	/// Filled by Script&lt;T&gt; while BuildScene runs and read by Fill at its end; each BuildScene
	/// call starts it afresh.
	/// </summary>
	static List<MonoBehaviour> scripts;

	public static void Main()
	{
		// Loaded first, so the first command meets a scene that has already run one frame.
		Load();
		string line;
		// ReadLine returns null at end of input, which ends the loop.
		while ((line = Console.ReadLine()) != null)
			Do(line);
	}

	// the level, loaded and one frame run
	public static void Load()
	{
		Engine.Load("Game", BuildScene);
		// A single frame, the least Frames ever runs.
		Frames(FrameTime);
	}

	public static void Do(string line)
	{
		// A null separator splits on any whitespace and runs of it collapse, so "  wait   2 "
		// gives "wait" and "2"; a blank line is ignored.
		var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		try
		{
			switch (words[0])
			{
				case "click": Click(words[1]); break;
				// The words between the command and the last one are key names and the last is the
				// seconds: "key A D 1.5" holds A and D together; "key" alone gives Take(-1), no
				// keys, then fails to parse "key" as a number and prints the usage.
				case "key": Key(words.Skip(1).Take(words.Length - 2).ToArray(), Number(words[words.Length - 1])); break;
				case "touch": Touch(Number(words[1]), Number(words[2]), Number(words[3])); break;
				case "hit": Hit(words[1]); break;
				case "wait": Frames(Number(words[1])); break;
				case "show": Show(words[1]); break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			// A missing word or a word that is not a number lands here; any other exception leaves
			// Main and ends the loop.
			Console.WriteLine("usage: click NAME | key KEY... SECONDS | touch X Y SECONDS | hit NAME | wait SECONDS | show NAME");
		}
	}

	/// <summary>
	/// The invariant culture reads "0.5" the same in any locale; anything unparsable throws
	/// FormatException for Do to catch.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	// at least one frame; a lifted finger is gone after the frame that saw it lift
	static void Frames(float seconds)
	{
		// Seconds rounded to whole frames with at least one: 0.01 gives Round(0.3) = 0 and so 1
		// frame; ties go to even, so 2.5 frames becomes 2; a negative time also runs 1.
		for (int n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); n > 0; n--)
		{
			Engine.Frame(FrameTime);
			// After each frame, touches marked Ended are dropped, so scripts see a lift for
			// exactly one frame.
			Input.touches = Input.touches.Where(t => t.phase != TouchPhase.Ended).ToArray();
			// The rest turn Stationary, so Began is seen only on the first frame after a finger is
			// added.
			for (int i = 0; i < Input.touches.Length; i++)
				Input.touches[i].phase = TouchPhase.Stationary;
		}
	}

	static GameObject Active(string name)
	{
		// Unity's Find returns active objects only; Show falls back to the whole scene list to
		// reach inactive ones.
		var found = GameObject.Find(name);
		if (found == null)
			Console.WriteLine("no active object named " + name);
		return found;
	}

	static void Click(string name)
	{
		var button = Active(name);
		if (button == null)
			return;
		// A button with no collider is still clicked; only a collider that is present and turned
		// off blocks the click.
		var collider = button.GetComponent<BoxCollider>();
		if (collider != null && !collider.enabled)
		{
			Console.WriteLine(name + "'s collider is off: the click is ignored");
			return;
		}
		// SendMessage calls OnClick on every script of the object that has one.
		button.SendMessage("OnClick");
		// 15 frames let the click's effects play before the next command.
		Frames(0.5f);
	}

	// held together for the seconds; the next frame sees them released
	static void Key(string[] names, float seconds)
	{
		var keys = new List<KeyCode>();
		foreach (var name in names)
		{
			KeyCode key;
			// The name must match a KeyCode member exactly, with the same case.
			if (!Enum.TryParse(name, out key))
			{
				Console.WriteLine("unknown key: " + name + " (keys: " + string.Join(" ", Enum.GetNames(typeof(KeyCode))) + ")");
				// One bad name cancels the whole command before any key is held.
				return;
			}
			keys.Add(key);
		}
		// UnionWith keeps a key named twice only once.
		Input.heldKeys.UnionWith(keys);
		Frames(seconds);
		// Clear releases every held key after the last frame, so the next frame sees none of them.
		Input.heldKeys.Clear();
	}

	// a finger down for the seconds; the next frame sees it lift
	static void Touch(float x, float y, float seconds)
	{
		// Appended so a finger already down stays; the new one starts as Began.
		Input.touches = Input.touches.Append(new UnityEngine.Touch { position = new Vector2(x, y), phase = TouchPhase.Began }).ToArray();
		Frames(seconds);
		// Every finger is marked Ended, not just this one; the next Frames call shows the lift for
		// one frame and then removes them.
		for (int i = 0; i < Input.touches.Length; i++)
			Input.touches[i].phase = TouchPhase.Ended;
	}

	static void Hit(string name)
	{
		// The ball is looked up first; if it is missing, that is reported and the other object is
		// not searched.
		var ball = Active("BallSphere");
		var other = ball == null ? null : Active(name);
		if (other == null)
			return;
		// The script receives a Collision built around the named object, as a real collision would
		// deliver it.
		ball.SendMessage("OnCollisionEnter", new Collision(other));
		Frames(0.5f);
	}

	static void Show(string name)
	{
		// With a duplicated name such as Selected or CroseButton, this shows whichever object Find
		// or the scene order yields first.
		var shown = GameObject.Find(name) ?? Engine.Scene.FirstOrDefault(g => g.name == name);
		if (shown == null)
		{
			Console.WriteLine("no object named " + name);
			return;
		}
		var t = shown.transform;
		// BallSphere under the inactive GroundParent, for example, reads "active, under an
		// inactive parent".
		var lines = new List<string>
		{
			name + ": " + (shown.activeInHierarchy ? "active" : shown.activeSelf ? "active, under an inactive parent" : "inactive")
				+ (t.parent == null ? "" : ", under " + t.parent.name),
			"  position " + Text(t.position) + ", local " + Text(t.localPosition) + ", angles " + Text(t.eulerAngles),
		};
		// Only direct children are listed, found by scanning the whole scene for this parent.
		var children = Engine.Scene.Where(g => g.transform.parent == t).Select(g => g.name).ToList();
		if (children.Count > 0)
			lines.Add("  children " + string.Join(" ", children));
		if (shown.GetComponent<UILabel>() != null)
			lines.Add("  text \"" + shown.GetComponent<UILabel>().text.Replace("\n", "\\n") + "\"");
		if (shown.GetComponent<UISlider>() != null)
			lines.Add("  slider " + shown.GetComponent<UISlider>().sliderValue.ToString("0.###", CultureInfo.InvariantCulture));
		if (shown.rigidbody != null)
			lines.Add("  velocity " + Text(shown.rigidbody.velocity) + ", constraints " + shown.rigidbody.constraints);
		// Each wheel child made by Car carries a WheelCollider, whose motor torque is read.
		var wheels = Wheels.Where(w => t.FindChild(w) != null).Select(w => w + " " + t.FindChild(w).GetComponent<WheelCollider>().motorTorque);
		if (wheels.Any())
			lines.Add("  torque " + string.Join(", ", wheels));
		if (shown.GetComponent<NavMeshAgent>() != null)
			lines.Add("  agent speed " + shown.GetComponent<NavMeshAgent>().speed.ToString(CultureInfo.InvariantCulture));
		if (shown.GetComponent<BoxCollider>() != null)
			lines.Add("  collider " + (shown.GetComponent<BoxCollider>().enabled ? "on" : "off"));
		if (shown.GetComponent<AudioSource>() != null)
			lines.Add("  audio " + (shown.GetComponent<AudioSource>().enabled ? "on" : "off"));
		// Printed in one write, so the object's lines stay together.
		Console.WriteLine(string.Join(Environment.NewLine, lines));
	}

	static string Text(Vector3 v)
	{
		// At most two decimals with trailing zeros dropped: (1.5, 0, 900.126) prints (1.5, 0,
		// 900.13).
		return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
	}

	// ---- the scene ----

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var made = new GameObject(name);
		// A null parent leaves the object at the scene's root.
		made.transform.parent = parent == null ? null : parent.transform;
		made.SetActive(active);
		return made;
	}

	static T Script<T>(GameObject on) where T : MonoBehaviour, new()
	{
		// Each script goes into the list so Fill can wire it once the whole scene exists;
		// components added with AddComponent alone, like AddsManager, are never filled.
		var script = on.AddComponent<T>();
		scripts.Add(script);
		return script;
	}

	// clickable: a collider for the touch and a click sound, off until the script plays it
	static GameObject Button<T>(string name, GameObject parent, bool active = true) where T : MonoBehaviour, new()
	{
		var button = Make(name, parent, active);
		button.AddComponent<BoxCollider>();
		// The click sound starts off and stays off until a script turns it on.
		button.AddComponent<AudioSource>().enabled = false;
		Script<T>(button);
		return button;
	}

	static GameObject Car(string name, GameObject parent, Vector3 at)
	{
		var car = Make(name, parent);
		car.transform.localPosition = at;
		// A rigid body plus the four named wheel children make it a car that Show can report.
		car.AddComponent<Rigidbody>();
		foreach (var wheel in Wheels)
			Make(wheel, car).AddComponent<WheelCollider>();
		return car;
	}

	static void Place(GameObject placed, float x, float y, float z) { placed.transform.localPosition = new Vector3(x, y, z); }

	static void BuildScene()
	{
		// Reset here, so a rebuilt scene does not fill scripts from an earlier one.
		scripts = new List<MonoBehaviour>();
		var camera = Make("Camera");
		Place(camera, 0, 50, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		Script<FixedAspectRatio>(camera);
		Script<sound>(camera);
		var touchHandler = Script<BumperBallGameTouchHandler>(camera);
		// The camera field is non-public on the TouchHandler type, so Fill cannot reach it;
		// reflection sets it to this camera.
		typeof(TouchHandler).GetField("cam", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(touchHandler, camera.camera);
		Make("AddsManager").AddComponent<AddsManager>();

		var menu = Make("MenuPanel");
		foreach (var name in new[] { "SinglePlayer", "MultiPlayer", "SelectCar", "SoundOn", "SoundOff", "GoProBtn" })
			Button<MenuHandlerScript>(name, menu);
		Button<ThemeSelection>("ThemeSelect", menu);
		// Built inactive; its children are active themselves but hidden while the panel is off.
		var confirm = Make("ConfirmPurchase", null, false);
		foreach (var name in new[] { "Yes", "No", "Close" })
			Button<MenuHandlerScript>(name, confirm);
		Make("text", confirm).AddComponent<UILabel>();
		Make("ConfirmPurchase2", null, false);

		var carPanel = Make("ChoseCarPanel", null, false);
		for (int i = 1; i <= 4; i++)
		{
			Make("Car" + i, carPanel);
			Make("Car" + i + "Parent", carPanel);
		}
		foreach (var name in new[] { "Selected", "LockedCar", "CoinsStatusLbl" })
			Make(name, carPanel);
		foreach (var name in new[] { "RightArrowCarSelect", "LeftArrowCarSelect" })
			Button<CarSelectArrowHandler>(name, carPanel);
		foreach (var name in new[] { "CarSelectBtn", "CroseButton" })
			Button<MenuHandlerScript>(name, carPanel);

		var themePanel = Make("ChoseThemePanel", null, false);
		for (int i = 1; i <= 6; i++)
		{
			Make("theme" + i, themePanel);
			Make("theme" + i + "Parent", themePanel);
		}
		// A second Selected and a second CroseButton: Fill gives ThemeSelection this panel's and
		// every other script the car panel's.
		foreach (var name in new[] { "Selected", "LockedTheme", "CoinsStatusThemeLbl" })
			Make(name, themePanel);
		foreach (var name in new[] { "RightArrowThemeSelect", "LeftArrowThemeSelect", "ThemeSelectBtn", "CroseButton" })
			Button<ThemeSelection>(name, themePanel);

		Make("RightSideScore").AddComponent<UILabel>().text = "0";
		Make("LeftSideScore").AddComponent<UILabel>().text = "0";
		Make("ProgressBar").AddComponent<UISlider>();

		// Inactive until play starts, so nothing under it is found by Find until then.
		var ground = Make("GroundParent", null, false);
		var ball = Make("BallSphere", ground);
		Place(ball, 0, 21, 900);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<AudioSource>().enabled = false;
		Script<ScoreHandlerScript>(ball);
		Place(Make("GoalLeft", ground), -300, 0, 900);
		Place(Make("GoalRight", ground), 300, 0, 900);
		Make("ThemePanel", ground);
		var arrow = Make("Arrow", ground);
		Place(arrow, 0, 40, 900);
		Script<RotateToTarget>(arrow);
		Button<PauseHandler>("PauseBtn", ground);
		// Resume and menu buttons start off and stay hidden while the game runs unpaused.
		Button<PauseHandler>("ResumeBtn", ground, false);
		Button<PauseHandler>("ManuBtn", ground, false);
		Make("ResumeBg", ground, false);
		// the joysticks, seen by the camera at screen (20, 10) and (80, 10), 2 wide
		foreach (var player in new[] { "P1", "P2" })
		{
			var stick = Make(player, ground);
			Place(stick, player == "P1" ? 20 : 80, 0, 10);
			var imageArrow = Make("ImageArrow", stick);
			imageArrow.transform.localScale = new Vector3(2, 1, 2);
			imageArrow.AddComponent<BoxCollider>();
			Place(Make("InnerCircle", stick), 0, 30, 0);
		}
		var single = Make("singlePlayer", ground, false);
		Make("carParentSP", single);
		var opponent = Make("Car2OponentSP", single);
		Place(opponent, -157, 31, 950);
		opponent.AddComponent<Rigidbody>();
		opponent.AddComponent<BoxCollider>();
		opponent.AddComponent<NavMeshAgent>();
		var multi = Make("multiPlayer", ground, false);
		Make("carParentMP", multi);
		// The multiplayer opponent is a full car with wheels, unlike the single-player one, which
		// has a nav agent instead.
		Car("Car2MP", multi, new Vector3(-170, 100, 970));

		var restart = Make("restartPanel", null, false);
		foreach (var name in new[] { "PlayAgainLbl", "MenuLbl" })
			Button<RestartPanelHandlerScript>(name, restart);
		foreach (var name in new[] { "BgWin", "BgLose", "BgDraw" })
			Make(name, restart);

		// Car1 to Car4 are registered under their names and also remain at the scene's root.
		for (int i = 1; i <= 4; i++)
			Resources.Register("Car" + i, Car("Car" + i, null, Vector3.zero));
		for (int i = 1; i <= 5; i++)
			Resources.Register("themePlane" + i, Make("themePlane" + i));

		// Runs last, so every object a field names already exists.
		foreach (var script in scripts)
			Fill(script);
	}

	// every public field of a script, by the name of the object; the theme chooser's Selected and
	// CroseButton are its own panel's, the other scripts' are the car chooser's
	static void Fill(MonoBehaviour script)
	{
		// Both panels exist by now, so First does not throw; ThemeSelection prefers its own panel,
		// every other script the car panel.
		var own = Engine.Scene.First(g => g.name == (script is ThemeSelection ? "ChoseThemePanel" : "ChoseCarPanel"));
		foreach (var field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			string name;
			if (!ObjectNamed.TryGetValue(field.Name, out name))
				name = field.Name;
			// Objects under the preferred panel sort first; OrderBy is stable, so among the rest
			// the scene order decides.
			var named = Engine.Scene.Where(g => g.name == name).OrderBy(g => Under(g, own) ? 0 : 1).FirstOrDefault();
			// A GameObject or Transform field with no object of that name stays unset.
			if (field.FieldType == typeof(GameObject) && named != null)
				field.SetValue(script, named);
			else if (field.FieldType == typeof(Transform) && named != null)
				field.SetValue(script, named.transform);
			else if (field.FieldType == typeof(UISlider))
				field.SetValue(script, GameObject.Find("ProgressBar").GetComponent<UISlider>());
			else if (field.FieldType == typeof(CarSelectArrowHandler))
				field.SetValue(script, Engine.Scene.First(g => g.name == "RightArrowCarSelect").GetComponent<CarSelectArrowHandler>());
			else if (field.FieldType == typeof(AudioClip))
				field.SetValue(script, new AudioClip { name = "audience" });
		}
	}

	static bool Under(GameObject g, GameObject root)
	{
		// Starts at the object itself, so the root counts as under itself.
		for (var t = g.transform; t != null; t = t.parent)
			if (t.gameObject == root)
				return true;
		return false;
	}
}
