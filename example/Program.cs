// The start: plays Unity's part for the scripts. Builds the scene they expect, runs the first frame
// (Start), then plays each argument after the level as a step of play.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>The scene, wired as the inspector would; tests build the same one.</summary>
public class Scene
{
	/// <summary>
	/// Each Engine.Frame advances Time by this many seconds, and the wait step turns seconds into
	/// frames by dividing by it. For example, wait:0.3 gives Math.Round(0.3 / 0.1) = 3 frames.
	/// </summary>
	public const float FrameTime = 0.1f;
	public const string Steps = "enter:NAME stay:NAME exit:NAME wait:SECONDS step:N jumptutorial:N sneak:true|false rope";
	/// <summary>
	/// Animator parameters that Step's report lists, in this order, only when they read as set
	/// (nonzero).
	/// </summary>
	static readonly string[] bools = { "ClimbOnObject", "ClimbLadderUp", "ClimbLadderDown", "RopeClimbUp", "ropeBalance", "slowWalk" };
	public readonly GameObject player;
	public readonly CheckCollide check;
	public readonly lvlmanager manager;
	public readonly Animator soldierAnim;
	readonly Dictionary<string, GameObject> triggers = new Dictionary<string, GameObject> ();

	/// <summary>
	/// The Constants statics are set before any script exists, and every component is added before
	/// the one Engine.Frame at the end. That frame is where Start reads them.
	/// </summary>
	public Scene (int level)
	{
		Constants.Selected_Level = level;
		// Statics outlive a Scene, so a new Scene resets the tutorial step left by the previous
		// one in the same process.
		Constants.tutorialIncremental = 0;

		player = new GameObject ("player");
		check = player.AddComponent<CheckCollide> ();
		player.AddComponent<Controller3DExample> ();
		// anim and playerAnim are one Animator, so a value set through either reads back through
		// the other.
		check.anim = check.playerAnim = player.AddComponent<Animator> ();
		string[] buttons = { "JumpButton", "ClimbOnObstacleButton", "HandJumpButton", "SneakButton", "rope", "ladder", "crawlButton" };
		// Every button starts hidden. Each is then stored by reflection in the public CheckCollide
		// field that has the object's name, so every name in buttons must match such a field.
		check.gos = buttons.Select (Hidden).ToArray ();
		foreach (GameObject b in check.gos)
			typeof (CheckCollide).GetField (b.name).SetValue (check, b);
		check.pelvis = new GameObject ("pelvis");
		// The tests expect the height to return to this value after balancing on the pipe ends.
		check.pelvis.AddComponent<CapsuleCollider> ().height = 9.54f;
		check.TutorialMsg = new GameObject ("TutorialMsg");
		check.TutorialMsg.AddComponent<TextMesh> ();
		check.TutorialMsg.SetActive (false);

		GameObject levelManager = new GameObject ("lvlmanager");
		manager = levelManager.AddComponent<lvlmanager> ();
		// AudioSource.isPlaying starts true, so the report says "stopped" only after something
		// calls Stop.
		levelManager.AddComponent<AudioSource> ();
		manager.day = new Material { name = "day" };
		manager.evening = new Material { name = "evening" };
		manager.raining = new Material { name = "raining" };
		// There are max(1, level - 4) layouts, all hidden. Level 4 or lower gets one (layout0),
		// and level 8 gets four (layout0 to layout3).
		manager.ListOfLevels = Enumerable.Range (0, Math.Max (1, level - 4)).Select (i => Hidden ("layout" + i)).ToArray ();
		manager.ColliderWall = new GameObject ("ColliderWall");
		manager.rain = new[] { new GameObject ("rain0"), new GameObject ("rain1") };

		GameObject soldier = new GameObject ("soldier");
		soldier.AddComponent<menuSoldier> ();
		soldierAnim = soldier.AddComponent<Animator> ();

		// One frame runs Start and then one Update on each script of each active object, so a
		// Report right after construction shows what Start set.
		Engine.Frame (FrameTime);
	}

	/// <summary>
	/// An inactive object is skipped by Engine.Frame and left out of FindGameObjectsWithTag.
	/// </summary>
	static GameObject Hidden (string name)
	{
		GameObject go = new GameObject (name);
		go.SetActive (false);
		return go;
	}

