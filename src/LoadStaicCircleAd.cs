/*
 * Task that resets the shared circle-ad list in GameData to three fixed cell names and then
 * signals completion.
 */
using UnityEngine;

//=============================================================================
// class LoadStaicCircleAd
//=============================================================================
public class LoadStaicCircleAd : Task
{
    public LoadStaicCircleAd()
    {
    }
	
	public override void run()
    {
		// Clearing first keeps the list at exactly three entries however often the task runs.
		Singleton<GameData>.Instance.circleAdList.Clear();
		Singleton<GameData>.Instance.circleAdList.Add("CircleCell1");
		Singleton<GameData>.Instance.circleAdList.Add("CircleCell2");
		Singleton<GameData>.Instance.circleAdList.Add("CircleCell3");
		complete();
    }
}
