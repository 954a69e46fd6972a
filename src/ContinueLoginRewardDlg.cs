/*
 * Highlights the current day of the daily login streak and, on confirmation, hands off to the
 * announcement dialog. init caps the shared counter at 5 and turns it into a zero-based index.
 * TogglePresentDaySprite colours that day's background, shows its light and arrow, and greys or
 * hides every other entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 每日登录领取物品界面
/// </summary>
public class ContinueLoginRewardDlg : DlgBase {
	
	private Color selectColor = new Color(0.47f, 0.12f, 0.45f);
	
	public List<UISprite> bgList = new List<UISprite>();
	
	public List<GameObject> lightList = new List<GameObject>();
	public List<GameObject> arrowList = new List<GameObject>();
	
	public void init(){
		// The cap is written back into the league data itself. For example, a counter of 7 is
		// stored as 5 and highlights index 4. A counter of 0 gives index -1, so nothing is
		// highlighted.
		if(Singleton<GameData>.Instance.myLeague.liLoginDailyCounter > 5)
			Singleton<GameData>.Instance.myLeague.liLoginDailyCounter = 5;
		
		TogglePresentDaySprite(Singleton<GameData>.Instance.myLeague.liLoginDailyCounter-1);
	}
	
/// <summary>
/// 签到关闭领取奖励界面并显示公告.
/// </summary>
	public void OnBtnReceivedClicked(){
		this.onClose();
		Destroy(gameObject);
		AnnouncementDlg dlg = DlgManager.instance.ShowAnnouncementDlg();
		dlg.onClose = delegate() {
			// When the announcement closes, tutorial step 1 starts only if getAchievement for
			// SeenTutorial with "0" returns true.
			if(Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.SeenTutorial,"0"))
			{
				TutorialCenter.getInstance().GoToStep1();
			}
		};
		
	}
	
	//更改高亮底板显示
	private void TogglePresentDaySprite(int index){
		for (int i = 0; i < bgList.Count; i++) {
			if(i == index){
				bgList[i].color = selectColor;
			}else {
				bgList[i].color = Color.gray;
			}
		}
		
		for (int i = 0; i < lightList.Count; i++) {
			if(i == index){
				lightList[i].SetActive(true);
			}else {
				lightList[i].SetActive(false);
			}
		}
		
		for (int i = 0; i < arrowList.Count; i++) {
			// Null arrow entries are skipped, so arrowList may have empty slots; bgList and
			// lightList entries are used without a null check.
			if(i == index && arrowList[i] != null){
				arrowList[i].SetActive(true);
			}else if(arrowList[i] != null){
				arrowList[i].SetActive(false);
			}
		}
	}
	
}
