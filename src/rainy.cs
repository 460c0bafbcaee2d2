using UnityEngine;

public class rainy : MonoBehaviour
{
    RectTransform myrect;
    float endtime;
    // Use this for initialization
    void Start()
    {
        myrect = gameObject.GetComponent<RectTransform>();
        endtime = Time.time + 2;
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
            gameObject.transform.Translate(new Vector3(0, -6, 0));
        }
    }
}
