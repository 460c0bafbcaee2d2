/*
 * Works like AutoGroup's sliding row, but with two cells across fixed in code. Each video cell is
 * half the width minus spacing and the full height, and the left offset stays between zero and
 * minus the overflow width.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoGroupVideo : MonoBehaviour
{
    GridLayoutGroup mygrid;
    RectTransform myrect;
    public  Vector2 space;
    public float devault = 0f;
    private bool buttonGenerated = false;
    public  int Maxbutton = 4;
    int ButtonToDisplay = 2;
    public void generateButton() {
        Maxbutton = gameObject.transform.childCount;
        // One child snaps the row back. generateButton runs each frame before the components are
        // cached, so on the first frame myrect is still null and no reset happens.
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
    void Update()
    {
        generateButton();
        if (mygrid == null) {
            mygrid = gameObject.GetComponent<GridLayoutGroup>();
            myrect = gameObject.GetComponent<RectTransform>();
        }
        if (devault == 0) {
            mygrid.spacing = space;
            mygrid.cellSize = new Vector2((myrect.rect.width - ButtonToDisplay * space.x) / ButtonToDisplay, myrect.rect.height);
            devault = myrect.rect.width / ButtonToDisplay;
        }
        if (buttonGenerated) {
            // For example, a width of 1000 gives devault 500; 5 videos give 1500 of overflow.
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
