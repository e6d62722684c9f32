/*
 * Swaps which single on-screen action button is shown as the player's collider enters, stays in
 * and leaves triggers, which it tells apart only by the other object's name. It also sets state
 * flags (sneak, crawl, hand contacts, balance, ladder) and animator parameters. On levels other
 * than 1 to 3 it shows a timed tutorial hint on each entry. Every button change goes through
 * setActiveTrue, which leaves at most one member of gos visible and slides it up into place.
 */
using UnityEngine;
using System.Collections;

public class CheckCollide : MonoBehaviour
{

	public GameObject ClimbOnObstacleButton;
	public GameObject JumpButton;
	public GameObject RopeClimbButton;
	public GameObject HandJumpButton;
	public GameObject SneakButton;
	public bool ableToCrawl = true;
	public GameObject ladder;
	public GameObject rope;
	public GameObject follow;
	public Animator playerAnim;

	public GameObject crawlButton;

	public Animator anim;
	/// <summary>
	/// Static, so the mud flag is shared by every instance and readable without a reference.
	/// </summary>
	public static bool isOnMud = false;
	public GameObject upLadderCollider, downLadderCollider;

	public GameObject[] gos;
	public bool isSneak;
	public bool isCrawl;
	public bool isPersonUp;
	public bool leftHand, rightHand;
	public GameObject ropeCollidersLeft, ropeCollidersRight;
	public GameObject balanceButton;
	public GameObject localPosition;
	public bool rightHandAnim;

	public bool isBalance;
	public bool isLadderDown;
	public GameObject balance;
	public GameObject pelvis;
	public bool ladderChange;
	public bool isLadderButtonActive;
	public GameObject TutorialMsg;
	public GameObject ropeGo;
	/// <summary>
	/// Latch for the Crate_01 stay case, so the climb button is brought in once per stay; it is
	/// only cleared on leaving Crate_01, not Crate_01_a.
	/// </summary>
	bool isActiveJump;
	// Use this for initialization
	void Start ()
	{ 
		// setActiveTrue also hides every other button in gos, so levels other than 1 start with
		// only the jump button.
		if (Constants.Selected_Level != 1) {
			setActiveTrue (JumpButton);
		}
	}

	/// <summary>
	/// Runs as a coroutine started on every trigger entry; on levels other than 1, 2 and 3 it shows
	/// the message for 3 seconds, otherwise it only hides it.
	/// </summary>
	IEnumerator MsgForHurdles (string name)
	{
		if (Constants.Selected_Level != 1 && Constants.Selected_Level != 2
			&& Constants.Selected_Level != 3) {
			if (name == "Crate_01" || name == "Crate_01_a") {
				TutorialMsg.GetComponent<TextMesh> ().text = "Press Button to Climb on Box.";
			} else if (name == "Block_A") {
				TutorialMsg.GetComponent<TextMesh> ().text = "Press Button to Climb over Hurdle.";
			} else if (name == "playerHurdle") {
				TutorialMsg.GetComponent<TextMesh> ().text = "Press Button to Sneak.";
			} else if (name == "ropeCollider") {
				TutorialMsg.GetComponent<TextMesh> ().text = "Press Button to Climb on Rope.";
			} else if (name == "crawlCollider") {
				TutorialMsg.GetComponent<TextMesh> ().text = "Press Button to Crawl.";
			}

			// For a name not matched above, the text is left as it was and is still shown.
			TutorialMsg.SetActive (true);
			yield return new WaitForSeconds (3f);
			TutorialMsg.SetActive (false);
		} else {
			TutorialMsg.SetActive (false);
			yield return new WaitForSeconds (0f);
		}

	}

