/*
 * Plays one video at a time from a URL or a local file and drives the player screen around it.
 * Start replaces any existing player with a new VideoPlayer whose sound goes through an
 * AudioSource on the "music" mixer group. It then takes the starting url and the playlist from the
 * videotemp component on the persistent "dont" object. getnextvideo and getbackvideo walk that
 * playlist with an index that wraps around, and playnext skips entries whose files are missing.
 * Each frame, Update handles the exit keys, shows or hides the hover from touch timing, and syncs
 * the slider. Near the end of a clip it restarts the clip, moves to the next one, or returns to
 * scene 0.
 */
using UnityEngine;
using System;
using UnityEngine.Video;
using System.IO;
using UnityEngine.Audio;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Events;

public class Youtube_Extraktor : MonoBehaviour
{
    /// <summary>
    /// Returns the info label for the language code stored in videotemp.bahasa. The loop keeps the
    /// last matching index and stays at 0 when no code matches, so info and kodebahasa must keep
    /// the same length and order.
    /// </summary>
    public string getinfo()
    {
        int nowlang = 0;
        for (int i = 0; i < kodebahasa.Length; i++)
        {
            if (kodebahasa[i] == GameObject.Find("dont").GetComponent<videotemp>().bahasa)
            {
                nowlang = i;
            }
        }
        return info[nowlang];
    }
    /// <summary>
    /// Uses the same lookup as getinfo but reads from nomic. The result is the overlay text shown
    /// when no headset is found.
    /// </summary>
    public string getmic()
    {
        int nowlang = 0;
        for (int i = 0; i < kodebahasa.Length; i++)
        {
            if (kodebahasa[i] == GameObject.Find("dont").GetComponent<videotemp>().bahasa)
            {
                nowlang = i;
            }
        }
        return nomic[nowlang];
    }

    public RawImage image;
    public VideoPlayer videoPlayer;
    public VideoSource videoSource;
    /// <summary>
    /// Toggle states for the mic and subtitle buttons. Both start false, so the first press turns
    /// the feature on.
    /// </summary>
    bool miconoff, subtitle;
    public AudioSource audioSource;
    public GameObject videoplayergui, myplay, hover;
    public bool isplaying, showhover;
    /// <summary>
    /// Seconds summed from Time.deltaTime. The touch timing in Update compares snapshots of this
    /// value.
    /// </summary>
    public float timesecon;
    bool swipe;
    Vector2 startPos, direction;
    /// <summary>
    /// firsttime is taken when a touch begins and HoldTime is set when it ends. Update resets
    /// HoldTime to 0 after using it.
    /// </summary>
    float firsttime, HoldTime;
    bool repeat;
    public Slider myslider;

    private AudioSource audioSourcemic;
    private AudioMixer mixer;

    /// <summary>
    /// Index in linkNext of the entry getnextvideo returns next. It wraps in both directions.
    /// </summary>
    int linkcount;
    public bool closevideo;

    public List<string> linkNext = new List<string>();
    /// <summary>
    /// Language codes compared with videotemp.bahasa. Each position lines up with the same position
    /// in info and nomic.
    /// </summary>
    static string[] kodebahasa = new string[]{"en", "id", "fr", "de", "it", "sp", "pt"};
    private static string[] info = new string[]{"info",
        "info",
        "info",
        "info",
        "informazioni",
        "info",
        "info"};