	/// <summary>The trigger object of that name, made on first use, each further along the course.</summary>
	public GameObject Trigger (string name)
	{
		if (!triggers.TryGetValue (name, out GameObject trigger)) {
			trigger = triggers[name] = new GameObject (name);
			trigger.AddComponent<Collider> ();
			// The count already includes the new trigger, so the first is placed at z 10, the
			// second at z 20, and so on.
			trigger.transform.position = new Vector3 (0, 10, 10 * triggers.Count);
		}
		return trigger;
	}

	public string Report ()
	{
		// This is the first active layout, reported as "none" when no layout is active.
		GameObject layout = manager.ListOfLevels.FirstOrDefault (l => l.activeSelf);
		return "layout: " + (layout?.name ?? "none") + "; ColliderWall " + Shown (manager.ColliderWall)
			+ "; skybox " + RenderSettings.skybox.name + "; rain " + Shown (manager.rain[0])
			+ "; audio " + (manager.GetComponent<AudioSource> ().isPlaying ? "playing" : "stopped")
			+ "; menu soldier Translate " + soldierAnim.GetFloat ("Translate");
	}

	static string Shown (GameObject go)
	{
		return go.activeSelf ? "shown" : "hidden";
	}

	/// <summary>Plays one step and tells the state after it; a bad step throws FormatException.</summary>
	public string Step (string step)
	{
		// Splitting at most once keeps later colons in the argument: "enter:a:b" names trigger
		// "a:b".
		string[] part = step.Split (':', 2);
		string arg = part.Length == 2 && part[1] != "" ? part[1] : null;
		// rope must have no argument and every other step must have a non-empty one, so both
		// "rope:x" and "wait:" throw.
		if ((arg == null) != (part[0] == "rope"))
			throw new FormatException ("malformed step: " + step);
		switch (part[0]) {
		case "enter":
		case "stay":
		case "exit":
			// The method name is built from the step: "stay" becomes OnTriggerStay. It is called
			// on each player component that has it, with the trigger's Collider.
			player.SendMessage ("OnTrigger" + char.ToUpper (part[0][0]) + part[0].Substring (1), Trigger (arg).GetComponent<Collider> ());
			break;
		case "wait":
			// The invariant culture makes "0.5" parse the same on every machine. A zero or
			// negative wait runs no frame.
			for (int i = (int)Math.Round (float.Parse (arg, CultureInfo.InvariantCulture) / FrameTime); i > 0; i--)
				Engine.Frame (FrameTime);
			break;
		case "step":
			Constants.tutorialIncremental = int.Parse (arg);
			break;
		case "jumptutorial":
			PlayerPrefs.SetInt ("JumpTutorial", int.Parse (arg));
			break;
		case "sneak":
			player.GetComponent<Controller3DExample> ().isSneak = bool.Parse (arg);
			break;
		case "rope":
			check.setRopePosition ();
			break;
		default:
			throw new FormatException ("unknown step: " + step);
		}
		Vector3 p = player.transform.position;
		// The report gives the shown buttons with their y, the tutorial text only while it is
		// shown, the set animator bools, the pelvis height, the animator speed, the mud flag and
		// the player's position.
		return step + ": buttons " + string.Join (", ", check.gos.Where (g => g.activeSelf).Select (g => g.name + " at y " + g.transform.position.y))
			+ (check.TutorialMsg.activeSelf ? "; TutorialMsg \"" + check.TutorialMsg.GetComponent<TextMesh> ().text + "\"" : "")
			+ "; anim " + string.Join (" ", bools.Where (check.playerAnim.GetBool))
			+ "; pelvis " + check.pelvis.GetComponent<CapsuleCollider> ().height + "; speed " + check.playerAnim.speed
			+ "; mud " + CheckCollide.isOnMud + "; player at (" + p.x + ", " + p.y + ", " + p.z + ")";
	}
}

public static class Program
{
	/// <summary>
	/// The first argument is the level. With no argument, args[0] throws IndexOutOfRangeException,
	/// which prints the usage.
	/// </summary>
	public static int Main (string[] args)
	{
		try {
			Scene scene = new Scene (int.Parse (args[0]));
			Console.WriteLine (scene.Report ());
			foreach (string step in args.Skip (1))
				Console.WriteLine (scene.Step (step));
			return 0;
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			Console.Error.WriteLine (e.Message + "\nusage: LEVEL [STEP]...; steps: " + Scene.Steps);
			return 1;
		}
	}
}
