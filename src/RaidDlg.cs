/*
 * Lists every trump definition the player owns, either as a whole trump or as clips, with each
 * definition shown once in TrumpClipsPage. Clicking one sends a RaidlistCommand. On success this
 * dialog slides left and a RaidChipListDlg is shown, or reused if one already exists. Closing that
 * dialog rebuilds the list and slides this one back in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RaidDlg : DlgBase
{
    public TrumpClipsPage trumpClipsPage;
    public UILabel promptText;

    void Start()
    {
        refreshGrid();
    }

    private void refreshGrid()
    {
        List<TrumpDef> trumpDefList = new List<TrumpDef>(); 
        // Owned trumps come first, then definitions looked up from clip typeids in TrumpDef.all;
        // Contains keeps each definition only once.
        foreach (Trump trump in Singleton<GameData>.Instance.myLeague.readonlyTrumpList)
        {
            if (!trumpDefList.Contains(trump.def))
            {
                trumpDefList.Add(trump.def);
            }          
        }
        foreach (TrumpClip clip in Singleton<GameData>.Instance.myLeague.readonlyTrumpClipList)
        {
            TrumpDef trumpDef = TrumpDef.all[clip.typeid] as TrumpDef;
            if (!trumpDefList.Contains(trumpDef))
            {
                trumpDefList.Add(trumpDef);
            }
        }

        if (trumpDefList.Count == 0 || trumpDefList == null)
        {
            // When there are no definitions, a prompt is shown instead of the page.
            promptText.gameObject.SetActive(true);
            promptText.text = Localization.Localize("RaidDlg_NULL");
        }
        else
        {
            promptText.gameObject.SetActive(false);
            trumpClipsPage.Init(trumpDefList, onTrumpClicked);
        }
    }

    void Update()
    {

    }


    void onTrumpClicked(TrumpDef trumpDef)
    {
        CommonMask.show();

        new RaidlistCommand(Account.instance.uid, trumpDef.typeid,
           delegate(Hashtable t)
           {
               hideByMoveTo(false, Direction.LEFT);
               List<EnemyLeague> elList = t["enemyLeagues"] as List<EnemyLeague>;
               RaidChipListDlg dlg;
               // An existing instance is found by its clone name and reused, so trumpDef and
               // elList are not passed to it on that path.
               if (GameObject.Find("RaidChipListDlg(Clone)")!=null)
               {
                   dlg = GameObject.Find("RaidChipListDlg(Clone)").GetComponent<RaidChipListDlg>();
               }
               else
               {
                   dlg = DlgManager.instance.ShowRaidChipListDlg(trumpDef, elList);
               }
              
               // Replaces any earlier close handler, so only the latest click's refresh runs.
               dlg.onClose = delegate()
               {
                    refreshGrid();
                    showByMoveFrom(Direction.DEFUALT);
               };
               CommonMask.hide();
           }, delegate(string err_code, string err_msg, Hashtable data)
           {
               CommonMask.hide();
           }).excute();
    }
}
