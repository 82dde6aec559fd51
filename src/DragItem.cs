/*
 * Moves a UI item with the pointer and shows its "CrossBtn" child while it is dragged; tapping the
 * cross hides the item.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragItem : MonoBehaviour {

	private Vector2 prevDragPos;
		
	public void OnBeginDrag(BaseEventData data) {
		prevDragPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		transform.FindChild ("CrossBtn").GetComponent<RectTransform>().DOScale(1f, 0.1f);
	}

	/// <summary>
	/// Adds only the change in pointer world position since the last event, so the item keeps its
	/// grab offset instead of snapping its centre to the pointer.
	/// </summary>
	public void OnDrag(BaseEventData data) {
		
		var worldDragPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		float nextXPos = worldDragPos.x - prevDragPos.x;
		float nextYPos = worldDragPos.y - prevDragPos.y;
		Vector3 temp = transform.position;
		temp.x += nextXPos;
		temp.y += nextYPos;
		transform.position = temp;
		prevDragPos = worldDragPos;
	}

	public void OnEndDrag(BaseEventData data) {
		// Shrinking over 5 s leaves the cross briefly tappable after release.
		transform.FindChild ("CrossBtn").GetComponent<RectTransform>().DOScale(0f, 5f);
	}
		
	public void onClickCross(RectTransform rt)
	{
		rt.FindChild ("CrossBtn").GetComponent<RectTransform> ().DOScale (0f, 0.1f);
		rt.gameObject.SetActive (false);
	}
}
