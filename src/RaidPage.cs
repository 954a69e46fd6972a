/*
 * Shows a "current / total" page label for a paged grid, and spawns one page cell per page under
 * Parent after a short delay. The page count comes from the child count over row × col. The
 * current page comes from the draggable panel's clip position shifted by the UICenterOnPage
 * offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaidPage : MonoBehaviour {

	public UILabel label;
	int pageCount;

	int pageIndex;

	UIPageGrid upg;

	UIDraggablePanel mDrag;

	public GameObject Parent;

	void Start () {
		upg = GetComponent<UIPageGrid>();
		mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		StartCoroutine(CreatePageCell());
	}

	void Update(){
		if(mDrag == null) mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		Vector4 nClipRange = mDrag.panel.clipRange;

		Vector3 offset = GetComponent<UICenterOnPage>().offset;

		nClipRange.x = nClipRange.x + offset.x;
		nClipRange.y = nClipRange.y + offset.y;

		pageCount = Mathf.CeilToInt((float)transform.childCount / (float)(upg.row * upg.col));

		int page = Mathf.FloorToInt(nClipRange.x / upg.pageMargin);
		float pageStart = page * upg.pageMargin;
		float pageEnd = (page + 1) * upg.pageMargin;
		float boundary = (pageStart + pageEnd) / 2;

		// Uses the same half-page rounding as UICenterOnPage but shows it 1-based. With pageMargin
		// 1000 and x 1600, page is 1 and the 1500 boundary is passed, so pageIndex is 3.
		if (page < 0)
		{
			pageIndex = 1;
		}
		else if (page >= pageCount - 1)
		{
			pageIndex = pageCount;
		}
		else if (nClipRange.x < boundary)
		{
			pageIndex = page + 1;
		}
		else
		{
			pageIndex = page + 2;
		}
		label.text = pageIndex + " / " + pageCount;
	}

	IEnumerator CreatePageCell(){
		// The wait lets Update run first, because pageCount is only set there and would still be
		// 0, creating no cells.
		yield return new WaitForSeconds(0.1f);
		for (int i = 0; i < pageCount ; i++) {
			GameObject prefab = Resources.Load ("Cell_gsl/PageCell") as GameObject;
			GameObject cell = Instantiate(prefab) as GameObject;
			cell.transform.parent = Parent.transform;
			cell.transform.localPosition = new Vector3(i * 1000, 0, 0);
			cell.transform.localScale = Vector3.one;
		}
	}
}
