/*
 * Checks the scripts through a Scene, which plays Unity's frames and trigger messages. Most cases
 * play steps and compare the names of the buttons left shown. Others read the pelvis capsule, the
 * animator, the tutorial message, the player's position or the Report text. Timed cases rely on
 * each wait frame being 0.1 s, with Start having run once in the Scene constructor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: the scripts and the engine share static state.
public class JobTests
{
	/// <summary>Plays the steps and tells the buttons of gos that are shown.</summary>
	static string Play (Scene scene, params string[] steps)
	{
		// The step reports are dropped. Only the shown buttons are returned, in gos order,
		// comma-joined, or "" when none is shown.
		foreach (string step in steps)
			scene.Step (step);
		return string.Join (",", scene.check.gos.Where (g => g.activeSelf).Select (g => g.name));
	}

	[Fact]
	public void FirstButtonSlidesUp ()
	{
		// On level 2 the JumpButton starts 100 below and rises linearly over 0.5 s. After 0.2 s it
		// has covered 0.2 / 0.5 of the way, so it is at -60, and after 0.5 s in all it is at 0.
		Scene scene = new Scene (2);
		Assert.Equal ("JumpButton", Play (scene));
		Assert.Equal (-100f, scene.check.JumpButton.transform.position.y);
		Play (scene, "wait:0.2");
		// The comparison uses three decimals because frame times are summed as floats.
		Assert.Equal (-60f, scene.check.JumpButton.transform.position.y, 3);
		Play (scene, "wait:0.3");
		Assert.Equal (0f, scene.check.JumpButton.transform.position.y, 3);
		// Level 1 shows no button at all.
		Assert.Equal ("", Play (new Scene (1)));
	}

	[Fact]
	public void ActionButtons ()
	{
		Scene scene = new Scene (2);
		Assert.Equal ("ClimbOnObstacleButton", Play (scene, "enter:Crate_01"));
		Assert.Equal ("JumpButton", Play (scene, "exit:Crate_01"));
		// Leaving playerHurdle shows SneakButton while the controller sneaks, and JumpButton
		// otherwise.
		Assert.Equal ("SneakButton", Play (scene, "sneak:true", "exit:playerHurdle"));
		Assert.Equal ("JumpButton", Play (scene, "sneak:false", "exit:playerHurdle"));
	}

	[Fact]
	public void StayRules ()
	{
		Scene scene = new Scene (2);
		Assert.Equal ("ClimbOnObstacleButton", Play (scene, "stay:Crate_01"));
		// Once playerHurdle has been entered, staying on the crate shows SneakButton instead of
		// the climb button. After the crate is left, staying on it shows the climb button again.
		Assert.Equal ("SneakButton", Play (scene, "enter:playerHurdle", "stay:Crate_01"));
		Assert.Equal ("ClimbOnObstacleButton", Play (scene, "exit:Crate_01", "stay:Crate_01"));
		Assert.Equal ("HandJumpButton", Play (scene, "enter:Block_A", "enter:collider", "stay:Block_A"));
	}

	[Fact]
	public void LadderNeedsBothHands ()
	{
		Scene scene = new Scene (2);
		// The ladder button appears only once both left and right are entered, and leaving left
		// brings JumpButton back.
		Assert.Equal ("JumpButton", Play (scene, "enter:left"));
		Assert.Equal ("ladder", Play (scene, "enter:right"));
		Assert.Equal ("JumpButton", Play (scene, "exit:left"));
	}

	[Fact]
	public void LeavingDownKeepsLadderWhileClimbingUp ()
	{
		Scene scene = new Scene (2);
		Assert.Equal ("ladder", Play (scene, "enter:down"));
		// Setting the bool directly plays a climb upward, during which leaving down keeps the
		// ladder button.
		scene.check.playerAnim.SetBool ("ClimbLadderUp", true);
		Assert.Equal ("ladder", Play (scene, "exit:down"));
		Assert.Equal ("JumpButton", Play (scene, "enter:down", "exit:down"));
		Assert.True (scene.check.isLadderDown);
	}

	[Fact]
	public void HurdleHintShowsOnLevel4For3Seconds ()
	{
		Scene scene = new Scene (4);
		GameObject msg = scene.check.TutorialMsg;
		// On level 4, wait:2.9 is 29 frames and the hint is still up. One more frame makes 3 s and
		// hides it. Level 3 shows no hint.
		Play (scene, "enter:Block_A", "wait:2.9");
		Assert.True (msg.activeSelf);
		Assert.Equal ("Press Button to Climb over Hurdle.", msg.GetComponent<TextMesh> ().text);
		Play (scene, "wait:0.1");
		Assert.False (msg.activeSelf);
		scene = new Scene (3);
		Play (scene, "enter:Block_A");
		Assert.False (scene.check.TutorialMsg.activeSelf);
	}

	[Fact]
	public void Mud ()
	{
		Scene scene = new Scene (2);
		// Entering the mud hides every button and sets both the static flag and slowWalk. Leaving
		// clears both and shows JumpButton again.
		Assert.Equal ("", Play (scene, "enter:boxCollider"));
		Assert.True (CheckCollide.isOnMud && scene.check.playerAnim.GetBool ("slowWalk"));
		Assert.Equal ("JumpButton", Play (scene, "exit:boxCollider"));
		Assert.False (CheckCollide.isOnMud || scene.check.playerAnim.GetBool ("slowWalk"));
	}

	[Fact]
	public void BalancingEndsOnLeavingThePipe ()
	{
		Scene scene = new Scene (2);
		CapsuleCollider cap = scene.check.pelvis.GetComponent<CapsuleCollider> ();
		Play (scene, "enter:pipeCollider");
		// On the pipe the capsule shrinks to 6 and the animation slows to 0.3. Leaving restores
		// 9.54 and 1.
		Assert.Equal ((6f, 0.3f, true), (cap.height, scene.check.playerAnim.speed, scene.check.anim.GetBool ("ropeBalance")));
		Play (scene, "exit:pipeCollider");
		Assert.Equal ((9.54f, 1f, false), (cap.height, scene.check.playerAnim.speed, scene.check.anim.GetBool ("ropeBalance")));
	}

	[Fact]
	public void JumpTutorialHidesJumpButton ()
	{
		// Tutorial step 6 keeps the JumpButton and step 7 hides it, unless the saved JumpTutorial
		// value is 1. The one-frame wait lets Update see the new values.
		Assert.Equal ("JumpButton", Play (new Scene (2), "step:6", "wait:0.1"));
		Assert.Equal ("", Play (new Scene (2), "step:7", "wait:0.1"));
		Assert.Equal ("JumpButton", Play (new Scene (2), "jumptutorial:1", "step:7", "wait:0.1"));
	}

	[Fact]
	public void RopePosition ()
	{
		Scene scene = new Scene (2);
		scene.player.transform.position = new Vector3 (1, 2, 0);
		scene.Trigger ("ropeCollider").transform.position = new Vector3 (3, 7, 5);
		// Without entering ropeCollider, the rope step leaves the player where it is.
		Play (scene, "rope");
		Assert.Equal (1f, scene.player.transform.position.x);
		Play (scene, "enter:ropeCollider", "rope");
		Vector3 p = scene.player.transform.position;
		// After entering, the player takes the collider's x and z (3, 5) but keeps its own y (2,
		// not 7).
		Assert.Equal ((3f, 2f, 5f), (p.x, p.y, p.z));
	}

	[Fact]
	public void LevelLayout ()
	{
		// Layout counts follow max(1, level - 4). Level 5 has one layout and none is active, level
		// 6 shows layout1 of two, and level 8 shows layout3 of four.
		Assert.StartsWith ("layout: layout0; ColliderWall shown;", new Scene (4).Report ());
		Assert.StartsWith ("layout: none;", new Scene (5).Report ());
		Assert.StartsWith ("layout: layout1; ColliderWall hidden;", new Scene (6).Report ());
		Assert.StartsWith ("layout: layout3; ColliderWall shown;", new Scene (8).Report ());
	}

	[Fact]
	public void AllThreeWeathersComeUp ()
	{
		HashSet<string> seen = new HashSet<string> ();
		// Up to 200 level-1 scenes are built, stopping once three different results are seen.
		// Fields 2 to 4 of the report are kept: skybox, rain and audio.
		for (int i = 0; i < 200 && seen.Count < 3; i++)
			seen.Add (string.Join ("; ", new Scene (1).Report ().Split ("; ")[2..5]));
		Assert.Equal (new[] {
			"skybox day; rain hidden; audio stopped",
			"skybox evening; rain hidden; audio playing",
			"skybox raining; rain shown; audio playing"
		}, seen.OrderBy (s => s));
	}

	[Fact]
	public void MenuSoldierTranslates ()
	{
		// After the first frame the menu soldier's Translate float reads 5.
		Assert.Equal (5f, new Scene (1).soldierAnim.GetFloat ("Translate"));
	}
}
