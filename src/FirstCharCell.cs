/*
 * Selectable character tile: onSelect shows the selected outline and enlarges the cell to 110% in
 * x and y, while unSelect hides the outline and restores unit scale.
 */
using UnityEngine;

public class FirstCharCell : MonoBehaviour {
		public UILabel nameText;
		public UISprite bgSp;
		public UISprite selectOutlineSp;
		public UISprite unselectOutlineSp;
		public UITexture texture;
		public UITexture fullTexture;
		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		public void onSelect(){
				selectOutlineSp.active = true;
				gameObject.transform.localScale = new Vector3(1.1f,1.1f,1f);
		}
		public void unSelect(){
				selectOutlineSp.active = false;
				gameObject.transform.localScale = new Vector3(1,1,1);
		}


}
