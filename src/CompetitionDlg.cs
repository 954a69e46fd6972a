/*
 * Plays the end-of-battle tally. Two bars count down the two sides' totals until one side reaches
 * zero, then the battle dialog slides away and the result dialog opens. init must run before
 * playRecords, because the stored win flag, bonus and records are passed on to the result dialog
 * and to replay. playRecords finds the live BattleDlg by its clone name to hide fallen units, and
 * destroys this dialog when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CompetitionDlg : DlgBase 
{
    public ProgressBar myBar;
    public ProgressBar enemyBar;
    public GameObject effect_Me;
    public GameObject effect_Enemy;
    public List<GameObject> myList;
    public List<GameObject> enemyList;

    public SysFontText enemySumText;
    public SysFontText mySumText;

    bool isWin = false;//计算是否胜利
    BattleBonus battleBonus;
    List<BattleRecord> records;

    void Start()
    {
        // Game time runs at double speed from here on, which also halves the real length of every
        // WaitForSeconds pause below.
        Time.timeScale = 2;
        effect_Me.SetActive(true);
        effect_Enemy.SetActive(true);
    }
    public void init(bool isWin, BattleBonus battleBonus, List<BattleRecord> records)
    {

        this.isWin = isWin;
        this.battleBonus = battleBonus;
        this.records = records;
    }

    /// <summary>
    /// mySum and enemySum are each side's starting totals. The log compares them, but the result
    /// dialog uses the isWin value passed to init.
    /// </summary>
    public IEnumerator playRecords( int mySum, int enemySum)
    {
        BattleDlg bd = GameObject.Find("BattleDlgPrefab(Clone)").GetComponent<BattleDlg>();


        #region 启动播报
        // Assumes eight slots on each side, in both BattleDlg teams and in myList and enemyList;
        // any unit at zero hp or below has its entry hidden.
        for (int i = 0; i < 8; i++)
        {
            if (bd.myTeam[i].curHp <= 0)
            {
                myList[i].gameObject.SetActive(false);
            }
            if (bd.enemyTeam[i].curHp <= 0)
            {
                enemyList[i].gameObject.SetActive(false);
            }
        }
        enemySumText.Text = "" + enemySum;
        mySumText.Text = "" + mySum;

        if (mySum >= enemySum)
        {
            Debug.Log("Finaly Player Win");
        }
        else
        {
            Debug.Log("Finaly Player Lost");
        }
            
        //损血比例
        int myMaxSum = mySum;
        int enemyMaxSum = enemySum;
        // Max and current values start equal, so both bars begin full.
        myBar.init(myMaxSum, mySum);
        enemyBar.init(enemyMaxSum, enemySum);
        #endregion

        // 11 seconds of scaled time, about 5.5 real seconds at timeScale 2, while the intro
        // effects play.
        yield return new WaitForSeconds(11.0f);
        effect_Me.SetActive(false);
        effect_Enemy.SetActive(false);
        int myStep = 0;
        int enemyStep = 0;
        int step = 0;
        while (enemySum > 0 && mySum > 0)
        {
            yield return new WaitForSeconds(0.01f);

            // A total above 10 steps by a truncated tenth, so 25 gives 2; a total of 10 or less
            // steps by 1, so the loop always ends.
            if (mySum > 10)
            {
                myStep = (int)(10f * mySum / 100f);//步进量等于step个test血量相当
            }
            else
            {
                myStep = 1;
            }
            if (enemySum > 10)
            {
                enemyStep = (int)(10f * enemySum / 100f);//步进量等于step个test血量相当
            }
            else
            {
                enemyStep = 1;
            }
            // Both sides lose the same step, the smaller of the two steps, so the smaller total
            // hits zero first. Example: 500 against 80 gives steps 50 and 8, so each side loses 8
            // per tick.
            step = Mathf.Min(myStep, enemyStep);//两边血量谁比较少玩家就按他所剩的血量比例来扣导致慢慢推进慢慢推进          

            //对战斗数值进行削值
            mySum = Mathf.Max(0, mySum - step);
            enemySum = Mathf.Max(0, enemySum - step);

            myBar.updateBar(mySum, "" + mySum);
            enemyBar.updateBar(enemySum, "" + enemySum);
            enemySumText.Text = "" + enemySum;
            mySumText.Text = "" + mySum;
        }

        yield return new WaitForSeconds(1f);

        // The battle dialog is moved out rather than destroyed, so replay can bring it back and
        // play the stored records again.
        bd.hideByMoveTo(false, Direction.LEFT);
        //自行填充资源结果界面
        BattleResultDlg resultDlg = DlgManager.instance.showBattleResultDlg(isWin, battleBonus);

        // Replay resets the speed index, the time scale and the skip button before playing the
        // same records.
        resultDlg.onReplay = delegate()
        {
            //重播逻辑               
            bd.showByMoveFrom(DlgBase.Direction.DEFUALT);
            bd.speedIndex = 1;
            bd.initTimeScale();
            bd.SkipBtn.isEnabled = true;
            bd.play(records);

        };
        resultDlg.onClose = delegate()
        {
            bd.OnBtnBackClicked();
        };

        // The result dialog's callbacks capture bd, not this dialog, so they still work after it
        // is destroyed.
        Destroy(gameObject);
    }



}
