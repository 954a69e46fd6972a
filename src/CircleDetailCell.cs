/*
 * Shows a circle ad cell by using the data's string form as its sprite name.
 */
using UnityEngine;

public class CircleDetailCell : DetailCell
{
	public UISprite adSprite;
	
	public override void OnIn(object data){
		adSprite.spriteName = data.ToString();
	}
	
	public override void OnOut(){
	}
}
