/*
 * Sets the Animator's Translate parameter to 5 when the object starts.
 */
using UnityEngine;

public class menuSoldier : MonoBehaviour {

	Animator anim;

	void Start()
	{
		anim = GetComponent<Animator> ();
		anim.SetFloat ("Translate",5); 
	}

}
