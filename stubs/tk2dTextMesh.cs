// Stand-in for 2D Toolkit's tk2dTextMesh: a text on screen, here only its string.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
}