    private static string[] nomic = new string[]{"No external earphones or mics connected",
        "Tidak Ada Earphone atau mic external Terhubung",
    "Pas d'écouteurs externes ni de micros connectés",
    "Es sind keine externen Kopfhörer oder Mikrofone angeschlossen",
    "Nessun microfono o auricolare esterno collegato",
    "No hay auriculares externos o micrófonos conectados.",
    "Sem fones de ouvido externos ou microfones conectados"};
    void Start()
    {
        // Destroy takes effect at the end of the frame. The null check below therefore still sees
        // an inspector-assigned player as present.
        Destroy(gameObject.GetComponent<VideoPlayer>());
        Destroy(gameObject.GetComponent<AudioSource>());
        if (!videoPlayer)
        {
            videoPlayer = gameObject.AddComponent<VideoPlayer>();
            audioSource = gameObject.AddComponent<AudioSource>();
            // audioMixer of this sound
            mixer = Resources.Load("sound/music") as AudioMixer;
            // look for the proper group of the mixer
            audioSource.outputAudioMixerGroup = mixer.FindMatchingGroups("music")[0];
            // Video sound is routed to track 0 of the AudioSource, so the "music" mixer group
            // controls its volume.
            videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
            videoPlayer.SetTargetAudioSource(0, audioSource);
        }
        // This assigns the same List object that videotemp holds, so changes made on either side
        // are seen by both.
        linkNext = GameObject.Find("dont").GetComponent<videotemp>().linkNext;
        // isplaying is false at start, so this toggle call starts playback of currenturl.
        PlayVideoButton(GameObject.Find("dont").GetComponent<videotemp>().currenturl);
        GameObject.Find("dont").GetComponent<videotemp>().disablewelcome = true;

    }
    /// <summary>
    /// The button state flips and is recolored first, even when no headset is detected. In that
    /// case only the overlay message appears and no capture starts.
    /// </summary>
    public void onoffmic(GameObject mic)
    {


        miconoff = !miconoff;

        if (miconoff)
        {
            mic.gameObject.GetComponent<Image>().color = new Color32(255, 0, 0, 255);


        }
        else
        {
            mic.gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }

        if (DetectHeadset.Detect())
        {
            if (miconoff)
            {
                if (!audioSourcemic)
                {
                    audioSourcemic = gameObject.AddComponent<AudioSource>();
                    int minFreq;
                    int maxFreq;
                    // Capture uses the first listed device at its reported maximum frequency, into
                    // a looping one-second clip. Microphone.devices must not be empty here.
                    Microphone.GetDeviceCaps(Microphone.devices[0], out minFreq, out maxFreq);
                    audioSourcemic.clip = Microphone.Start(Microphone.devices[0], true, 1, maxFreq);
                    while (!(Microphone.GetPosition(Microphone.devices[0]) > 0))
                    {
                    } // Wait until the recording has started.

                    // audioMixer of this sound
                    mixer = Resources.Load("sound/music") as AudioMixer;
                    // look for the proper group of the mixer
                    audioSourcemic.outputAudioMixerGroup = mixer.FindMatchingGroups("mic")[0];
                    // A looping source over the looping capture clip keeps the mic audio playing
                    // through the "mic" mixer group.
                    audioSourcemic.loop = true;
                }
                audioSourcemic.Play();

            }
            else
            {
                // Turning off stops playback, ends capture on the same first device and removes
                // the source. The next turn-on then builds a fresh source.
                if (audioSourcemic)
                {
                    audioSourcemic.Stop();
                    Microphone.End(Microphone.devices[0]);
                    Destroy(audioSourcemic);
                }
            }
        }
        else
        {

            // With no headset, the localized info title and the no-mic message are shown through
            // ManageOverlay.
            gameObject.GetComponent<ManageOverlay>().setOverLay(getinfo(), getmic());
        }



    }

    string getslash()
    {
        return "/";
    }

    public void enablesub(GameObject sub)
    {


        subtitle = !subtitle;

        if (subtitle)
        {
            string myvid = videoPlayer.url;
            if (!myvid.Contains("http"))
            {
                int extensionIndex = myvid.LastIndexOf(".");
                if (extensionIndex >= 0)
                {
                    myvid = myvid.Substring(0, extensionIndex) + ".srt";
                }

                StartCoroutine(
                    gameObject.GetComponent<SubtitleDisplayer>().Begin(myvid));
            }
            sub.gameObject.GetComponent<Image>().color = new Color32(255, 0, 0, 255);


        }
        else
        {
            sub.gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            // This stops every coroutine on SubtitleDisplayer, not only the one started above.
            gameObject.GetComponent<SubtitleDisplayer>().StopAllCoroutines();
        }
    }

    /// <summary>
    /// Returns the entry at linkcount and then advances, wrapping to 0 after the last entry; with 3
    /// links, successive calls return indexes 0, 1, 2, 0. An empty list throws, which is why
    /// callers check Count first.
    /// </summary>
    public string getnextvideo()
    {
        string urllink = linkNext[linkcount];
        if (linkcount < linkNext.Count - 1)
        {
            linkcount += 1;
        }
        else
        {
            linkcount = 0;
        }

        return urllink;

    }
    /// <summary>
    /// Steps linkcount back, wrapping from 0 to the last index, then returns the entry just before
    /// the new index. With 3 links, linkcount 2 becomes 1 and linkNext[0] is returned. Starting
    /// from linkcount 0, it becomes 2 and linkNext[1] is returned.
    /// </summary>
    public string getbackvideo()
    {
        if (linkcount > 0)
        {
            linkcount -= 1;
        }
        else
        {
            linkcount = linkNext.Count - 1;
        }
        return linkNext[linkcount > 0 ? linkcount - 1 : linkNext.Count - 1];
    }

