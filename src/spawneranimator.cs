/*
 * Picks one of four weather effects at start and keeps spawning its prefabs from Resources under
 * this object. Range(0, 4) gives 0 to 3 with equal odds. Case 0 spawns salju and salju2, case 1
 * spawns leaf and case 3 spawns rainy, each every 0.3 seconds. Case 2 shows matahari and
 * bgmatahari and sends an awan cloud every 2 seconds. Each coroutine loops until this object is
 * disabled or destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class spawneranimator : MonoBehaviour
{
	public 	GameObject matahari;
	public GameObject bgmatahari;
	// Use this for initialization
	void Start ()
	{
		int ran = UnityEngine.Random.Range (0, 4);

		if (ran == 0) {
			StartCoroutine(MyCoroutinesalju(0.3f));
		} else if(ran == 1) {
			StartCoroutine (MyCoroutineleaf (0.3f));
		}
		else if(ran == 3)
		{
			StartCoroutine (MyCoroutinerainy (0.3f));
		}
		else{

			matahari.SetActive (true);
			bgmatahari.SetActive (true);

			StartCoroutine (MyCoroutineawan (2f));
		}
	}

	IEnumerator MyCoroutinesalju(float secon){

		while(true){
			yield return new WaitForSeconds(secon);

			// With worldPositionStays false, the spawn position becomes a local position under
			// this object: a random x from 0 to Screen.width, 10 units up.
			GameObject panel = Instantiate (Resources.Load ("animator/salju"), new Vector3 (UnityEngine.Random.Range (0, Screen.width), 10, 0), transform.rotation)as GameObject;
			panel.transform.SetParent (gameObject.transform, false);

			// The second flake may start up to 50 units further left.
			GameObject panel2 = Instantiate (Resources.Load ("animator/salju2"), new Vector3 (UnityEngine.Random.Range (-50, Screen.width), 10, 0), transform.rotation)as GameObject;
			panel2.transform.SetParent (gameObject.transform, false);
		}

	}

	IEnumerator MyCoroutineleaf(float secon){

		while(true){
			yield return new WaitForSeconds(secon);

			GameObject panel = Instantiate (Resources.Load ("animator/leaf"), new Vector3 (UnityEngine.Random.Range (0, Screen.width), 10, 0), transform.rotation)as GameObject;
			panel.transform.SetParent (gameObject.transform, false);
		}

	}

	IEnumerator MyCoroutinerainy(float secon){

		while(true){
			yield return new WaitForSeconds(secon);

			// Rain starts higher, at 150, and as far as 500 units to the left.
			GameObject panel = Instantiate (Resources.Load ("animator/rainy"), new Vector3 (UnityEngine.Random.Range (-500, Screen.width), 150, 0), transform.rotation)as GameObject;
			panel.transform.SetParent (gameObject.transform, false);

		}

	}

	IEnumerator MyCoroutineawan(float secon){

		while(true){
			yield return new WaitForSeconds(secon);

			// Range(1, 4) picks 1, 2 or 3, which chooses among awan1 to awan3.
			int ran = UnityEngine.Random.Range (1, 4);
			// Clouds enter from x = -500 at a random height taken between Screen.height and
			// -Screen.height.
			GameObject panel = Instantiate (Resources.Load ("animator/awan"+ran), new Vector3 (-500, UnityEngine.Random.Range (Screen.height, -Screen.height), 0), transform.rotation)as GameObject;
			panel.transform.SetParent (gameObject.transform, false);

		}

	}
}
