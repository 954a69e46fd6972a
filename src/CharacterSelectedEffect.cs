/*
 * Switches one character cell between two looks. Selected means a tinted background with the
 * button hidden; normal means a white background with the button shown.
 * CharacterSelectedController calls these parts directly when the selection changes.
 */
using UnityEngine;

public class CharacterSelectedEffect : MonoBehaviour 
{
	private enum SelectedState
	{
		NORMAL,
		SELECTED,
		UNSELECTED
	}
	
	
	public UISlicedSprite bgSp;
	
	public UIButton needShowBtn;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void OnIn2(bool isSelected ,int index)
	{
		Debug.LogError ("isSelected "+ isSelected +"  index "+index);
		if(isSelected)
		{
			makeBtnInactive();
			makeBgSelectedEffect();
		}else{
			makeBtnActive();
			makeBgNormalEffect();
		}
			
	}
	
	
	public void makeBtnActive()
	{
		needShowBtn.gameObject.SetActiveRecursively(true);
		Debug.LogError("makeBtnActive");
	}
	
	public void makeBtnInactive()
	{
		needShowBtn.gameObject.SetActiveRecursively(false);
		Debug.LogError("makeBtnInactive");
	}
	
	public void makeBgSelectedEffect()
	{
		// Alpha stays 1, so only the tint differs from the white normal state.
		bgSp.color = new Color(0.7372549f,0.7372549f,0.5882353f,1f);
	}
	
	public void makeBgNormalEffect()
	{
		bgSp.color = new Color(1f,1f,1f,1f);
	}
	
}
