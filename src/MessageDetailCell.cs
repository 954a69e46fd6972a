/*
 * Fills a message detail cell from the GameMessage given to OnIn, setting its title and
 * description and switching labels according to the message's use.
 */
using UnityEngine;

public class MessageDetailCell : DetailCell
{

    public SysFontText msgName;

    public SysFontText desc;

    public GameObject noticeLabel;
    public GameObject battleLabel;
    public GameObject rewardLabel;

    public GameMessage message;


    void Start()
    {

    }

    public override void OnIn(object data)
    {
        message = (GameMessage)data;
        msgName.Text = message.title;

        this.desc.Text = message.desc;
        if (message.use == GameMessage.Use.Notice)
        {
            // For notices the label's whole parent container is hidden, not just the label.
            noticeLabel.transform.parent.gameObject.SetActive(false);
          
        }

        if (message.use == GameMessage.Use.Battle)
        {
            // OnIn only switches labels on; it never turns them off.
            battleLabel.SetActive(true);
        }

        if (message.use == GameMessage.Use.Reward)
        {
            rewardLabel.SetActive(true);
        }
        
    }

    public override void OnOut()
    {

    }


}
