/*
 * Message dialog with three tabs that filter GameData.gameMsgList by use (Notice, Battle, Reward)
 * into one shared DynamicGrid. Each tab handler refills the grid only when its tab becomes
 * checked, and updates the tab sprites in either case. Start selects the notice tab while the
 * dialog is hidden, then shows it.
 */
using UnityEngine;

public class MessageSystemDlg : DlgBase
{

    public DynamicGrid grid;

    public UISprite tag1;
    public UISprite tag1Border;

    public UISprite tag2;
    public UISprite tag2Border;

    public UISprite tag3;
    public UISprite tag3Border;
	
    void Start()
    {
        hideByActive();
        OnCheckboxNoticeChecked(true);
        showByActive();
        
    }



    void Update()
    {
      

    }


    public void OnCheckboxNoticeChecked(bool isChecked)
    {
        if (isChecked)
        {
            // FindAll returns a new list that keeps the messages in their original order.
            var finds = Singleton<GameData>.Instance.gameMsgList.FindAll(delegate(GameMessage message)
            {
                return message.use == GameMessage.Use.Notice;
            });
           
            grid.setData(finds);
          
          

        }

        // Runs on uncheck as well, so that path grays the tab but leaves the grid contents
        // unchanged.
        SetTagCheck(tag1, tag1Border, isChecked);

    }

    public void OnCheckboxBattleChecked(bool isChecked)
    {
      
        if (isChecked)
        {
         
            var finds = Singleton<GameData>.Instance.gameMsgList.FindAll(delegate(GameMessage message)
            {
                return message.use == GameMessage.Use.Battle;
            });
            
            grid.setData(finds);
        }

        SetTagCheck(tag2, tag2Border, isChecked);
     
    }

    public void OnCheckboxRewardChecked(bool isChecked)
    {

        if (isChecked)
        {
           
            var finds = Singleton<GameData>.Instance.gameMsgList.FindAll(delegate(GameMessage message)
            {
                return message.use == GameMessage.Use.Reward;
            });
           
            grid.setData(finds);
        }

        SetTagCheck(tag3, tag3Border, isChecked);
    }

    // setting the border of tag
    private void SetTagCheck(UISprite tag, UISprite tagBorder, bool check)
    {

        if (check)
        {
            tag.spriteName = "Border_fill1";
            tagBorder.spriteName = "Border_empty2";
        }
        else
        {
            tag.spriteName = "Border_fill1_gray";
            tagBorder.spriteName = "dlg_2_66";
        }
    }

}
