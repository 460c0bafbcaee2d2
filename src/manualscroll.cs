/*
 * Keeps a content RectTransform and this object's Scrollbar in step. While the bar is dragged, the
 * bar sets the content's top offset; otherwise the offset is clamped to 0..maxx and the bar
 * follows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class manualscroll : MonoBehaviour
{
    public RectTransform myscroll;
    public Scrollbar maxvalue;
    public float maxx;
    bool isBeingDragged;

    void Start()
    {
        maxvalue = gameObject.GetComponent<Scrollbar>();
        maxx = Mathf.Abs(myscroll.offsetMin.y);
        maxvalue.value = 0;
    }

    public void isdraged()
    {
        isBeingDragged = true;
    }

    public void isrelease()
    {
        isBeingDragged = false;
    }

    void Update()
    {
        if (!isBeingDragged)
        {
            if (myscroll.offsetMax.y < 0)
            {
                myscroll.offsetMax = new Vector2(0, 0);
            }
            if (myscroll.offsetMax.y > maxx)
            {
                myscroll.offsetMax = new Vector2(0,maxx);
            }
            // The bar value is the offset divided by maxx; e.g. maxx 400 and offsetMax.y 100 give
            // 0.25, and a zero maxx gives 0 instead of dividing.
            maxvalue.value = maxx > 0 ? myscroll.offsetMax.y / maxx : 0;
            myscroll.offsetMin = new Vector2(0, -maxx);
        }
        else
        {
            myscroll.offsetMax = new Vector2(0, maxvalue.value * maxx);
        }

    }

}
