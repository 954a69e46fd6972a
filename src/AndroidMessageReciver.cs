/*
 * Receives the app download service's messages (sent from the Java side to the GameObject
 * "AndroidMessageReciver") and keeps them for VersionUpdateDlg: state is "canceled",
 * "disconnected", "downloading" or "installed", p the percent downloaded.
 */
using UnityEngine;

public class AndroidMessageReciver : MonoBehaviour
{
	public string state;
	public string p = "0";

	public void setState (string state)
	{
		this.state = state;
	}

	public void setProgress (string p)
	{
		this.p = p;
	}
}
