/*
 * Clones a template sprite around a circle from two on-screen buttons. Each copy is rotated by a
 * further step of angle degrees. "clear" removes every child but the template.
 */
using UnityEngine;

public class circlemaker : MonoBehaviour {
	public UISprite firstPiece;
	public float angle;
	
	public float offset;
	public void OnGUI () {
		
		if(GUI.Button(new Rect(0, 0, 100, 50), "clear"))
		{
			Transform container = firstPiece.transform.parent;
			while(container.childCount > 1)
			{
				GameObject p = container.GetChild(container.GetChild(0) == firstPiece.transform ? 1 : 0).gameObject;
				// Detaching first lowers childCount straight away, so the while loop ends, because
				// Destroy only takes effect later in the frame.
				p.transform.parent = null;
				Destroy(p);
			}
		}
		
		if(GUI.Button(new Rect(200, 0, 100, 50), "create circle"))
		{
			Transform container = firstPiece.transform.parent;
			// With angle 30 this makes 12 copies, turned 0 to 330 degrees.
			for (int i = 0; i < 360.0f/angle; i++)
			{
				GameObject p = Instantiate(firstPiece.gameObject) as GameObject;
				p.name = "circle_" + i;
				p.transform.parent = container;
				p.transform.localScale = firstPiece.transform.localScale;
				p.transform.localPosition = firstPiece.transform.localPosition;
				
				p.transform.Rotate(new Vector3(0,0, angle * i));
			}
		}
	}
}
