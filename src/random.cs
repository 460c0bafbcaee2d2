using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class random : MonoBehaviour
{
    int targetx, targety, targetz;
    Image myimage;
    int tmp1 = 255, tmp2 = 255, tmp3 = 255;
    void Start()
    {
        myimage = gameObject.GetComponent<Image>();
        StartCoroutine(MyCoroutine(0.8f));
        targetx = Random.Range(0, 255);
        targety = Random.Range(0, 255);
        targetz = Random.Range(0, 255);
    }

	public void mulai() {
		StopAllCoroutines();
		myimage = gameObject.GetComponent<Image>();
		StartCoroutine(MyCoroutine(0.3f));
		targetx = Random.Range(0, 255);
		targety = Random.Range(0, 255);
		targetz = Random.Range(0, 255);
	}
    // Update is called once per frame
    void Update()
    {
        if (tmp1 > targetx)
        {
            tmp1--;
        }
        else if (tmp1 < targetx)
        {
            tmp1++;
        }
        if (tmp2 > targety)
        {
            tmp2--;
        }
        else if (tmp2 < targety)
        {
            tmp2++;
        }
        if (tmp3 > targetz)
        {
            tmp3--;
        }
        else if (tmp3 < targetz)
        {
            tmp3++;
        }
        myimage.color = new Color32((byte)tmp1, (byte)tmp2, (byte)tmp3, 255);

    }
    IEnumerator MyCoroutine(float secon)
    {
        while (true)
        {
            yield return new WaitForSeconds(secon);
            targetx = Random.Range(0, 255);
            targety = Random.Range(0, 255);
            targetz = Random.Range(0, 255);
        }
    }
}
