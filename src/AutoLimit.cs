/*
 * Keeps a vertically sliding panel in range. Its top offset is never left below zero, and if its
 * bottom rises above zero, both offsets reset using the bottom offset recorded at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoLimit : MonoBehaviour {
	RectTransform myrect;
	public RectTransform parent;
	public float max;
	// Use this for initialization
	void Start () {
		myrect = gameObject.GetComponent<RectTransform>();
		max = myrect.offsetMin.y;
	}
	
	// Update is called once per frame
	void Update () {
		if (myrect.offsetMax.y < 0) {
			myrect.offsetMax = new Vector2(0, 0);
		}
		if (myrect.offsetMin.y > 0) {
			myrect.offsetMax = new Vector2(0, -max);
			myrect.offsetMin = new Vector2(0, 0);
		}
	}
}
