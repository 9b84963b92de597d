// The start: does the Unity engine's part on its stand-in. It builds the level in code, reads the
// player's input from standard input, one command a line, runs the frames and prints the state.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene that the scripts expect. The objects, tags and parents set here are the names
/// that the scripts, Program and the tests look up.
/// </summary>
public static class Level {

	/// <summary>
	/// Setting the parent through Transform.parent also adds the new object to the parent's child
	/// list, which GetComponentInChildren and GetChild walk.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, string tag = "Untagged") {
		GameObject obj = new GameObject(name);
		obj.tag = tag;
		obj.transform.parent = parent == null ? null : parent.transform;
		return obj;
	}

	/// <summary>
	/// Play is called at build time when playOnAwake is set, so these sources are listed as playing
	/// before the first frame.
	/// </summary>
	static AudioSource Sound (string name, GameObject parent = null, bool playOnAwake = false) {
		AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
		if (playOnAwake) {
			source.Play();
		}
		return source;
	}

	static GameObject Button (string name) {
		GameObject button = Obj(name);
		// The constructor has already added a plain Transform, so GetComponent<Transform> finds
		// that one, while GetComponent<RectTransform> finds this one.
		button.AddComponent<RectTransform>();
		// Only the down button's hint animation runs from the start.
		button.AddComponent<Animation>().enabled = name == "DownBtn";
		return button;
	}

	public static void Build () {
		// Clears objects, pending invokes, time and input first, so that a second Build starts
		// from an empty world.
		Engine.Clear();
		Application.platform = RuntimePlatform.WindowsEditor;
		Application.loadedLevel = 1;
		// 158 / 255 gives an ambient red of about 0.6196 in the State output.
		RenderSettings.ambientLight = new Color32(158, 158, 158, 255);

		// The "Bus" tag is what GamePlayScript searches for to pause the truck.
		GameObject truck = Obj("Truck", null, "Bus");
		truck.AddComponent<Rigidbody>().mass = 2000;
		truck.AddComponent<AudioSource>();
		truck.AddComponent<Collider>();
		truck.AddComponent<Rotation>().texture_steering = new Texture2D(256, 256);
		CarController car = truck.AddComponent<CarController>();
		car.steer = 0;
		car.crashsound = new AudioClip();
		car.carIdle_audio = Sound("EngineSound", truck, true);
		// These tagged parts are what the collide command passes as the truck's own collider.
		Obj("Body", truck, "Collider").AddComponent<Collider>();
		Obj("Roof", truck, "Collider2").AddComponent<Collider>();
		Obj("TruckBack", truck, "TruckBack").AddComponent<Collider>();
		car.wheels = new Transform[4];
		car.tyre = new Transform[4];
		for (int i = 0; i < 4; i++) {
			car.wheels[i] = Obj("Wheel" + i, truck).AddComponent<WheelCollider>().transform;
			car.tyre[i] = Obj("Tyre" + i, truck).transform;
		}

		car.Base = Obj("Base", truck);
		car.MainBeam = Obj("MainBeam", car.Base);
		car.SmallBeam = Obj("SmallBeam", car.MainBeam);
		car.Bucket = Obj("Bucket", car.SmallBeam);
		GameObject load = Obj("BucketLoad", car.Bucket);
		car.BucketStone = new GameObject[3];
		// Each stone sits at BucketStone/Rocks/Stone with a kinematic Rigidbody; State and the
		// tests reach it through GetComponentInChildren.
		for (int i = 0; i < 3; i++) {
			car.BucketStone[i] = Obj("BucketStone" + i, load);
			GameObject stone = Obj("Stone" + i, Obj("Rocks", car.BucketStone[i]));
			stone.AddComponent<Rigidbody>().isKinematic = true;
			stone.AddComponent<CheckIsTruck>();
		}
		car.LeftBtn = Button("LeftBtn");
		car.RightBtn = Button("RightBtn");
		car.UpBtn = Button("UpBtn");
		car.DownBtn = Button("DownBtn");
		car.gearF = new Sprite();
		car.gearR = new Sprite();
		car.GearButton = Obj("GearButton").AddComponent<Image>();
		car.GearButton.sprite = car.gearF;

		Sound("Crane");
		Sound("Brakesound");
		Sound("GPSound", null, true);
		Sound("GPSoundTunnel");
		Obj("LOD4_Anim").AddComponent<Animation>();
		Obj("Playerdot");
		Obj("hcamera").AddComponent<Camera>();
		Obj("GamePlay", null, "GamePlay").AddComponent<GamePlayScript>();

		GameObject sun = Obj("DirectionalLight");
		GameObject lamp = Obj("TunnelLight");
		// Both mine scripts get the same two lights, so entering and leaving switch the same pair.
		lamp.SetActive(false);
		EnterMine enter = Obj("EnterMine").AddComponent<EnterMine>();
		enter.Directionallight = sun;
		enter.Tunnellight = lamp;
		enter.plane = Obj("EntrancePlane");
		LeaveMine leave = Obj("LeaveMine").AddComponent<LeaveMine>();
		leave.Directionallight = sun;
		leave.Tunnellight = lamp;
		leave.plane = Obj("ExitPlane");

		Obj("hurdle", null, "hurdle").AddComponent<Collider>();
		Obj("Terrain", null, "Terrain").AddComponent<Collider>();
		GameObject view = Obj("MainCamera");
		view.AddComponent<Camera>();
		view.AddComponent<CameraFollowController>();
		view.AddComponent<CamSmoothFollow>();
	}
}

