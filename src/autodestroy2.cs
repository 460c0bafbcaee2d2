/*
 * Gives a UI decoration a random size from half to full scale, moves it two local units right each
 * frame, and destroys it twenty seconds after Start.
 */
using UnityEngine;
using System;

public class autodestroy2 : MonoBehaviour
{
    RectTransform myrect;
    float endtime;

    // Use this for initialization
    void Start()
    {
        myrect = gameObject.GetComponent<RectTransform>();
        float randval = UnityEngine.Random.Range(0.5f, 1f);
        myrect.localScale = new Vector3(randval, randval, 1);
        endtime = Time.time + 20;
    }

    // Update is called once per frame
    void Update()
    {
        if (endtime < Time.time)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.transform.Translate(2, 0, 0);
        }
    }
}
