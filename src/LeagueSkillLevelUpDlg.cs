/*
 * Confirms a league skill level-up. init takes a skill key, shows that skill's coin cost from
 * GameData and disables OK when the cost is more than the coins held. OK sends
 * LeagueSkillUpCommand with the key, and the owner's onClose is called on success. Both buttons
 * destroy the dialog.
 */
using System.Collections;
using UnityEngine;

public class LeagueSkillLevelUpDlg : DlgBase {
    public UILabel castCoinsText;
    public UIImageButton okBtn;

    /// <summary>
    /// Key received by init and sent unchanged with the level-up request.
    /// </summary>
    private string skillType = string.Empty;
    // Use this for initialization

    public void init(string skillType)
    {
        this.skillType = skillType;
        if (skillType == "hp")
        {
            castCoinsText.text = "" + Singleton<GameData>.Instance.myLeague.skillUpCostHp;
        }
        if (skillType == "atk")
        {
            castCoinsText.text = "" + Singleton<GameData>.Instance.myLeague.skillUpCostAtk;
        }
        if (skillType == "def")
        {
            castCoinsText.text = "" + Singleton<GameData>.Instance.myLeague.skillUpCostDef;
        }
        if (skillType == "sp")
        {
            castCoinsText.text = "" + Singleton<GameData>.Instance.myLeague.skillUpCostSp;
        }
        // The cost is parsed back from the label that was just set. For example, a cost of 200
        // with 150 coins disables OK.
        if (int.Parse(castCoinsText.text) > Singleton<GameData>.Instance.myLeague.coins)
        {
            okBtn.isEnabled = false;
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void OnBtnOkClicked()
    {
        new LeagueSkillUpCommand(Account.instance.uid, skillType, delegate(Hashtable t)
        {
            onClose();
        }, delegate(string err_code, string err_msg, Hashtable data)
        {
        }).excute();

        Destroy(this.gameObject);
    }

    public void OnBtnNoClicked() 
    {
        Destroy(this.gameObject);
    }

}