public static class Program {

	/// <summary>
	/// Prints the state after each command line. Any exception, such as a parse error, a missing
	/// object or a message with no receiver, prints only its message and the loop goes on. End of
	/// input ends the run.
	/// </summary>
	public static void Main () {
		Level.Build();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Do(line);
				Console.WriteLine(State());
			}
			catch (Exception e) {
				Console.WriteLine(e.Message);
			}
		}
	}

	/// <summary>
	/// GameObject.Find gives null for missing or inactive objects; throwing here names the object
	/// in the printed message.
	/// </summary>
	static GameObject Find (string name) {
		GameObject obj = GameObject.Find(name);
		if (obj == null) {
			throw new ArgumentException("no object " + name);
		}
		return obj;
	}

	/// <summary>
	/// Reads two numbers from words[at] and words[at + 1]; "mouse down 248 292" with at = 2 gives
	/// (248, 292).
	/// </summary>
	static Vector2 Point (string[] words, int at) {
		return new Vector2(float.Parse(words[at]), float.Parse(words[at + 1]));
	}

	public static void Do (string line) {
		// An empty or blank line leaves no words, so FirstOrDefault gives null and the default
		// case throws.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault()) {
		case "send":
			// An optional fourth word is sent as a float. Without it null is sent, and a method
			// with no parameters is called without it.
			Find(w[1]).SendMessage(w[2], w.Length > 3 ? (object)float.Parse(w[3]) : null);
			break;
		case "frames":
			// A count of zero or less runs no frames.
			for (int i = int.Parse(w[1]); i > 0; i--) {
				Engine.Frame();
			}
			break;
		case "platform":
			Application.platform = Enum.Parse<RuntimePlatform>(w[1]);
			break;
		case "level":
			Application.loadedLevel = int.Parse(w[1]);
			break;
		case "axis":
			Input.axes["Horizontal"] = float.Parse(w[1]);
			break;
		case "mouse":
			// Any word other than "up" holds the button down.
			Input.mouseHeld = w[1] != "up";
			Input.mousePosition = Point(w, 2);
			break;
		case "touch":
			// Syntax is "touch Phase x y [finger]" with finger 0 by default. A touch whose finger
			// is already listed is replaced in place; otherwise it is appended at the end.
			Touch touch = new Touch { fingerId = w.Length > 4 ? int.Parse(w[4]) : 0, phase = Enum.Parse<TouchPhase>(w[1]), position = Point(w, 2) };
			Input.touches = Input.touches.Any(t => t.fingerId == touch.fingerId) ? Input.touches.Select(t => t.fingerId == touch.fingerId ? touch : t).ToArray() : Input.touches.Append(touch).ToArray();
			break;
		case "trigger":
			// Sends OnTriggerEnter to the first named object, passing the second object's
			// collider.
			Find(w[1]).SendMessage("OnTriggerEnter", Find(w[2]).GetComponent<Collider>());
			break;
		case "collide":
			// w[1] completes the method name, e.g. "Stay" gives OnCollisionStay. w[2] is the
			// object hit and w[3] is the truck's part that touched it; the message always goes to
			// Truck.
			Collider other = Find(w[2]).GetComponent<Collider>();
			ContactPoint contact = new ContactPoint { thisCollider = Find(w[3]).GetComponent<Collider>(), otherCollider = other };
			Find("Truck").SendMessage("OnCollision" + w[1], new Collision { collider = other, contacts = new[] { contact } });
			break;
		default:
			throw new ArgumentException("unknown command: " + line);
		}
	}

	/// <summary>
	/// The fields are separated by " | ". The sounds field lists each active object whose first
	/// AudioSource is playing.
	/// </summary>
	static string State () {
		CarController car = Find("Truck").GetComponent<CarController>();
		EnterMine mine = Find("EnterMine").GetComponent<EnterMine>();
		GamePlayScript game = GameObject.FindObjectOfType<GamePlayScript>();
		return "wheels (motor/brake/steer) " + string.Join(" ", car.wheels.Select(t => t.gameObject.GetComponent<WheelCollider>()).Select(c => c.motorTorque + "/" + c.brakeTorque + "/" + c.steerAngle))
			+ " | gear " + (car.isForwardGear ? "forward" : "reverse")
			+ " | steering " + car.gameObject.GetComponent<Rotation>().total
			+ " | crane " + car.Base.transform.eulerAngles.y + " clip " + Find("LOD4_Anim").GetComponent<Animation>().lastClip
			+ " stones kinematic " + string.Join("/", car.BucketStone.Select(s => s.GetComponentInChildren<Rigidbody>().isKinematic))
			+ " | sounds " + string.Join(" ", GameObject.all.Where(g => g.audio != null && g.audio.isPlaying).Select(g => g.name))
			+ " | lights " + string.Join(" ", new[] { mine.Directionallight, mine.Tunnellight }.Where(l => l.activeInHierarchy).Select(l => l.name))
			+ " ambient " + RenderSettings.ambientLight.r
			+ " | gameover " + GamePlayScript.isGameOver + " life " + GamePlayScript.life + " complete " + game.isGameComplete
			+ " | smooth follow " + Find("MainCamera").GetComponent<CamSmoothFollow>().enabled;
	}
}
