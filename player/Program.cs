/*
 * Hosts the game's scripts in a console. Start registers a builder for each scene name in
 * Application.scenes, loads "start" and runs frames until the main menu is up. Main then passes
 * each line of standard input to Command until input ends or a script calls Application.Quit. Each
 * builder creates the scene's objects through Add and the small helpers and fills the fields a
 * script reads. RunFrame calls the builder with isLoadingLevel set, so Awake and Start run only
 * once the scene is whole. Command turns a line into a tap, key, collision, pose change, script or
 * scene load, then runs one frame, or 60 frames for each second of a wait; Call, Collide and
 * AddScript reach scripts by name through reflection and SendMessage.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part on the engine stand-in: builds each scene's objects in code, with
/// their fields set as the inspector would, runs the frames and reads taps, keys and what physics
/// would deliver from standard input, one command a line (see README.md).
/// </summary>
public static class Player
{
	/// <summary>
	/// The scene of each level button, 1 to 20, as levelSelectionManager.ButtonPressed maps them.
	/// </summary>
	public static readonly string[] levels = { "level 1", "level 01", "level 1-1", "level 01-1", "level 2", "level 3", "level 02", "level 02-1", "level 03", "level 03-1", "level 04", "level 05", "level 05-1", "level 05-2", "level 06", "level 07", "level 07-1", "level 08", "level 09", "level 10" };

	public static void Main ()
	{
		// The splash scene runs through to the main menu first, so the first command already finds
		// mainMenuManager in the scene.
		Start ();
		string line;
		// quitRequested is checked before reading, so a Quit during a command ends the program
		// without waiting for another line.
		while (!Application.quitRequested && (line = Console.ReadLine ()) != null)
			Command (line);
	}

	/// <summary>
	/// Opens the first scene and runs frames until the main menu has started.
	/// </summary>
	public static void Start ()
	{
		Application.scenes ["start"] = () => Add<loadMainMenu> ("loadMainMenu");
		Application.scenes ["main menu"] = MainMenu;
		Application.scenes ["instructions"] = Instructions;
		Application.scenes ["level selection"] = () => LevelSelection (1);
		Application.scenes ["level selection 1"] = () => LevelSelection (2);
		Application.scenes ["menu"] = () => Add<MenuManager> ("MenuManager");
		for (int i = 0; i < levels.Length; i++) {
			// Copied inside the loop so each lambda keeps its own number: "level 1" builds
			// Level(1) and "level 10", at index 19, builds Level(20). A lambda capturing i would
			// see 20 and build Level(21) for every level.
			int levelNo = i + 1;
			Application.scenes [levels [i]] = () => Level (levelNo);
		}
		// Free roam builds the same level scene, with levelNo 0.
		Application.scenes ["free roam"] = () => Level (0);
		Application.scenes ["level complete"] = LevelComplete;
		Application.scenes ["level failed - wrecked"] = LevelFailed;
		Time.timeScale = 1;
		Application.LoadLevel ("start");
		// LoadLevel only records the name; the scene is built at the end of the first RunFrame.
		// The loop ends only when a script in that scene loads "main menu".
		do
			Application.RunFrame ();
		while (Application.loadedLevelName != "main menu");
	}

	/// <summary>
	/// The constructor registers the object in GameObject.all, which is where Find,
	/// FindObjectsOfType and Show look. During a scene build the component's Awake waits until the
	/// scene is whole.
	/// </summary>
	static T Add<T> (string name, string tag = "Untagged") where T : Component
	{
		GameObject go = new GameObject (name);
		go.tag = tag;
		return go.AddComponent<T> ();
	}

	static AudioClip Clip (string name, float length)
	{
		AudioClip clip = new AudioClip ();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	/// <summary>
	/// An AudioSource on the object; music loops.
	/// </summary>
	static AudioSource Source (Component on, string clip = "music")
	{
		AudioSource source = on.gameObject.AddComponent<AudioSource> ();
		// Music is 120 s long and any other clip 2 s. The length only drives
		// AudioSource.isPlaying: a non-looping 2 s clip reads as silent 120 frames after Play.
		source.clip = Clip (clip, clip == "music" ? 120 : 2);
		source.loop = clip == "music";
		return source;
	}

	static Camera Cam ()
	{
		Camera cam = Add<Camera> ("Main Camera");
		cam.transform.position = new Vector3 (0, 0, -10);
		return cam;
	}

	static T Off<T> (T behaviour) where T : Behaviour
	{
		// Returns its argument so it can wrap an Add call inline and still be assigned to a field.
		behaviour.enabled = false;
		return behaviour;
	}

	static Slider Bar ()
	{
		Slider bar = Add<Slider> ("loading bar");
		// With a maximum of 100 the bar takes percentages; Slider clamps what is set, so 130 reads
		// back as 100.
		bar.maxValue = 100;
		return bar;
	}

	static void MainMenu ()
	{
		mainMenuManager m = Add<mainMenuManager> ("mainMenuManager");
		m.audio = Source (m);
		// The same clip object as the source's own, so music and audio.clip compare equal.
		m.music = m.audio.clip;
		m.buttonSound = Clip ("button", 0.2f);
		m.soundOn = Add<Image> ("soundOn");
		m.soundOff = Off (Add<Image> ("soundOff"));
		m.menu = Add<Canvas> ("menu");
		m.exit = Off (Add<Canvas> ("exit"));
		m.cam = Cam ();
	}

	static void Instructions ()
	{
		instructionManager m = Add<instructionManager> ("instructionManager");
		// The return value is not kept: the manager reaches this source through Component.audio,
		// which is GetComponent<AudioSource>.
		Source (m);
		m.buttonSound = Clip ("button", 0.2f);
		m.cam = Cam ();
	}

	/// <summary>
	/// Screen 1 holds levels 1 to 10, screen 2 levels 11 to 20; level 1 has no lock image.
	/// </summary>
	static void LevelSelection (int screen)
	{
		levelSelectionManager m = Add<levelSelectionManager> ("levelSelectionManager");
		Source (m);
		m.screen = screen;
		m.levels = Add<Canvas> ("levels");
		m.loading = Off (Add<Canvas> ("loading"));
		m.loadingBar = Bar ();
		m.buttonSound = Clip ("button", 0.2f);
		m.cam = Cam ();
		// Screen 1 gives 1 and screen 2 gives 11. The Where drops level 1, so screen 1 has 9 lock
		// images (2 to 10) and screen 2 has 10 (11 to 20).
		int first = screen * 10 - 9;
		m.lockImages = Enumerable.Range (first, 10).Where (i => i > 1).Select (i => Add<Image> ("lock " + i)).ToArray ();
		string[] others = screen == 1 ? new[] { "back", "free roam", "NextButton" } : new[] { "back", "free roam", "BackButton", "BackButton2" };
		// Buttons exist as named objects so that a call command with a Button parameter can find
		// them by name, for example "Level12".
		foreach (string button in Enumerable.Range (first, 10).Select (i => "Level" + i).Concat (others))
			Add<Button> (button);
	}

	static WheelCollider Wheel (string place, out Transform tyre)
	{
		// The tyre is a bare transform on its own object, separate from the collider's object.
		tyre = new GameObject ("tyre " + place).transform;
		return Add<WheelCollider> ("wheel " + place);
	}

	static void Level (int levelNo)
	{
		GameObject car = new GameObject ("car");
		car.AddComponent<AudioSource> ();
		car.AddComponent<Rigidbody> ();
		carController c = car.AddComponent<carController> ();
		car.AddComponent<RollOverManager> ();
		c.car = car;
		c.levelNo = levelNo;
		c.wheelFL = Wheel ("FL", out c.wheelFLTrans);
		c.wheelFR = Wheel ("FR", out c.wheelFRTrans);
		c.wheelBL = Wheel ("BL", out c.wheelBLTrans);
		c.wheelBR = Wheel ("BR", out c.wheelBRTrans);
		c.crash = Clip ("crash", 1);
		c.gamePlay = Clip ("gamePlay", 30);
		c.engineIdle = Clip ("engineIdle", 2);
		c.applause = Clip ("applause", 3);
		// The engine object gets its own non-looping source with a 2 s clip named "engine"; the
		// car keeps only that clip.
		c.engine = Source (Add<engineSound> ("engine"), "engine").clip;
		c.myCanvas = new GameObject ("play canvas");
		c.pauseCanvas = new GameObject ("pause canvas");
		c.loadingCanvas = new GameObject ("loading canvas");
		c.loadingCanvas.SetActive (false);
		c.helpArrow = new GameObject ("help arrow");
		c.points = new GameObject ("points");
		c.loadingBar = Bar ();
		c.cam = Cam ();
		c.cam.transform.position = new Vector3 (8, 6, -10);
		// The camera carries a looping music source of its own.
		Source (c.cam);
		CameraFollow follow = c.cam.gameObject.AddComponent<CameraFollow> ();
		follow.target = car.transform;
		follow.x = follow.y = 0.5f;
		ScoreManager score = Add<ScoreManager> ("score");
		score.displayText = score.gameObject.AddComponent<Text> ();
		for (int i = 0; i < 3; i++)
			Add<Collider> ("arrow", "follow");
		Add<Collider> ("finish", "finish");
		// Ground hangs under NightCity, so it counts as active, and can be found, only while
		// NightCity is active.
		Add<Collider> ("ground", "ground").transform.parent = new GameObject ("NightCity").transform;
		Add<Collider> ("ramp", "ramp");
	}

	static void LevelComplete ()
	{
		levelCompleteManager m = Add<levelCompleteManager> ("levelCompleteManager");
		Source (m);
		m.score = Add<Text> ("score");
		m.rateUs = new GameObject ("rateUs");
		m.buttonSound = Clip ("button", 0.2f);
		m.cam = Cam ();
	}

	static void LevelFailed ()
	{
		levelFailedManager m = Add<levelFailedManager> ("levelFailedManager");
		Source (m);
		m.failed = Add<Canvas> ("failed");
		m.loading = Off (Add<Canvas> ("loading"));
		m.loadingBar = Bar ();
		m.buttonSound = Clip ("button", 0.2f);
		m.cam = Cam ();
	}

	/// <summary>
	/// Runs one command, then one frame (wait runs its own frames).
	/// </summary>
	public static void Command (string line)
	{
		// Splitting at most in two keeps the arguments whole: "move 1 2 3" gives the verb "move"
		// and the rest "1 2 3".
		string[] words = line.Trim ().Split (new[] { ' ' }, 2);
		string verb = words [0], rest = words.Length > 1 ? words [1].Trim () : "";
		// Looked up before the verb runs; in menu scenes it is null, which the checks below rely
		// on.
		GameObject car = GameObject.Find ("car");
		// Every command, failed ones included, runs this one frame; only wait changes the count.
		int frames = 1;
		float number = 0;
		// A blank line returns before the frame loop, so it advances nothing.
		if (verb == "")
			return;
		if (new[] { "wait", "roll", "speed" }.Contains (verb) && !float.TryParse (rest, out number)) {
			Console.WriteLine ("not a number: " + rest);
		} else if ("touch leave trigger roll speed move".Split (' ').Contains (verb) && car == null) {
			Console.WriteLine ("no car in this scene");
		} else {
			switch (verb) {
			case "call":
				Call (rest);
				break;
			case "key":
				KeyCode key;
				if (Enum.TryParse (rest, out key))
					Input.Press (key);
				else
					Console.WriteLine ("unknown key: " + rest);
				break;
			case "wait":
				// 1.5 gives 90 frames. 0 or a negative number runs no frame at all. Scaled time
				// moves by timeScale/60 a frame, so at timeScale 0 a wait advances no coroutine
				// waits.
				frames = (int)Math.Round (number * 60);
				break;
			case "touch":
			case "leave":
			case "trigger":
				Collide (verb, rest.Split (' '), car);
				break;
			case "roll":
				// Degrees about the car's own z axis, added to any earlier roll.
				car.transform.Rotate (0, 0, number);
				break;
			case "speed":
				// Only the z component is set, and nothing integrates it; the value is only there
				// for scripts to read.
				car.rigidbody.velocity = new Vector3 (0, 0, number);
				break;
			case "move":
				// number is reused as the out variable, and a part that fails to parse becomes
				// NaN. Contains still finds NaN, because float.Equals treats NaN as equal to
				// itself. So "move 1 x 3" gives [1, NaN, 3] and is rejected, and "move 1 2" fails
				// on its length.
				float[] p = rest.Split (' ').Select (s => float.TryParse (s, out number) ? number : float.NaN).ToArray ();
				if (p.Length == 3 && !p.Contains (float.NaN))
					car.transform.position = new Vector3 (p [0], p [1], p [2]);
				else
					Console.WriteLine ("move takes X Y Z");
				break;
			case "add":
				AddScript (rest, car);
				break;
			case "load":
				// Only requests the scene; the swap happens at the end of this command's frame.
				Application.LoadLevel (rest);
				break;
			case "popup":
				// Splitting in three lets the message keep its spaces: "popup ios Title Hello
				// there" gives the title "Title" and the message "Hello there".
				Popup (rest.Split (new[] { ' ' }, 3));
				break;
			case "show":
				Show ();
				break;
			default:
				Console.WriteLine ("unknown command: " + verb);
				break;
			}
		}
		for (int i = 0; i < frames; i++)
			Application.RunFrame ();
	}

	/// <summary>
	/// A tap on a UI button: the public method of the scene's scripts, with an integer or, for a
	/// Button parameter, the button object's name.
	/// </summary>
	static void Call (string rest)
	{
		string[] words = rest.Split (new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words [1] : "";
		// Scripts are searched in the order of GameObject.all, on active objects only, and the
		// first match wins. DeclaredOnly keeps members inherited from MonoBehaviour, such as
		// StartCoroutine, from matching.
		foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ()) {
			MethodInfo method = script.GetType ().GetMethod (words [0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (method == null)
				continue;
			ParameterInfo[] parameters = method.GetParameters ();
			object value = null;
			int integer;
			// One int parameter parses the argument, one string parameter takes it as it is, and
			// any other single parameter gets the Button on the object of that name. A method with
			// no parameters, or more than one, is sent null.
			if (parameters.Length == 1 && parameters [0].ParameterType == typeof(int)) {
				if (!int.TryParse (arg, out integer)) {
					Console.WriteLine (words [0] + " takes an integer");
					return;
				}
				value = integer;
			} else if (parameters.Length == 1 && parameters [0].ParameterType == typeof(string)) {
				value = arg;
			} else if (parameters.Length == 1) {
				GameObject button = GameObject.Find (arg);
				value = button == null ? null : button.GetComponent<Button> ();
				if (value == null) {
					Console.WriteLine ("no button: " + arg);
					return;
				}
			}
			// SendMessage goes to the whole object, so every script on it that has a method of
			// this name runs, not only the one matched.
			script.gameObject.SendMessage (method.Name, value);
			return;
		}
		Console.WriteLine ("no method: " + words [0]);
	}

	/// <summary>
	/// What physics would deliver to the car's scripts; the other object is made, with the tag
	/// given, where the scene has none.
	/// </summary>
	static void Collide (string verb, string[] words, GameObject car)
	{
		// "touch ramp" uses the scene's ramp. "touch wall ground" makes an object "wall" tagged
		// ground, which stays until the next scene load.
		GameObject other = GameObject.Find (words [0]);
		if (other == null) {
			other = new GameObject (words [0]);
			// The tag word applies only to a new object; an existing one keeps its tag whatever
			// the second word says.
			other.tag = words.Length > 1 ? words [1] : other.tag;
		}
		// A trigger passes a Collider, adding one if the object has none. A touch or leave passes
		// a Collision that holds only the other object.
		if (verb == "trigger")
			car.SendMessage ("OnTriggerEnter", other.GetComponent<Collider> () ?? other.AddComponent<Collider> ());
		else
			car.SendMessage (verb == "touch" ? "OnCollisionEnter" : "OnCollisionExit", new Collision { gameObject = other });
	}

	/// <summary>
	/// Opens one of the library's popups through its Create, as a game would, and prints what it
	/// reports through OnComplete.
	/// </summary>
	static void Popup (string[] words)
	{
		if (words.Length < 3) {
			Console.WriteLine ("popup takes KIND TITLE MESSAGE");
			return;
		}
		MNPopup popup = null;
		switch (words [0]) {
		case "android":
			popup = MNAndroidMessage.Create (words [1], words [2]);
			break;
		case "ios":
			popup = MNIOSMessage.Create (words [1], words [2]);
			break;
		case "wp8dialog":
			popup = MNWP8Dialog.Create (words [1], words [2]);
			break;
		case "wp8message":
			popup = MNWP8Message.Create (words [1], words [2]);
			break;
		default:
			Console.WriteLine ("unknown popup: " + words [0]);
			return;
		}
		// Prints whenever the popup invokes OnComplete, which may be frames after this command.
		popup.OnComplete += result => Console.WriteLine ("popup " + popup.name + ": " + result);
	}

	/// <summary>
	/// Adds one of the project's scripts to the car, as in the editor, with its clips set; where the
	/// scene has no car, makes one with an AudioSource.
	/// </summary>
	static void AddScript (string name, GameObject car)
	{
		// Looks only in the assembly that holds carController, by the type's full name.
		Type type = typeof(carController).Assembly.GetType (name);
		if (type == null || !type.IsSubclassOf (typeof(MonoBehaviour))) {
			Console.WriteLine ("unknown script: " + name);
			return;
		}
		if (car == null) {
			car = new GameObject ("car");
			// Any component of the car will do here, since Source adds the AudioSource to the
			// component's object.
			Source (car.transform);
		}
		// Outside a scene load Awake runs inside this call, before the loop below sets the clips;
		// Start, in the next frame, sees them.
		Component script = car.AddComponent (type);
		// GetFields with no flags returns public fields, static ones included. Each AudioClip
		// field gets a 2 s clip named after the field.
		foreach (FieldInfo field in type.GetFields ().Where (f => f.FieldType == typeof(AudioClip)))
			field.SetValue (script, Clip (field.Name, 2));
	}

	static void Show ()
	{
		Console.WriteLine ("scene \"" + Application.loadedLevelName + "\", time scale " + Time.timeScale + ", gravity " + Physics.gravity);
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject> ()) {
			Console.WriteLine (go.name + (go.tag == "Untagged" ? "" : " [" + go.tag + "]"));
			foreach (Component c in go.GetComponents<Component> ()) {
				// Transforms at the origin with exactly no rotation are skipped, to keep the list
				// short.
				if (c is Transform && c.transform.position.magnitude == 0 && c.transform.rotation.w == 1)
					continue;
				// Only MonoBehaviours list fields, and DeclaredOnly leaves out those of base
				// classes.
				string fields = string.Join (", ", c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select (f => f.Name + " " + Value (f.GetValue (c))));
				Console.WriteLine ("  " + c + (c is MonoBehaviour ? ": " + fields : ""));
			}
		}
		// Read straight from disk, so this shows what SetInt last wrote.
		Console.WriteLine ("PlayerPrefs: " + (File.Exists ("PlayerPrefs.txt") ? string.Join (", ", File.ReadAllLines ("PlayerPrefs.txt")) : ""));
	}

	static string Value (object value)
	{
		UnityEngine.Object obj = value as UnityEngine.Object;
		Array array = value as Array;
		// Engine objects print as their name and arrays as a count. Anything else goes through
		// string concatenation, so null prints as an empty string.
		return obj != null ? obj.name : array != null ? array.Length + " items" : value + "";
	}
}