	void OnTriggerEnter (Collider other)
	{
		StartCoroutine (MsgForHurdles (other.name));
		if (other.name == "Crate_01") {
			setActiveTrue (ClimbOnObstacleButton);
		}
		else if (other.name == "Crate_01_a") {
			setActiveTrue (ClimbOnObstacleButton);
		} else if (other.name == "Block_A") {
			setActiveTrue (HandJumpButton);
		} else if (other.name == "playerHurdle") {
			isSneak = true;
			setActiveTrue (SneakButton);
		} else if (other.name == "ladder1collider") {
			isSneak = false;
			setActiveTrue (JumpButton);
			anim.SetBool ("ClimbLadderUp", false);
			anim.SetBool ("RopeClimbUp", false);
			anim.SetTrigger ("ClimbOnObject");
			other.gameObject.SetActive (false);

		} else if (other.gameObject.name == "collider") {
			setActiveTrue (JumpButton);
			isSneak = false;
		} else if (other.gameObject.name == "ropeCollider") {
			ropeGo = other.gameObject;
			setActiveTrue (rope);
			isSneak = false;
			foreach (GameObject i in GameObject.FindGameObjectsWithTag ("ladderUp1")) {
				i.SetActive (true);
			}
		}
		else if (other.name == "crawlCollider") {
			isCrawl = true;
			if (crawlButton.activeSelf == false) {
				setActiveTrue (crawlButton);
			}

		} else if (other.name == "left") {
			leftHand = true;
			Debug.LogError (leftHand + " + +" + rightHand);
			// The ladder button appears only once both the "left" and "right" triggers have been
			// entered; leaving either one clears its flag and brings back the jump button.
			if (leftHand && rightHand) {
				isSneak = false;
				setActiveTrue (ladder);
			}
		} else if (other.name == "right") {
			Debug.LogError (leftHand == rightHand);
			rightHand = true;
			if (leftHand && rightHand) {
				isSneak = false;
				setActiveTrue (ladder);
			}
		} else if (other.name == "pipeCollider") {
			// The guard makes a repeated entry leave the shrunken capsule (height 6) and the
			// slowed animator (0.3) as they are; OnTriggerExit restores 9.54 and 1.0.
			if (!isBalance) {
				isBalance = true;
				anim.SetBool ("ropeBalance", true);
				CapsuleCollider cap = pelvis.GetComponent<CapsuleCollider> ();
				cap.height = 6;
				playerAnim.speed = 0.3f;
			}
		} else if (other.name == "rightHand") {
			rightHandAnim = true;
			setActiveTrue (HandJumpButton);
		} else if (other.name == "down") {
			playerAnim.SetBool ("ClimbLadderDown", false);
			playerAnim.SetBool ("ClimbLadderUp", false);
			isLadderDown = false;
			if (ladder.activeSelf == false) {
				setActiveTrue (ladder);
			}
		} else if (other.name == "up") {
			ladderChange = true;
		} else if (other.name == "boxCollider") {
			isOnMud = true;
			playerAnim.SetBool ("slowWalk", true);
			// Passing null matches no entry in gos, so every button is hidden while on mud.
			setActiveTrue (null);
		}

	}

