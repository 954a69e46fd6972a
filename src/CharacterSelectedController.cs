/*
 * Tracks which cell of the DynamicGrid on the same object is selected, with -1 meaning none; Start
 * resets any inspector value to -1.
 */
using UnityEngine;

public class CharacterSelectedController : MonoBehaviour 
{
	public int selectedIndex;
	
	private DynamicGrid dynamicGrid;

	// Use this for initialization
	void Start () 
	{
		dynamicGrid = GetComponent<DynamicGrid>();
		Debug.LogError ("start index "+ selectedIndex);
		selectedIndex = -1;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void onSelected(int index)
	{
		selectedIndex = index;

		// Cells with no child are skipped. The chosen cell gets the selected background and a
		// hidden button; the others get their button shown but keep their background.
		for(int i = 0;i<gameObject.transform.childCount;i++)
		{
			DynamicCell cell = dynamicGrid.getDynamicCellAt(i);
			
			if(cell.gameObject.transform.childCount <= 0)
				continue;
			
			CharacterSelectedEffect ef = cell.transform.GetChild(0).gameObject.GetComponent<CharacterSelectedEffect>();
			if(index == i)
			{
				ef.makeBgSelectedEffect();
				ef.makeBtnInactive();
			}else{
				ef.makeBtnActive();
			}
		}
		
	}
	
	public bool isSelected(int index)
	{
		Debug.LogError ("isSelected "+ selectedIndex +"  index "+index);
		// While nothing is selected, every index counts as selected.
		if(selectedIndex == -1)
		{
			return true;
		}
		return selectedIndex == index?true:false;
	}
}
