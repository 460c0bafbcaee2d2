/*
 * Shows the Overlay panel with a given title and message through setOverLay, and hides it again
 * through closeOverlay.
 */
using UnityEngine;
using UnityEngine.UI;


public class ManageOverlay : MonoBehaviour
{
    public Text Title, Conten;
    public GameObject Overlay;

    public void setOverLay(string tlt, string msg)
    {
        Overlay.SetActive(true);
        Title.text = tlt;
        Conten.text = msg;
    }
    public void closeOverlay()
    {
        Overlay.SetActive(false);
    }
}
