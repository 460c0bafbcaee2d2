/*
 * Sizes a horizontal grid so that ButtonToDisplay cells fill its width and rereads the child count
 * every frame. When there are at least that many children, it clamps the left offset so the row
 * slides left by no more than the overflow.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoGroup : MonoBehaviour {
	GridLayoutGroup mygrid;
	RectTransform myrect;
	public float devault = 0f;
	public Vector2 space;
	private bool buttonGenerated = false;
	public int Maxbutton = 4;
	public int ButtonToDisplay = 4;
    public void generateButton() {
		Maxbutton = gameObject.transform.childCount;
        if (Maxbutton < ButtonToDisplay && Maxbutton > 0) {
            if (myrect != null) {
                myrect.offsetMin = new Vector2(0, 0);
                buttonGenerated = false;
            }
        } else {
            buttonGenerated = true;
        }
    }
    // Update is called once per frame
    void Update () {
        generateButton();
        if (mygrid == null) {
            mygrid = gameObject.GetComponent<GridLayoutGroup>();
            myrect = gameObject.GetComponent<RectTransform>();
        }
        // Cell size is computed once; setting devault back to 0 makes it recompute.
        if (devault == 0) {
            mygrid.spacing = space;
            mygrid.cellSize = new Vector2((myrect.rect.width - ButtonToDisplay * space.x) / ButtonToDisplay, myrect.rect.height);
            devault = myrect.rect.width / ButtonToDisplay;
        }
		if (buttonGenerated) {
			// For example, a width of 800 with 4 shown gives devault 200; 6 children give 400, so
			// offsetMin.x stays within -400 to 0.
			float hitung = (devault) * (Maxbutton - ButtonToDisplay);
            if (myrect.offsetMin.x > 0) {
				myrect.offsetMin = new Vector2(0, 0);
			}
			if (myrect.offsetMin.x < -hitung) {
				myrect.offsetMin = new Vector2(-hitung, 0);
			}
		}
	}
}
