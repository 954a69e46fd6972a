/*
 * Drives a settings dialog. It switches paired on and off icons for sound and music. It also
 * recolours checkbox labels in three option groups. Start shows both on icons. Each group handler
 * repaints every label in its group.
 */
using UnityEngine;

public class settingsDlg : MonoBehaviour {
	
	public GameObject sound_on;
	public GameObject sound_off;
	
	public GameObject music_on;
	public GameObject music_off;
	
	public GameObject set1;
	public GameObject set2;
	public GameObject set3;
	
	void Start () {
		sound_off.SetActive (false);
		music_off.SetActive (false);
		sound_on.SetActive (true);
		music_on.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// A checked box shows the off icon and hides the on icon.
	/// </summary>
	void onSoundClicked(bool isChecked) {
		sound_on.SetActive (!isChecked);
		sound_off.SetActive (isChecked);
	}
	
	void onMusicClicked(bool isChecked) {
		music_on.SetActive (!isChecked);
		music_off.SetActive (isChecked);
	}
	
	
	/// <summary>
	/// The argument is not used; each child's own isChecked picks the colour. Each child needs a
	/// UICheckbox and at least three children, because the label is child index 2.
	/// </summary>
	public void OnSet1Checked(bool isChecked)
	{
		for (int i=0; i<set1.transform.childCount; i++)
		{
			UICheckbox uic = set1.transform.GetChild(i).GetComponent<UICheckbox>();
			UILabel l = uic.transform.GetChild(2).GetComponent<UILabel>();
			// Checked labels turn gold, and unchecked labels turn grey (0.74).
			l.color = uic.isChecked? new Color(0.96f, 0.81f, 0.39f, 1.0f) : new Color(0.74f, 0.74f, 0.74f, 1.0f);
		}
	}
	
	public void OnSet2Checked(bool isChecked)
	{
		for (int i=0; i<set2.transform.childCount; i++)
		{
			UICheckbox uic = set2.transform.GetChild(i).GetComponent<UICheckbox>();
			UILabel l = uic.transform.GetChild(2).GetComponent<UILabel>();
			l.color = uic.isChecked? new Color(0.96f, 0.81f, 0.39f, 1.0f) : new Color(0.74f, 0.74f, 0.74f, 1.0f);
		}
	}

	public void OnSet3Checked(bool isChecked)
	{
		for (int i=0; i<set3.transform.childCount; i++)
		{
			UICheckbox uic = set3.transform.GetChild(i).GetComponent<UICheckbox>();
			UILabel l = uic.transform.GetChild(2).GetComponent<UILabel>();
			l.color = uic.isChecked? new Color(0.96f, 0.81f, 0.39f, 1.0f) : new Color(0.74f, 0.74f, 0.74f, 1.0f);
		}
	}
}