    /// <summary>
    /// Receives the "stopall" message that PlayVideoButton broadcasts, and stops this component's
    /// coroutines.
    /// </summary>
    void stopall()
    {
        StopAllCoroutines();
    }
    bool isBeingDragged;
    /// <summary>
    /// While this is set, Update stops writing the playback position into the slider, so the handle
    /// stays where the user drags it.
    /// </summary>
    public void isdraged()
    {
        isBeingDragged = true;
    }
    public void isrelease()
    {
        isBeingDragged = false;
        // Turns the 0..1 slider value into seconds using clip length = frameCount / frameRate. For
        // example, 0.5 on a 3000-frame, 30 fps clip seeks to 50 s.
        videoPlayer.time = myslider.value * (videoPlayer.frameCount / videoPlayer.frameRate);

    }

    bool islock;
    /// <summary>
    /// While locked, the exit keys and the touch toggle of the hover are ignored. Every press also
    /// hides the hover.
    /// </summary>
    public void islocked(GameObject ini)
    {
        islock = !islock;
        if (islock)
        {
            ini.GetComponent<Image>().color = new Color32(255, 0, 0, 152);
        }
        else
        {
            ini.GetComponent<Image>().color = new Color32(255, 255, 255, 152);
        }
        showhover = false;
    }
    public void PlayVideoButton(string path)
    {
        // Sends "stopall" to every GameObject first, so coroutines stop on any component that
        // handles it. Then it either starts the url or, if something is already playing, clears
        // and stops it. In that case closevideo is set so the end-of-clip check in Update stays
        // idle.
        UnityEngine.Object[] objects = FindObjectsOfType(typeof(GameObject));
        foreach (GameObject go in objects)
            go.SendMessage("stopall", SendMessageOptions.DontRequireReceiver);
        if (!isplaying)
        {
            closevideo = false;
            showhover = false;
            videoPlayer.source = VideoSource.Url;
            videoPlayer.url = path;
            Application.runInBackground = true;
            playVideo();
            isplaying = true;
        }
        else
        {
            isplaying = false;
            videoPlayer.url = string.Empty;
            videoPlayer.Stop();
            audioSource.Stop();
            closevideo = true;
        }

    }

    public void playnext(string path)
    {

        if (!File.Exists(path))
        {
            if (linkNext.Exists(File.Exists))
                playnext(getnextvideo());
            else
                stopvideo();
        }
        else
        {
            videoPlayer.source = VideoSource.Url;
            videoPlayer.url = "file://" + path;
            Application.runInBackground = true;
            playVideo();
            isplaying = true;
        }

    }

    public void pauseVideo(GameObject button)
    {
        // Only a playing or paused player reacts. The sprite is set to the action the next press
        // will perform.
        if (videoPlayer.isPlaying)
        {
            videoPlayer.Pause();
            button.GetComponent<Image>().sprite = Resources.Load<Sprite>("image/play");

        }
        else if (videoPlayer.isPaused)
        {
            videoPlayer.Play();
            button.GetComponent<Image>().sprite = Resources.Load<Sprite>("image/pause");
        }
    }

    public void playonce(GameObject button)
    {
        repeat = !repeat;
        if (repeat)
        {
            button.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
        }
        else
        {
            button.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }

    }

    /// <summary>
    /// With a playlist it advances. Without one it stops video and audio and loads scene 0.
    /// </summary>
    public void playnextvideo()
    {
        if (linkNext.Count > 0)
        {
            playnext(getnextvideo());


        }
        else
        {
            isplaying = false;
            closevideo = true;

            videoPlayer.Stop();
            audioSource.Stop();
            SceneManager.LoadSceneAsync(0);

        }

    }

