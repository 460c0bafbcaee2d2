/*
 * Drifts an Image's color toward a random RGB target, moving each channel one step per frame. A
 * coroutine picks a new target every 0.8 seconds, or every 0.3 seconds after mulai.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class random : MonoBehaviour
{
    int targetx, targety, targetz;
    Image myimage;
    int currentx = 255, currenty = 255, currentz = 255;
    void Start()
    {
        myimage = gameObject.GetComponent<Image>();
        StartCoroutine(MyCoroutine(0.8f));
        // Integer Random.Range excludes its maximum, so targets run from 0 to 254.
        targetx = Random.Range(0, 255);
        targety = Random.Range(0, 255);
        targetz = Random.Range(0, 255);
    }

	public void mulai() {
		// Stops the earlier target picker so that only the faster one keeps running.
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
        if (currentx > targetx)
        {
            currentx--;
        }
        else if (currentx < targetx)
        {
            currentx++;
        }
        if (currenty > targety)
        {
            currenty--;
        }
        else if (currenty < targety)
        {
            currenty++;
        }
        if (currentz > targetz)
        {
            currentz--;
        }
        else if (currentz < targetz)
        {
            currentz++;
        }
        // Example: starting at 255 with target 100, a channel needs 155 frames, which at 60 frames
        // per second exceeds 0.8 seconds, so it chases a newer target before arriving.
        myimage.color = new Color32((byte)currentx, (byte)currenty, (byte)currentz, 255);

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
