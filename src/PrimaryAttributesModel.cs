/*
 * Fills two rows of labels for hp, sp, atk and def: base values passed in as ready-made strings,
 * and limit values written in parentheses.
 */
using UnityEngine;

public class PrimaryAttributesModel : MonoBehaviour 
{
	public UILabel baseHpText;
	public UILabel baseSpText;
	public UILabel baseAtkText;
	public UILabel baseDefText;
	
	public UILabel limitHpText;
	public UILabel limitSpText;
	public UILabel limitAtkText;
	public UILabel limitDefText;	
		
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void setAttributesData(string hp, string sp, string atk, string def)
	{
		baseHpText.text = hp;
		baseSpText.text = sp;
		baseAtkText.text = atk;
		baseDefText.text = def;	
	}
	
	public void setLimitAttributes(int limitHp, int limitSp, int limitAtk, int limitDef)
	{
		// For example, 150 is shown as "(150)".
		limitHpText.text = "(" + limitHp + ")";
		limitSpText.text = "(" + limitSp + ")";
		limitAtkText.text = "(" + limitAtk + ")";
		limitDefText.text = "(" + limitDef + ")";		
	}
}
