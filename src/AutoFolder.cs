/*
 * Lays out a six-by-six grid of folder buttons. Once generateButton reports enough buttons, it
 * links the grid's top offset with a scrollbar and clamps the offset between zero and a computed
 * limit. While scrolling is true the scrollbar drives the offset; otherwise the offset drives the
 * scrollbar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI;

public class AutoFolder : MonoBehaviour {
    GridLayoutGroup mygrid;
    RectTransform myrect;
    public Vector2 space;
    public float devault = 0f;
    private bool buttonGenerated = false;
    public Scrollbar myScrollbar;
    public bool scrolling = false;
    private int ButtonToDisplay = 6;
    public int Maxbutton = 4;
    /// <summary>
    /// A count from one to five resets the grid to the top and stops scrolling, but only after
    /// Update has cached myrect. Zero, or six and up, enables scrolling and stores the count.
    /// </summary>
    public void generateButton(int count) {
        if (count < ButtonToDisplay && count > 0) {
            if (myrect != null) {
                myrect.offsetMax = new Vector2(0, 0);
                buttonGenerated = false;
            }
        } else {
            buttonGenerated = true;
            Maxbutton = count;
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
            mygrid.cellSize = new Vector2((myrect.rect.width - ButtonToDisplay * space.x) / ButtonToDisplay, (myrect.rect.height - ButtonToDisplay * space.y) / ButtonToDisplay);
            devault = myrect.rect.height / ButtonToDisplay;
        }
        if (buttonGenerated) {
            // Uses integer division: 18 buttons give 18/6-1 = 2 rows of devault, and 20 buttons
            // give the same.
            float hitung = devault * ((Maxbutton / ButtonToDisplay) - 1);
            if (scrolling == true) {
                float hasil = myScrollbar.value * hitung;
                myrect.offsetMax = new Vector2(0, hasil);
            } else {
                myScrollbar.value = hitung > 0 ? myrect.offsetMax.y / hitung : 0;
            }
            if (myrect.offsetMax.y < 0) {
                myrect.offsetMax = new Vector2(0, 0);
            }
            if (myrect.offsetMax.y > hitung) {
                myrect.offsetMax = new Vector2(0, hitung);
            }
        }
    }
}
