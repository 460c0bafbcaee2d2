/*
 * Counts from 0 to 100 each time its object becomes active, one step per frame, and shows the
 * count on a slider and as a percent label. At 100 it deactivates itself and may start background
 * music.
 */
using UnityEngine;
using UnityEngine.UI;


public class loading : MonoBehaviour
{
    public Slider myslider;
    bool isactive;
    float counterlogo;
    public Text loadingku;

    void Update()
    {
        if (!isactive && gameObject.activeSelf)
        {
            isactive = true;
            counterlogo = 0;
            myslider.value = counterlogo;
        }
        if (isactive)
        {
			
            if (counterlogo < 100)
            {
                counterlogo++;
                loadingku.text = counterlogo.ToString () + "%";
                myslider.value = counterlogo;
            }
            else
            {
                gameObject.SetActive(false);
				// Music plays only when the katagoriLink on MainSrc has remote set to false.
				if(!GameObject.Find("MainSrc").GetComponent<katagoriLink>().remote) {
					GameObject.Find("MainSrc").GetComponent<soundManager>().playbgm();
				}
                isactive = false;
            }
        }
    }
}
