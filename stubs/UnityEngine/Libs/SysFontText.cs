// Stand-in for the SysFont plugin's SysFontText (system-font label), written from the game's calls: Text is the
// shown string, FontColor its colour.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
	string mText = string.Empty;

	public Color FontColor = Color.white;

	public string Text {
		get { return mText; }
		set { mText = value; }
	}
}
