// A small replacement for the iTween library, only what the scripts call: Hash, MoveTo and
// EaseType.linear. MoveTo puts a component on the target that the frame loop moves each frame.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Vector3 from, to;
	float start, time;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Moves target from where it is to "position", linearly over "time" seconds; a new
	/// MoveTo on the same object replaces the running one.</summary>
	public static void MoveTo (GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween> () ?? target.AddComponent<iTween> ();
		tween.from = target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.time = (float)args["time"];
		tween.start = Time.time;
	}

	void Update ()
	{
		transform.position = Vector3.Lerp (from, to, (Time.time - start) / time);
	}
}
