/*
 * Gives a UI decoration a random size, then each frame spins it about its Y axis and moves it down
 * until fifteen seconds after Start, when it destroys itself.
 */
using UnityEngine;
using System;

public class autodestroy : MonoBehaviour
{
    RectTransform myrect;
    float endtime;

    // Use this for initialization
    void Start()
    {
        myrect = gameObject.GetComponent<RectTransform>();
        float randval = UnityEngine.Random.Range(0.1f, 0.7f);
        myrect.localScale = new Vector3(randval, randval, 1);
        endtime = Time.time + 15;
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
            // The steps are per frame rather than per second, so the speed follows the frame rate.
            gameObject.transform.Rotate(0, 1, 0);
            gameObject.transform.Translate(0, -2, 0);
        }
    }
}
