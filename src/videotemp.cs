/*
 * Persistent object that carries playback state across scenes: the current url, the playlist, the
 * language code and a viewing time limit. Start keeps a single instance. While MainScene is
 * active, Update copies the limit settings from katagoriLink every frame. When isparent is off and
 * istime is on, seconds add up in cildtime, and going past maxcounter minutes either blocks
 * MainScene or sends other scenes back to scene 0. getnextvideo rebuilds linkNext from the entries
 * under PanelVideo and moves cildtime into katagoriLink before saving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.Networking;
using UnityEngine.UI;

public class videotemp : MonoBehaviour
{

    public string currenturl;
    GameObject panelVideo;

    public List<string> linkNext = new List<string>();
    public bool disablewelcome;
    public string bahasa;
    public float cildtime;
    bool isparent, istime;
    float timecounter, maxcounter;
    public int page;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);


        // A second instance that arrives with a reloaded scene destroys itself, so the first
        // instance keeps its state.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        isparent = GameObject.Find("MainSrc").GetComponent<katagoriLink>().isparent;
        istime = GameObject.Find("MainSrc").GetComponent<katagoriLink>().istime;
        timecounter = GameObject.Find("MainSrc").GetComponent<katagoriLink>().timecounter;
        maxcounter = GameObject.Find("MainSrc").GetComponent<katagoriLink>().maxcounter;
    }

    void Update()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        if (currentScene.name == "MainScene")
        {
            isparent = GameObject.Find("MainSrc").GetComponent<katagoriLink>().isparent;
            istime = GameObject.Find("MainSrc").GetComponent<katagoriLink>().istime;
            timecounter = GameObject.Find("MainSrc").GetComponent<katagoriLink>().timecounter;
            maxcounter = GameObject.Find("MainSrc").GetComponent<katagoriLink>().maxcounter;
        }
        if (!isparent && istime)
        {
            // maxcounter is in minutes and the counters are in seconds. For example, a maxcounter
            // of 30 blocks once timecounter + cildtime passes 1800.
            if (timecounter + cildtime > maxcounter * 60)
            {
                if (currentScene.name == "MainScene")
                {
                    GameObject.Find("MainSrc").GetComponent<katagoriLink>().panelblock.SetActive(true);
                }else
                {
                    SceneManager.LoadSceneAsync(0);
                }
            }
            else
            {
                if (currentScene.name == "MainScene")
                {
                    // Shows the remaining time in whole minutes; for example, 1800 − 1500 s shows
                    // 5.
                    GameObject.Find("timeme").GetComponent<Text>().text = "Limit Day : " + Mathf.Round(Mathf.Abs((maxcounter * 60 - (timecounter + cildtime)) / 60)) + " Menit";
                    GameObject.Find("MainSrc").GetComponent<katagoriLink>().panelblock.SetActive(false);
                }
            }
        }
        if (!isparent && istime)
        {
            cildtime += Time.deltaTime;

        }
        else
        {
            if (currentScene.name == "MainScene")
            {
                GameObject.Find("timeme").GetComponent<Text>().text = string.Empty;
                GameObject.Find("MainSrc").GetComponent<katagoriLink>().panelblock.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Goes through PanelVideo's children in order. It adds each videoID path whose file exists,
    /// or, for an entry with no path, a URLVID that contains no "htt" and exists on disk.
    /// </summary>
    public void getnextvideo()
    {
        linkNext.Clear();
        panelVideo = GameObject.Find("PanelVideo");
        page = GameObject.Find("MainSrc").GetComponent<katagoriLink>().Page;

        if (panelVideo != null)
        {
      
            

            foreach (Transform tr in panelVideo.transform)
            {
                if (tr.gameObject.GetComponent<videoID>() != null)
                {
                    if (tr.gameObject.GetComponent<videoID>().path != string.Empty)
                    {
                        if (File.Exists(tr.gameObject.GetComponent<videoID>().path))
                        {
                            linkNext.Add(tr.gameObject.GetComponent<videoID>().path);
                        }
                    }
                    else
                    {
                        if (!tr.gameObject.GetComponent<videoID>().URLVID.Contains("htt"))
                        {
                            if (File.Exists(tr.gameObject.GetComponent<videoID>().URLVID))
                            {
                                linkNext.Add(tr.gameObject.GetComponent<videoID>().URLVID);
                            }
                        }
                    }

                }
            }
        }
        // Adds the seconds not yet counted to katagoriLink's counter and resets cildtime so they
        // are not counted twice, then saves.
        GameObject.Find("MainSrc").GetComponent<katagoriLink>().timecounter += cildtime;
        cildtime = 0;
        GameObject.Find("MainSrc").GetComponent<katagoriLink>().save();
    }

}
