/*
 * Shows a floating damage or heal number over a BattleUnit: showHarm instantiates the indicator
 * prefab beside the unit, _showHarm picks font and text from the amount and attack type, and a
 * coroutine destroys the object two seconds later.
 */
using UnityEngine;
using System.Collections;

public class BattleIndicator : MonoBehaviour {
	public UILabel label;
	public new Animation animation;
	public UIFont HarmAddFont;
	
	public UIFont NormalHarmSubFont;
	public UIFont SkillHarmSubFont;
	
	public static void showHarm( BattleUnit bu,  int amount, string attackType)
	{
		GameObject prefab = Resources.Load("others_yuan/BattleIndicator") as GameObject;
		GameObject go = Instantiate(prefab) as GameObject;
		// Placed under the unit's parent at half scale, 100 above the unit and offset by -1000 on
		// z.
		go.transform.parent = bu.transform.parent;
		go.transform.localScale = new Vector3(0.5f, 0.5f , 0.5f);
        go.transform.localPosition = bu.transform.localPosition + new Vector3(0, 100, -1000);
		
		BattleIndicator instance = go.GetComponent<BattleIndicator>();
		instance._showHarm(bu, amount, attackType);
	}
	
	
	
	private void _showHarm(BattleUnit bu,  int amount, string attackType)
	{
		// Positive amounts are damage shown with a minus, e.g. 30 from a skill becomes "-30" in
		// the skill font; negative amounts are heals, so -30 shows "+30". Zero, or a positive
		// amount with any other attackType, only logs and keeps the prefab text.
		StartCoroutine(onHarmEffectFinished());
		
		if ((amount > 0) && (attackType == "normal"))
		{
			this.label.font = this.NormalHarmSubFont;
			this.label.text =  "-" + Mathf.Abs(amount);
		}
		else if ((amount > 0) && (attackType == "skill"))
		{
			this.label.font = this.SkillHarmSubFont;
			this.label.text = "-" + Mathf.Abs(amount);
		}
		else if (amount < 0)
		{
			this.label.font = this.HarmAddFont;
			this.label.text ="+"+ Mathf.Abs(amount);
		}
		else
		{
			Debug.LogError("harm is 0~");
		}
	}


	public IEnumerator onHarmEffectFinished()
	{
		yield return new WaitForSeconds(2.0f);
		
		Destroy(gameObject);
	}
	
}
