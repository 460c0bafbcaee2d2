/*
 * Handles one entry in the video list. TypeFile 1 is an online item that is streamed or downloaded
 * to an mp4 in a fixed external folder. Any other value is a local file whose thumbnail is
 * captured once and cached as a jpg. Update runs both cases as small state machines on checker,
 * geturl and getfile, working with YoutubeUrl, katagoriLink, ManageOverlay and multiLang on
 * "MainSrc" and with videotemp on "dont". When an entry is selected, getVideofile either opens the
 * existing file in scene 1 or starts link extraction, which Update then polls.
 * katagoriLink.donttouch acts as a busy flag shared by all entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
public class videoID : MonoBehaviour
{
    /// <summary>
    /// A value of 1 selects the online download or stream branch in Update; any other value selects
    /// the local thumbnail branch.
    /// </summary>
    public int TypeFile;
    public Texture2D tex;
    public RenderTexture rt;
    public string URLVID = string.Empty;
    public string nama = string.Empty;
    public GameObject textdownl;
    /// <summary>
    /// Set once the entry needs no more work each frame, either because the file exists or because
    /// the thumbnail has been written.
    /// </summary>
    bool checker = false;
    /// <summary>
    /// geturl keeps Update polling the extractor, and getfile lets Update act on the links it
    /// returns. getVideofile sets both, and they are cleared together.
    /// </summary>
    bool geturl = false, getfile = false;
    public string path;

    VideoPlayer videoPlayer;
    VideoSource videoSource;
    AudioSource audioSource;
    public GameObject Delete;
    public GameObject download;
    /// <summary>
    /// time holds the next timesecon value at which the extractor may be called again.
    /// </summary>
    float time, timesecon;

    void stopall()
    {
        StopAllCoroutines();
    }

    public static string GetAndroidExternalFilesDir2()
    {
        return Application.persistentDataPath;
    }
    /// <summary>
    /// Root folder for downloaded videos. Thumbnails are stored under persistentDataPath instead.
    /// </summary>
    public static string GetAndroidExternalFilesDir()
    {
        return "/mnt/sdcard/";
     }

    string getslash()
    {
           return "/";
    }

    /// <summary>
    /// Runs a muted preview: it prepares the player, points the tnbl RawImage at the player texture
    /// and keeps rt as the render texture that Update reads. It then waits while the video plays.
    /// </summary>
    IEnumerator playVideo()
    {
        videoPlayer.SetDirectAudioMute(0, true);
        videoPlayer.playOnAwake = false;
        audioSource.playOnAwake = false;
        videoPlayer.Prepare();
        while (!videoPlayer.isPrepared)
        {
            yield return null;
        }
        gameObject.transform.Find("tnbl").gameObject.GetComponent<RawImage>().texture = videoPlayer.texture;

        rt = videoPlayer.texture as RenderTexture;
        videoPlayer.Play();

        audioSource.Play();

        while (videoPlayer.isPlaying)
        {
            yield return null;
        }
   
    }

  /// <summary>
  /// Loads the image at url into the tnbl RawImage, or prints the error. It shows a thumbnail right
  /// after it is written.
  /// </summary>
  public  IEnumerator loadtextureinternal(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            transform.Find("tnbl").GetComponent<RawImage>().texture = www.texture;
        }
        else
        {
            print(www.error);
        }
        www.Dispose();
    }

    void Update()
    {
        timesecon += Time.deltaTime;

        if (TypeFile == 1)
        {
            if (!checker)
            {
                // The target file is the folder plus nama plus ".mp4", so two entries with the
                // same nama share one file.
                path = GetAndroidExternalFilesDir() + "/GardevoVideo/" + nama + ".mp4";
                if (!Directory.Exists(GetAndroidExternalFilesDir() + "/GardevoVideo/"))
                {
                    Directory.CreateDirectory(GetAndroidExternalFilesDir() + "/GardevoVideo/");
                }
                if (!File.Exists(path))
                {
                    if (!GameObject.Find("MainSrc").GetComponent<katagoriLink>().isparent)
                    {
                        textdownl.GetComponent<Text>().text = nama;
                    }



                    // Acts only after getVideofile has set getfile and the extractor has filled
                    // linkMp4. Only the first link is used.
                    if (GameObject.Find("MainSrc").GetComponent<YoutubeUrl>().linkMp4.Count > 0 && getfile)
                    {
                        // When isparent is off and streamMode is on, the first link becomes
                        // videotemp's current url, the playlist is rebuilt and scene 1 opens.
                        // Otherwise the link is downloaded to path and the button is hidden.
                        if (!GameObject.Find("MainSrc").GetComponent<katagoriLink>().isparent && GameObject.Find("MainSrc").GetComponent<katagoriLink>().streamMode)
                        {

                            GameObject.Find("MainSrc").GetComponent<katagoriLink>().donttouch = false;
                            GameObject.Find("dont").GetComponent<videotemp>().currenturl = GameObject.Find("MainSrc").GetComponent<YoutubeUrl>().linkMp4[0];

                            GameObject.Find("dont").GetComponent<videotemp>().getnextvideo();
                            SceneManager.LoadSceneAsync(1);
                        }
                        else
                        {
                            gameObject.GetComponent<videoID>().downloadvideo(GameObject.Find("MainSrc").GetComponent<YoutubeUrl>().linkMp4[0]);
                            download.gameObject.SetActive(false);
                        }
                        // Clearing the shared lists and both flags lets the next selected entry
                        // start a fresh extraction.
                        GameObject.Find("MainSrc").GetComponent<YoutubeUrl>().linkMp4.Clear();
                        GameObject.Find("MainSrc").GetComponent<YoutubeUrl>().linkMp4Title.Clear();
                        getfile = false;
                        geturl = false;
                        textdownl.GetComponent<Text>().text = nama;
                    }


                }
                else
                {
                    textdownl.GetComponent<Text>().text = nama;
                    download.gameObject.SetActive(false);
                    checker = true;
                }
            }

            if (geturl)
            {
                // Calls Extractor at most once every 0.5 s while connected, the link list is empty
                // and the extractor is ready. If any of these conditions fails, polling stops and
                // donttouch is released.
                if (time < timesecon)
                {
                    if (GameObject.Find("MainSrc").GetComponent<katagoriLink>().isconected && GameObject.Find("MainSrc").GetComponent<YoutubeUrl>().linkMp4.Count==0 && GameObject.Find("MainSrc").GetComponent<YoutubeUrl>().isready ) {
                        GameObject.Find("MainSrc").GetComponent<YoutubeUrl>().Extractor(URLVID);
                        time = timesecon + 0.5f;
                    }else
                    {
                        GameObject.Find("MainSrc").GetComponent<katagoriLink>().donttouch = false;
                        getfile = false;
                        geturl = false;
                    }
                }
            }
        }else
        {
            if (!checker)
            {
                // Takes the last '/'-separated part of URLVID and removes its extension, so
                // "/x/clip.mp4" gives "clip" for the title and for tnbl/clip.jpg. A name with no
                // dot throws, because LastIndexOf returns -1.
                var title = URLVID.Split(getslash()[0]);
                var paths = GetAndroidExternalFilesDir2() + "/tnbl/" + title[title.Length - 1].Remove(title[title.Length - 1].LastIndexOf(".")) + ".jpg";
                textdownl.GetComponent<Text>().text = title[title.Length - 1].Remove(title[title.Length - 1].LastIndexOf("."));
                download.gameObject.SetActive(false);
                if (!File.Exists(paths))
                {
                    if (TypeFile != 1)
                    {
                        if (!videoPlayer)
                        {
                            // First pass: uses the VideoPlayer already on this object, adds a
                            // muted AudioSource and starts the preview. katagoriLink.ready stays
                            // true while the capture runs.
                            videoPlayer = gameObject.GetComponent<VideoPlayer>();
                            audioSource = gameObject.AddComponent<AudioSource>();
                            videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
                            videoPlayer.SetTargetAudioSource(0, audioSource);
                            audioSource.mute = true;
                            StartCoroutine(playVideo());
                            GameObject.Find("MainSrc").GetComponent<katagoriLink>().ready = true;
                        }else if (videoPlayer.frame > 1 && videoPlayer.isPlaying)
                        {
                            // On later frames, once the player is past frame 1 and still playing,
                            // the frame is captured. Capture reads rt into an RGB24 texture,
                            // pauses, stops the preview, writes the jpg and loads it back into
                            // tnbl.
                            tex = new Texture2D(videoPlayer.texture.width, videoPlayer.texture.height, TextureFormat.RGB24, false);
                            // ReadPixels copies from RenderTexture.active, so rt must be made
                            // active first.
                            RenderTexture.active = rt;
                            tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
                            videoPlayer.Pause();
                            StopAllCoroutines();


                            if (tex != null)
                            {
                                byte[] bytes = tex.EncodeToJPG();
                                Destroy(tex);
                                File.WriteAllBytes(GetAndroidExternalFilesDir2() + "/tnbl/" + title[title.Length - 1].Remove(title[title.Length - 1].LastIndexOf(".")) + ".jpg", bytes);
                                checker = true;
                            }
                            GameObject.Find("MainSrc").GetComponent<katagoriLink>().ready = false;

                            StartCoroutine(loadtextureinternal(GetAndroidExternalFilesDir2() + "/tnbl/" + title[title.Length - 1].Remove(title[title.Length - 1].LastIndexOf(".")) + ".jpg"));
                        }

                    }
                }else
                {
                    checker = true;
                }
            }
            
        }
       
    }

    public void downloadvideo(string url)
    {
        // Downloads into the path field that Update or getVideofile set beforehand.
        StartCoroutine(
        downloadLists(url,path));
    }

    public void getVideofile()
    {
        // While another entry holds donttouch, only a wait message is shown. If the file exists,
        // it opens in scene 1 after the playlist is rebuilt. Otherwise, when connected and either
        // isparent or streamMode is on, the entry takes donttouch, clears the extractor lists,
        // sets geturl and getfile, and shows the streaming or download icon.
        if (!GameObject.Find("MainSrc").GetComponent<katagoriLink>().donttouch)
        {
         path = GetAndroidExternalFilesDir() + "/GardevoVideo/" + nama + ".mp4";
        if (!Directory.Exists(GetAndroidExternalFilesDir() + "/GardevoVideo/"))
        {
            Directory.CreateDirectory(GetAndroidExternalFilesDir() + "/GardevoVideo/");
        }
        if (!File.Exists(path))
        {

                if (GameObject.Find("MainSrc").GetComponent<katagoriLink>().isconected)
                {
                    if (GameObject.Find("MainSrc").GetComponent<katagoriLink>().isparent||GameObject.Find("MainSrc").GetComponent<katagoriLink>().streamMode)
                    {
                    GameObject.Find("MainSrc").GetComponent<katagoriLink>().donttouch = true;

                    GameObject.Find("MainSrc").GetComponent<YoutubeUrl>().linkMp4.Clear();
                    GameObject.Find("MainSrc").GetComponent<YoutubeUrl>().linkMp4Title.Clear();
                    geturl = true;
                    getfile = true;
                    GameObject.Find("MainSrc").GetComponent<YoutubeUrl>().isready = true;
                        download.gameObject.SetActive(true);
                        if (!GameObject.Find("MainSrc").GetComponent<katagoriLink>().isparent)
                        {
                            download.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("image/streaming");
                        }
                        else
                        {
                            download.gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("image/download");
                        }
                    download.gameObject.GetComponent<random>().mulai();

                    }
                }

        }
        else
        {

                GameObject.Find("dont").GetComponent<videotemp>().currenturl = "file://" + path;

                GameObject.Find("dont").GetComponent<videotemp>().getnextvideo();
                SceneManager.LoadSceneAsync(1);
        }
        }else
        {
            GameObject.Find("MainSrc").GetComponent<ManageOverlay>().setOverLay(GameObject.Find("MainSrc").GetComponent<multiLang>().getinfo(), GameObject.Find("MainSrc").GetComponent<multiLang>().tunggu());
        }
    }
    /// <summary>
    /// Shows the rounded percentage in the entry text each frame until the download finishes. On
    /// success it writes the bytes to path. On error it shows the localized error overlay.
    /// donttouch is released in both cases.
    /// </summary>
    public IEnumerator downloadLists(string URLmyADS, string path)
    {

        WWW www = new WWW(URLmyADS);

        while (!www.isDone)
        {
            textdownl.GetComponent<Text>().text = Mathf.Round(www.progress * 100).ToString() + " %";
            yield return null;
        }
          yield return www;

        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            File.WriteAllBytes(path, www.bytes);
            GameObject.Find("MainSrc").GetComponent<katagoriLink>().donttouch = false;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            GameObject.Find("MainSrc").GetComponent<katagoriLink>().donttouch = false;
            GameObject.Find("MainSrc").GetComponent<ManageOverlay>().setOverLay(GameObject.Find("MainSrc").GetComponent<multiLang>().getinfo(), GameObject.Find("MainSrc").GetComponent<multiLang>().errorku());
            StopCoroutine(downloadLists(URLmyADS, path));
        }
        www.Dispose();

    }
}
