/*
 * Sells one potion type for cash. Start shows the panel that matches potionType, sets its price
 * and disables OK when the league's cash is below that price. OK shows the mask, maps the potion
 * type to a UseCommand type and sends the command. Success and failure both call onClose and hide
 * the mask, and the dialog destroys itself right after sending.
 */
using System.Collections;
using UnityEngine;



public class PotionSupplyDlg : DlgBase {

    /// <summary>
    /// Must be set before Start runs, because Start reads it once to pick the panel and the price.
    /// </summary>
    public FakeData.PotionType potionType;

    public GameObject challengeObj;
    public GameObject energyObj;
    public GameObject rageObj;
    
    public UIButton okBtn;


    // Use this for initialization
    void Start () {
        int price=0;

        if (potionType == FakeData.PotionType.CHALLENGE)
        {
            challengeObj.SetActive(true);
            energyObj.SetActive(false);
            rageObj.SetActive(false);
            price = 20;
        }
        if (potionType == FakeData.PotionType.ENERGY)
        {
            challengeObj.SetActive(false);
            energyObj.SetActive(true);
            rageObj.SetActive(false);
            price = 20;
        }
        if (potionType == FakeData.PotionType.RAGE)
        {
            challengeObj.SetActive(false);
            energyObj.SetActive(false);
            rageObj.SetActive(true);
            price = 20;
        }

        //20钻石
        if (Singleton<GameData>.Instance.myLeague.cash < price)
        {
            // With a price of 20, cash of 19 disables OK, while 20 or more leaves it enabled.
            okBtn.isEnabled = false;
        }

	}

    // Update is called once per frame
    void Update () {

	}

    public void OnBtnOkClicked()
    {
        CommonMask.show();

        // Challenge stays the default for a potionType outside the three cases below.
        UseCommand.Type type = UseCommand.Type.Challenge;

        switch (potionType)
        {
            case FakeData.PotionType.CHALLENGE:
                type = UseCommand.Type.Challenge;
                break;

            case FakeData.PotionType.ENERGY:
                type = UseCommand.Type.Energy;
                break;
            case FakeData.PotionType.RAGE:
                type = UseCommand.Type.Rage;
                break;
        }

        UseCommand useCommand = new UseCommand(
            Account.instance.uid,
            type,
            delegate(Hashtable t)
            {
                onClose();
                CommonMask.hide();
            },
            delegate(string err_code, string err_msg, Hashtable data)
            {
                onClose();
                CommonMask.hide();
            }
        );
        // The command goes out before Destroy, and its callbacks still call onClose and hide the
        // mask.
        useCommand.excute();

        Destroy(this.gameObject);
    }
}