    public void playbackvideo()
    {
        if (linkNext.Count > 0)
        {
            playnext(getbackvideo());
        }
        else
        {
            isplaying = false;
            closevideo = true;
            videoPlayer.Stop();
            audioSource.Stop();
            SceneManager.LoadSceneAsync(0);

        }

    }
    /// <summary>
    /// The same exit steps are repeated inline in Update for the exit keys and for the end of a
    /// clip.
    /// </summary>
    public void stopvideo()
    {
        isplaying = false;
        closevideo = true;
        videoPlayer.Stop();
        audioSource.Stop();
        SceneManager.LoadSceneAsync(0);


    }
    bool showpengaturan;
    public void showpengaturanvoid()
    {
        showpengaturan = !showpengaturan;
    }

    void Update()
    {

        // Escape, Home or Menu returns to scene 0 unless islock is set.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)|| Input.GetKeyDown(KeyCode.Menu))
        {if (!islock)
            {
                isplaying = false;
                closevideo = true;
                videoPlayer.Stop();
                audioSource.Stop();
                SceneManager.LoadSceneAsync(0);
            }
        }
        timesecon += Time.deltaTime;
        if (Input.touchCount > 0)
        {
            //detect the touch phase of first touch

            Touch touch = Input.GetTouch(0);

            // Only the first touch counts. Began stores position and time, Moved marks a swipe,
            // and Ended stores how long the touch lasted.
            switch (touch.phase)

            {
                case TouchPhase.Began:
                    //store the posiion where you first touch the screen
                    startPos = touch.position;
                    firsttime = timesecon;
                    swipe = false;
                    break;
                case TouchPhase.Moved:
                    //calculate the direction of translation between where you lift 
                    //and where you initially touch
                    direction = touch.position - startPos;
                    swipe = true;
                    break;
                case TouchPhase.Ended:

                    HoldTime = timesecon - firsttime;
                    break;
            }
        }

        if (!islock)
        {
            // A hold of at least 1 s, or a swipe lasting over 0.5 s, toggles the hover. For
            // example, a 0.7 s drag toggles it but a 0.7 s tap does not. Resetting HoldTime means
            // one gesture toggles only once.
            if (HoldTime >= 1 || (swipe && HoldTime >0.5f))
            {
                showhover = !showhover;
                swipe = false;
                HoldTime = 0;
            }

        }


        if (showhover)
        {
            hover.SetActive(true);

        }
        else
        {
            // Hiding the hover also closes the settings panel. The activeSelf check keeps this
            // from running every frame.
            if (hover.activeSelf)
            {
                showpengaturan = false;
                hover.SetActive(false);
            }

        }
        if (isplaying)
        {
            if (videoPlayer.isPlaying)
            {
                // The texture is copied only while the video is actually playing.
                image.texture = videoPlayer.texture;
            }



            videoplayergui.SetActive(true);
            if (!isBeingDragged)
            {
                // Shows position as a fraction of clip length, the inverse of the calculation in
                // isrelease.
                myslider.value = (float)(videoPlayer.time / (videoPlayer.frameCount / videoPlayer.frameRate));
            }


        }
        else
        {
            if (videoplayergui.activeSelf)
            {
                videoplayergui.SetActive(false);
            }

        }

        #region
        // Past 98.9% of the clip (about 98.9 s of a 100 s clip), and unless closevideo is set, the
        // clip restarts when repeat is on. Otherwise the next link plays, or the scene is left
        // when the playlist is empty.
        if (videoPlayer.time / (videoPlayer.frameCount / videoPlayer.frameRate) > 0.989f && closevideo != true)
        {
            if (repeat)
            {
                videoPlayer.time = 0;
                videoPlayer.Play();
            }
            else
            {
                if (linkNext.Count > 0)
                {
                    playnext(getnextvideo());


                }
                else
                {

                    isplaying = false;
                    closevideo = true;

                    videoPlayer.Stop();
                    audioSource.Stop();
                    SceneManager.LoadSceneAsync(0);
                }

            }




        }


        #endregion
    }
    public void playVideo()
    {

        // Prepare is started and Play is called right after it in the same call. The pause sprite
        // then marks the player as playing.
        videoPlayer.playOnAwake = false;
        audioSource.playOnAwake = false;
        videoPlayer.Prepare();
        videoPlayer.Play();

        audioSource.Play();

        myplay.GetComponent<Image>().sprite = Resources.Load<Sprite>("image/pause");

    }
}
