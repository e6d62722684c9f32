using UnityEngine;

// The player's controller; CheckCollide reads whether it sneaks.
public class Controller3DExample : MonoBehaviour
{
	public bool isSneak;
}
