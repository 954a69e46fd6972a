/*
 * Cycles the GameData notify messages across a news strip. Every 122 frames the next message
 * slides in from local x 1500 to 0, while the other label slides from 0 to -1500, both over 0.7
 * seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class ServerMessage : MonoBehaviour {
    public SysFontText currentMessageLabel;
    public SysFontText lastMessageLabel;
    int currentLine = 0;
    Vector3 msgPos;


	void Start () {
        lastMessageLabel.Text = currentMessageLabel.Text;
        showALine();
    }

    int delay = 0;
	void Update () {
        // Timing counts frames, not seconds, so the interval changes with the frame rate.
        if (delay++ > 120)
        {
            delay = 0;
            showALine();
        }
    }

    void showALine()
    {
        // An empty or null list leaves the labels as they are. currentLine wraps to 0 at the end
        // of the list, and also when the list has shrunk below it.
        if (Singleton<GameData>.Instance.notifyMsgList == null || Singleton<GameData>.Instance.notifyMsgList.Count == 0) return;

        if (currentLine >= Singleton<GameData>.Instance.notifyMsgList.Count) currentLine = 0;
        currentMessageLabel.Text = Singleton<GameData>.Instance.notifyMsgList[currentLine];
        currentLine++;
        lastMessageLabel.Text = currentMessageLabel.Text;
        currentMessageLabel.transform.localPosition = new Vector3(1500f, 0f, 0f);
        lastMessageLabel.transform.localPosition = new Vector3(0f, 0f, 0f);

        Hashtable msgMoveTo;
        msgMoveTo = new Hashtable();

        msgMoveTo["position"] = new Vector3(0, 0, 0);
        msgMoveTo["time"] = 0.7f;
        msgMoveTo["islocal"] = true;

        iTween.MoveTo(currentMessageLabel.gameObject, msgMoveTo);

        msgMoveTo = new Hashtable();
        msgMoveTo["position"] = new Vector3(-1500f, 0f, 0f);
        msgMoveTo["time"] = 0.7f;
        msgMoveTo["islocal"] = true;

        iTween.MoveTo(lastMessageLabel.gameObject, msgMoveTo);
    }
}
