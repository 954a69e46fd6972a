// Stand-in for the SysFont plugin's SysFontText (system-font label), written from the game's calls: the project's
// copy had a lower-case text beside Text; both read and write the same string. FontColor is the text colour.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
	string mText = string.Empty;

	public Color FontColor = Color.white;

	public string text {
		get { return mText; }
		set { mText = value; }
	}

	public string Text {
		get { return mText; }
		set { mText = value; }
	}
}
