/*
 * Builds a text tooltip from a Resources prefab, mirrors it for a chosen corner and animates it in
 * and out with scale tweens. The expected order is getInstance, then Configure, then Show and
 * later Hide, which destroys the object. When DressingItemManager.isScalingAllowed is set, Show
 * and Hide also change the parent's scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Tooltip : MonoBehaviour
{
	public enum Orientation
	{
		TOP_LEFT,
		TOP_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_RIGHT
	}

	public Orientation orientation = Orientation.BOTTOM_RIGHT;
	/// <summary>
	/// Set by SetOrientation and used as the root's tween target in Show and Hide.
	/// </summary>
	Vector3 scale = Vector3.one;


	public void SetOrientation (Orientation orientation)
	{
		this.orientation = orientation;

		switch (orientation) {

		case Orientation.TOP_LEFT:
			// The child gets the same signs the root is later tweened to, so the child's net scale
			// on each axis is positive once shown, for example -1 times -1 for TOP_LEFT.
			scale = new Vector3 (-1, -1, 1);
			break;

		case Orientation.TOP_RIGHT:
			scale = new Vector3 (1, -1, 1);
			break;

		case Orientation.BOTTOM_LEFT:
			scale = new Vector3 (-1, 1, 1);
			break;

		case Orientation.BOTTOM_RIGHT:
			scale = Vector3.one;
			break;

		default: 
			break;

		}

		Transform t = transform;
		t.GetChild (0).localScale = scale;
	}

	public Tooltip Configure (string text, Orientation orientation = Orientation.BOTTOM_RIGHT )
	{
		SetOrientation (orientation);

		Transform t = transform;

		Vector3 s = scale;
		// Only the width is collapsed, so Show grows the tooltip sideways from zero.
		s.x = 0;

		t.localScale = s;
		t.GetChild (0).GetComponent<Text> ().text = text;

		return this;
	}

	public Tweener Show (Vector3 pos, float wait = 0,bool isAutoHide = false)
	{
		if (DressingItemManager.isScalingAllowed) {
			GetComponent<RectTransform> ().parent.GetComponent<RectTransform> ().localScale = new Vector3 (1.2f, 1.2f, 0f);
		}
		if (isAutoHide)
			Invoke ("Hide", 3);

		// The position is applied only when the delay ends and the tween starts.
		return transform.DOScale (scale, 0.5f).SetEase (Ease.OutBack).SetDelay (wait).OnStart (() => {
			transform.position = pos;
		});
	}

	public Tweener Hide ()
	{
		Vector3 s = scale;
		s.x = 0;

		return transform.DOScale (s, 0.375f).SetEase (Ease.InBack).OnComplete (() => {
			// Destroy takes effect after the current frame, so the parent rescale below still
			// runs.
			Destroy (gameObject);
			if (DressingItemManager.isScalingAllowed) {
				GetComponent<RectTransform> ().parent.GetComponent<RectTransform> ().localScale = new Vector3 (2.0f, 2.0f, 2.0f);
			}
		});
	}

	public static Tooltip getInstance (Transform parent)
	{
		Transform prefab = Resources.Load<Transform> ("Tooltip");

		Transform t = Instantiate (prefab) as Transform;
		t.SetParent (parent);
		t.localScale = Vector3.zero;

		return t.GetComponent<Tooltip> ();
	}

}
