/*
 * Sizes a vertical list so that ButtonToDisplay rows fill its height and keeps a scrollbar in step
 * with the list's top offset. isdraged and isrelease toggle which side leads. While dragged, the
 * scrollbar value sets the offset; otherwise the offset sets the scrollbar and is clamped between
 * zero and the overflow height. The child count is reread every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class autogrupatasbawah : MonoBehaviour {
    GridLayoutGroup mygrid;
    RectTransform myrect;
    public Vector2 space;
    public float devault = 0f;
    private bool buttonGenerated = false;
    public Scrollbar myScrollbar;
    public bool scrolling = false;
    private bool isBeingDragged = false;
    public int Maxbutton = 4;
    public int ButtonToDisplay = 4;

    public void isdraged(){
        isBeingDragged = true;
    }
    public void isrelease(){
        isBeingDragged = false;
    }
    public void generateButton() {
        if (gameObject.transform.childCount < ButtonToDisplay && gameObject.transform.childCount > 0) {
            if (myrect != null) {
                myrect.offsetMax = new Vector2(0, 0);
                buttonGenerated = false;
            }
        } else {
            buttonGenerated = true;
            // Maxbutton only follows counts of zero or of ButtonToDisplay and up; smaller counts
            // leave the old value.
            Maxbutton = gameObject.transform.childCount;
        }
    }
    // Update is called once per frame
    void Update() {
        generateButton();
        if (mygrid == null) {
            mygrid = gameObject.GetComponent<GridLayoutGroup>();
            myrect = gameObject.GetComponent<RectTransform>();
        }
        if (devault == 0) {
            mygrid.spacing = space;
            // Cells take the full width less ButtonToDisplay gaps, plus an equal share of the
            // height.
            mygrid.cellSize = new Vector2(myrect.rect.width - ButtonToDisplay * space.x, (myrect.rect.height - ButtonToDisplay * space.y) / ButtonToDisplay);
            devault = myrect.rect.height / ButtonToDisplay;
        }
        if (buttonGenerated) {
            if (isBeingDragged == true){
                // For example, a height of 600 with 4 rows gives devault 150; 10 children give
                // 900, so a value of 0.5 sets the offset to 450.
                float hitung = devault * (Maxbutton - ButtonToDisplay);
                float hasil = myScrollbar.value * hitung;
                myrect.offsetMax = new Vector2(0, hasil);
            }else{
                float hitung = devault * (Maxbutton - ButtonToDisplay);
                float DegNya = myrect.offsetMax.y;
                myScrollbar.value = hitung > 0 ? DegNya / hitung : 0;
                if (DegNya < 0) {
                    myrect.offsetMax = new Vector2(0, 0);
                }
                if (DegNya > hitung) {
                    myrect.offsetMax = new Vector2(0, hitung);
                }
            }    
        }
    }
}
