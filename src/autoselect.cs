/*
 * Sizes a vertical list so that ButtonToDisplay full-width rows fill its height. Once
 * generateButton has been called with enough children, it clamps the top offset between zero and
 * the overflow height.
 */
using UnityEngine;
using UnityEngine.UI;

public class autoselect : MonoBehaviour {
	GridLayoutGroup mygrid;
	RectTransform myrect;
	public float devault = 0f;
	public Vector2 space;
	private bool buttonGenerated = false;
	/// <summary>
	/// Stays 2 until generateButton is called, because Update never calls it.
	/// </summary>
	private int Maxbutton = 2;
	public int ButtonToDisplay = 4;

    public void generateButton() {
		Maxbutton = gameObject.transform.childCount;
        if (Maxbutton < ButtonToDisplay && Maxbutton > 0) {
            if (myrect != null) {
                myrect.offsetMax = new Vector2(0, 0);
                buttonGenerated = false;
            }
        } else {
            buttonGenerated = true;
        }
    }
    // Update is called once per frame
    void Update () {
        if (mygrid == null) {
            mygrid = gameObject.GetComponent<GridLayoutGroup>();
            myrect = gameObject.GetComponent<RectTransform>();
        }
        if (devault == 0) {
            mygrid.spacing = space;
            mygrid.cellSize = new Vector2(myrect.rect.width , (myrect.rect.height - ButtonToDisplay * space.y) / ButtonToDisplay);
            devault = myrect.rect.height / ButtonToDisplay;
        }
		if (buttonGenerated) {
			// For example, a height of 400 with 4 rows gives devault 100; 7 children give 300 of
			// scroll.
			float hitung = (devault) * (Maxbutton - ButtonToDisplay);
            if (myrect.offsetMax.y < 0) {
				myrect.offsetMax = new Vector2(0, 0);
			}
			if (myrect.offsetMax.y > hitung) {
				myrect.offsetMax = new Vector2(0, hitung);
			}
		}
	}
}