	void OnTriggerExit (Collider other)
	{
		if (other.name == "Crate_01") {
			setActiveTrue (JumpButton);
			isSneak = true;
			isActiveJump=false;
		} else if (other.name == "Crate_01_a") {
			setActiveTrue (JumpButton);
			isSneak = true;
		} else if (other.name == "Line004" || other.name == "Line007" || other.name == "Line009"||other.name=="Line008") {
			setActiveTrue (JumpButton);
			isSneak = true;
		} else if (other.name == "Block_A") {
			setActiveTrue (JumpButton);
			isSneak = true;
		} else if (other.name == "playerHurdle") {
			isSneak = false;
			// On leaving the hurdle, the button shown follows the controller's own sneak state,
			// not this class's isSneak, which was just cleared.
			if (!GetComponent<Controller3DExample> ().isSneak) {
				setActiveTrue (JumpButton);
			} else {
				setActiveTrue (SneakButton);
			}
		} else if (other.name == "Ladder") {
			isSneak = true;
			setActiveTrue (JumpButton);
		} else if (other.gameObject.name == "ropeCollider") {
			isSneak = true;
			setActiveTrue (JumpButton);
		}
		else if (other.name == "crawlCollider") {
			isCrawl = false;
		} else if (other.name == "left") {
			leftHand = false;
			isSneak = true;
			ladderChange = false;
			setActiveTrue (JumpButton);
		} else if (other.name == "right") {
			rightHand = false;
			isSneak = true;
			ladderChange = false;
			setActiveTrue (JumpButton);
		} else if (other.name == "pipeCollider") {
			isBalance = false;
			anim.SetBool ("ropeBalance", false);
			CapsuleCollider cap = pelvis.GetComponent<CapsuleCollider> ();
			cap.height = 9.54f;
			playerAnim.speed = 1.0f;
		} else if (other.name == "ladderCurvingCollider") {
		} else if (other.name == "rightHand") {
			if (JumpButton.activeSelf == false) {
				setActiveTrue (JumpButton);
			}
			isSneak = true;
			rightHandAnim = false;
		} else if (other.name == "down") {
			// If the player is still climbing up when leaving "down", the ladder button stays;
			// otherwise the jump button returns.
			if (playerAnim.GetBool ("ClimbLadderUp")) {
				if (ladder.activeSelf == false) {
					setActiveTrue (ladder);
				}
			} else {
				if (JumpButton.activeSelf == false) {
					setActiveTrue (JumpButton);
				}
			}

			isLadderDown = true;
		} else if (other.name == "up") {
			ladderChange = false;
		} else if (other.name == "boxCollider") {
			isOnMud = false;
			playerAnim.SetBool ("slowWalk", false);
			setActiveTrue (JumpButton);
		}
	}

	void OnTriggerStay (Collider other)
	{
		if (other.name == "Crate_01") {
			
			// OnTriggerStay fires every physics step, so without the latch the button would be
			// re-shown and its slide-in tween restarted each step.
			if (!isActiveJump) {
				if (ClimbOnObstacleButton.activeSelf == false)
					setActiveTrue (ClimbOnObstacleButton);
				isActiveJump = true;
			}
	

		} 
		else if (other.name == "climbActivator") {
			foreach (GameObject i in GameObject.FindGameObjectsWithTag ("ladderUp1")) {
				i.SetActive (true);
			}
		} else if (other.name == "crawlCollider") {
			isCrawl = true;

		} else if (other.name == "Block_A") {
			if (HandJumpButton.activeSelf == false) {
				JumpButton.SetActive (false);
				setActiveTrue (HandJumpButton);
			}

		} else if (other.name == "down") {
			if (ladder.activeSelf == false) {
				setActiveTrue (ladder);

			}

		}
	}

	void Update ()
	{
		// Checked every frame, so on level 2 the jump button is kept hidden while
		// tutorialIncremental is above 6 and the jump-tutorial preference is not 1.
		if (Constants.Selected_Level == 2 && JumpButton.activeSelf&&Constants.tutorialIncremental>6&&PreferenceManager.getJumpTutorial()!=1) {
			JumpButton.SetActive (false);
		}
	}

	/// <summary>
	/// Shows target only if it is an element of gos and hides all the others. The target is placed
	/// 100 units below a reference button and tweened linearly to that button's position over 0.5
	/// s.
	/// </summary>
	void setActiveTrue (GameObject target)
	{
		
		GameObject go = null;
		// go ends as the last element of gos that differs from target; its position is the resting
		// spot for the shown button.
		foreach (GameObject i in gos) {
			if (i != target) {
				go = i;
			}
		}
		foreach (GameObject i in gos) {
			if (i == target) {
				i.SetActive (true);
				i.transform.position = new Vector3 (go.transform.position.x, go.transform.position.y - 100f, go.transform.position.z);
				iTween.MoveTo (i, iTween.Hash ("position", go.transform.position, "time", 0.5f, "easeType", iTween.EaseType.linear));

			} else {
				i.SetActive (false);

			}
		}

	}

	/// <summary>
	/// Snaps the player's x and z to the rope collider saved on entry, keeping the current height;
	/// it does nothing if no rope collider has been entered.
	/// </summary>
	public void setRopePosition ()
	{
		if (ropeGo != null) {
			transform.position = new Vector3 (ropeGo.transform.position.x, transform.position.y, ropeGo.transform.position.z);
		}
	}
}
