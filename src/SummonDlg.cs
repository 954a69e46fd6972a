/*
 * Runs the three summon tiers a, b and c. Update, called each frame, refreshes the cash display
 * and, per tier, shows either a free button or a cooldown with a cash cost, recording in useCashA
 * to useCashC which mode a click will use; it also auto-advances the ad carousel when the panel
 * sits idle. A click sends a SummonCommand in that mode; on success the result table goes into
 * summonResult and the effect plays. After 1.5 seconds OnFinished turns the result into bonus
 * items, shows them and handles first-character, first-A-summon and tutorial step 11 follow-ups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SummonDlg : DlgBase
{
    public UIImageButton juniorBtn;
    public UILabel juniorTime;
    public GameObject juniorFreeObj;
    public UILabel juniorCostCash;
    public UIImageButton middleBtn;
    public UILabel middleTime;
    public GameObject middleFreeObj;
    public UILabel middleCostCash;
    public UIImageButton seniorBtn;
    public UILabel seniorTime;
	public GameObject seniorFreeObj;   
    public UILabel seniorCostCash;

	public GameObject summonAnimation;
    public GameObject summonEffectPrefab;
    public GameObject summonEffectPrefab2;
    public Transform effectPositionMark;
	public DynamicGrid dynamicGrid;
    public UIDraggablePanel draggablePanel;
    public UILabel cashText;
    public GameObject costCashAObj;
    public GameObject costCashBObj;
    public GameObject costCashCObj;

    /// <summary>
    /// Per-tier cash costs read from StaticData in Start and shown on the cost labels.
    /// </summary>
    private int cashA;
    private int cashB;
    private int cashC;
    /// <summary>
    /// Set by Update each frame: true while the tier is on cooldown, so a click pays cash instead
    /// of using the free summon.
    /// </summary>
    private bool useCashA = false;
    private bool useCashB = false;
    private bool useCashC = false;

    public GameObject firstSummonAObj;
    /// <summary>
    /// Last rarity-A and rarity-B characters recorded by settleBonus; characterA gates clearing the
    /// first-A-summon flag in OnFinished.
    /// </summary>
    private Character characterA = null; 
    private Character characterB = null;
    /// <summary>
    /// Frames counted by Update since the carousel was last dragged or auto-scrolled.
    /// </summary>
    private int delay = 0;
	private bool isCalling = false;
    private Hashtable summonResult; 

    void Start()
    {
        dynamicGrid.setData(Singleton<GameData>.Instance.circleAdList);

        // The first-A-summon marker stays visible while that achievement flag reads 1.
        if (Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstSummonA, "1"))
        {
            firstSummonAObj.SetActive(true);
        }
        else
         {
            firstSummonAObj.SetActive(false);
        }
        summonAnimation.SetActive(false);
        cashA = StaticData.getSummonCostCash("a");
        juniorCostCash.text = string.Empty + cashA;
        cashB = StaticData.getSummonCostCash("b");
        middleCostCash.text = string.Empty + cashB;
        cashC = StaticData.getSummonCostCash("c");
        seniorCostCash.text = string.Empty + cashC;
    }

	void Update()
    {
        // While mDragID is above -10 the counter resets and the method returns early, so the cash
        // and cooldown displays are not refreshed during that time.
        delay+=1;
        if (draggablePanel.mDragID > -10)
        {
            delay = 0;
            return;
        }
        else
        {
            // After more than 80 idle frames a coroutine waits two seconds and moves the carousel
            // one cell; the counter restarts, so this repeats.
            if (delay > 80)
            {
                delay = 0;
                StartCoroutine(scrollTo());
            }
            
        }

        cashText.text = string.Empty + Singleton<GameData>.Instance.myLeague.cash;

        // A null cooldown means the free summon is ready: the button is enabled regardless of cash
        // and a click sends useCash false.
        if (Singleton<CDManager>.Instance.summonACD == null)
        {
            juniorFreeObj.SetActive(true);
            costCashAObj.SetActive(false);
            juniorBtn.isEnabled = true;
            juniorTime.text = string.Empty;
            useCashA = false;
        }
        else
        {
            // On cooldown the label shows the cooldown text followed by the LaterFree text, and
            // the button is enabled only when cash is at least 8; tiers B and C below use 80 and
            // 240.
            juniorTime.text = Singleton<CDManager>.Instance.summonACD + Localization.Localize("LaterFree");
            juniorFreeObj.SetActive(false);
            costCashAObj.SetActive(true);
            juniorBtn.isEnabled = (8 <= Singleton<GameData>.Instance.myLeague.cash);
            useCashA = true;
        }

        if (Singleton<CDManager>.Instance.summonBCD == null)
        {
            middleFreeObj.SetActive(true);
            costCashBObj.SetActive(false);
            middleBtn.isEnabled = true;
            middleTime.text = string.Empty;
            useCashB = false;
        }
        else
        {
            middleTime.text = Singleton<CDManager>.Instance.summonBCD + Localization.Localize("LaterFree");
            middleFreeObj.SetActive(false);
            costCashBObj.SetActive(true);
            middleBtn.isEnabled = (80 <= Singleton<GameData>.Instance.myLeague.cash);
            useCashB = true;
        }

        if (Singleton<CDManager>.Instance.summonCCD == null)
        {
            seniorFreeObj.SetActive(true);
            costCashCObj.SetActive(false);
            seniorBtn.isEnabled = true;
            seniorTime.text = string.Empty;
            useCashC = false;
        }
        else
        {
            seniorTime.text = Singleton<CDManager>.Instance.summonCCD + Localization.Localize("LaterFree");
            seniorFreeObj.SetActive(false);
            costCashCObj.SetActive(true);
            seniorBtn.isEnabled = (240 <= Singleton<GameData>.Instance.myLeague.cash);
            useCashC = true;
        }
    }

    IEnumerator scrollTo()
    {
        yield return new WaitForSeconds(2f);
        UICenterOnChild scroll = dynamicGrid.GetComponent<UICenterOnChild>();
        // Moves to the cell after the centered one and wraps past index 2, cycling 0, 1, 2: from
        // index 2, 2 + 1 = 3 becomes 0.
        int index = scroll.hotCellGo.GetComponent<DynamicCell>().index + 1;
        if (index > 2)
        {
            index = 0;
        }
        scroll.scrollTo(index);
    }

    public void OnBtnSummonClickedA()
    {
        // During tutorial step 11 the Step10(Clone) object is removed before summoning.
        if (TutorialCenter.getInstance().tutorialStep == 11)
        {
            Destroy(GameObject.Find("Step10(Clone)"));
        }
        
        beginSummon("a", useCashA);
    }

    public void OnBtnSummonClickedB()
    {
        beginSummon("b", useCashB);
    }

    public void OnBtnSummonClickedC()
    {
        beginSummon("c", useCashC);
    }

    private void beginSummon(string summonType, bool useCash)
    {
		Debug.Log("useCash: " + useCash);
        isCalling = true;
		CommonMask.show();
        // The same useCash value goes to the server and into the callbacks, so a tier's free
        // cooldown restarts only after a free summon; failure just removes the mask.
        new SummonCommand(Account.instance.uid, summonType, useCash,
            t =>
                {
                    summonAnimation.SetActive(true);
                    summonResult = t;
                    playSummonEffect(summonType, useCash);
                    CommonMask.hide();
                    if (!useCash)
                    {
                        switch (summonType)
                        {
                            case "a":
                            // The next free time is absolute realtime: at 100 s since startup with
                            // a 600 s cooldown it becomes 700.
                            Singleton<GameData>.Instance.myLeague.siNextSummonARealtime = Time.realtimeSinceStartup + StaticData.getSummonACDSecconds();
                                break;

                            case "b":
                            Singleton<GameData>.Instance.myLeague.siNextSummonBRealtime = Time.realtimeSinceStartup + StaticData.getSummonBCDSecconds();
                                break;

                            case "c":
                            Singleton<GameData>.Instance.myLeague.siNextSummonCRealtime = Time.realtimeSinceStartup + StaticData.getSummonCCDSecconds();
                                break;
                        }
                    }
                },
            (err_code, err_msg, data) =>
                {
                    CommonMask.hide();
                }).excute();
    }


    private void playSummonEffect(string summonType,bool useCash)
    {
        // The effect is placed at the marker's position with z forced to -100; this class keeps no
        // reference to the instance.
        GameObject effect = Instantiate(summonEffectPrefab) as GameObject;
        Vector3 pos = effectPositionMark.position;
        pos.z = -100f;
        effect.transform.position = pos;

        SoundManager.getInstance().playEffect(SoundManager.Effects.Summon_Success.ToString());

        StartCoroutine(OnFinished(summonType,useCash));
    }

    IEnumerator OnFinished(string summonType, bool useCash)
    {
        
        // isCalling is cleared before the 1.5 second wait; the results appear only after it.
        isCalling = false;
        yield return new WaitForSeconds(1.5f);
        
        List<GameBonusItem> bonusItemList = settleBonus();
        // An empty result shows no dialog, and none of the follow-ups below run.
        if (bonusItemList.Count > 0)
        {
            GameBonusDlg dlg = DlgManager.instance.showGameBonusDlg(bonusItemList, GameBonusDlg.TitleType.SummonSuccess);
            dlg.onClose = (()=>
                           {
                                summonAnimation.SetActive(false);
                                // The first-character prompt appears once, because the flag is set
                                // to 0 and saved right after it opens; tutorial step 11 advances
                                // in either branch.
                                if (Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstCharacter, "1"))
                                {
                                    PromptEventDlg promptEvent = DlgManager.instance.showPromptEventDlg(Localization.Localize("FirstGetCharacter"));
                                    promptEvent.onClose = (() =>
                                    {
                                        if (TutorialCenter.getInstance().tutorialStep == 11)
                                        {
                                            TutorialCenter.getInstance().GoToStep11();
                                        }
                                    });
                                    Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstCharacter, "0");
                                    Singleton<GameData>.Instance.save();
                                }
                                else if (TutorialCenter.getInstance().tutorialStep == 11)
                                {
                                    TutorialCenter.getInstance().GoToStep11();
                                }
                           });

            // Only a paid c-tier summon with characterA set clears the first-A-summon flag and
            // hides its marker; characterB is reset there too. Free summons and the other tiers
            // change nothing here.
            if (useCash)
            {
                switch (summonType)
                {
                    case "c":
                        if (Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstSummonA, "1") && characterA != null)
                        {
                            firstSummonAObj.SetActive(false);
                            Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstSummonA, "0");
                            Singleton<GameData>.Instance.save();

                        }

                        if (characterB != null)
                        {
                            characterB = null;
                        }

                        break;

                    case "b":
                        break;
                }
            }
        }
    }

    private List<GameBonusItem> settleBonus()
    {
        List<GameBonusItem> bonusItemList = new List<GameBonusItem>();

        // Builds zero, one or two items from the character and trump entries of summonResult.
        if (summonResult["character"] != null)
        {
            GameBonusItem gameBonusItem = new GameBonusItem();
            Character newCharacter = summonResult["character"] as Character;
            if (newCharacter.rare == Common.Rare.A)
            {
                characterA = newCharacter;
            }
            if (newCharacter.rare == Common.Rare.B)
            {
                characterB = newCharacter;
            }
            // When a character is present the table must also hold a bool under isMind, since the
            // unboxing cast fails on null.
            if ((bool)summonResult["isMind"])
            {
                gameBonusItem.isMind = true;
            }

            gameBonusItem.typeid = newCharacter.typeid;
            gameBonusItem.name = newCharacter.name;
            gameBonusItem.price = newCharacter.price;
            gameBonusItem.lv = newCharacter.xpLv;
            gameBonusItem.type = GameBonusItem.BonusType.Character;
            bonusItemList.Add(gameBonusItem);
        }

        if (summonResult["trump"] != null)
        {
            GameBonusItem gameBonusItem = new GameBonusItem();
            Trump trump = summonResult["trump"] as Trump;
            gameBonusItem.typeid = trump.typeid;
            gameBonusItem.name = trump.name;
            gameBonusItem.price = trump.price;
            gameBonusItem.lv = trump.xplevel;
            gameBonusItem.type = GameBonusItem.BonusType.Trump;
            bonusItemList.Add(gameBonusItem);
        }
        return bonusItemList;
    }

    public void OnBtnPurchaseClicked()
    {
        PurchaseDlg dlg = DlgManager.instance.ShowPurchaseDlg();
        dlg.onClose = (() => { });
    }



}
