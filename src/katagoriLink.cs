/*
 * Keeps the saved list of categories and of videos and builds the menu from them. Entry i of link,
 * judul, TypeSave and Kategorylink describes one video, and Kategorylink[i] holds the Kategori
 * name it is filed under. Start restores the lists, flags, counters and language from PlayerPrefs,
 * then builds one button per category and the video buttons of the saved Page; save writes it all
 * back. Update rebuilds the category buttons whenever the count of Kategori changes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class katagoriLink : MonoBehaviour
{
    public List<string> Kategori = new List<string>();
    public List<string> link = new List<string>();
    public List<string> judul = new List<string>();
    public List<string> TypeSave = new List<string>();
    public List<string> Kategorylink = new List<string>();
    public int fileku;
    public int Page;
    public bool isparent, istime, enablemusic, remote, streamMode;
    public float timecounter, maxcounter;
    public string bahasa = string.Empty;
    public bool donttouch, isconected, ready;
    public float firsttime, timesecon;
    public GameObject panelblock;
    public GameObject PanelMenu, PanelVideo, filemanager;
    /// <summary>
    /// Count of category buttons last built; Update compares it with Kategori.Count.
    /// </summary>
    int tiles;

    void Start()
    {
        // Each loaded value replaces the inspector value only when its key exists.
        Kategori = loadlist("Kategori", Kategori);
        link = loadlist("link", link);
        judul = loadlist("judul", judul);
        TypeSave = loadlist("TypeSave", TypeSave);
        Kategorylink = loadlist("Kategorylink", Kategorylink);
        isparent = loadbool("isparent", isparent);
        istime = loadbool("istime", istime);
        enablemusic = loadbool("enablemusic", enablemusic);
        remote = loadbool("remote", remote);
        streamMode = loadbool("streamMode", streamMode);
        if (PlayerPrefs.HasKey("timecounter"))
            timecounter = PlayerPrefs.GetFloat("timecounter");
        if (PlayerPrefs.HasKey("maxcounter"))
            maxcounter = PlayerPrefs.GetFloat("maxcounter");
        if (PlayerPrefs.HasKey("bahasa"))
            bahasa = PlayerPrefs.GetString("bahasa");
        if (PlayerPrefs.HasKey("Page"))
            Page = PlayerPrefs.GetInt("Page");
        // timecounter counts only for the day that save last wrote; on any other day it starts
        // again at 0.
        if (PlayerPrefs.GetString("day") != today())
            timecounter = 0;

        Directory.CreateDirectory(Application.persistentDataPath + "/tnbl");

        // With no saved language, the device's country code is used; setbahasa runs either way to
        // apply it.
        if (string.IsNullOrEmpty(bahasa))
            bahasa = GetComponent<multiLang>().ToCountryCode();
        GetComponent<multiLang>().setbahasa(bahasa);

        generateKategori();
        // A saved Page past the end of Kategori, for example 3 with two categories, skips the
        // video list rather than indexing past it.
        if (Page < Kategori.Count)
            getCategory(Page);
        GetComponent<diskManager>().find();
    }

    void Update()
    {
        timesecon += Time.deltaTime;
        isconected = Application.internetReachability != NetworkReachability.NotReachable;
        // Only a change in count triggers a rebuild, so renaming a category without adding or
        // removing one leaves the old labels.
        if (tiles != Kategori.Count)
            generateKategori();
    }

    string today()
    {
        return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    List<string> loadlist(string key, List<string> list)
    {
        if (!PlayerPrefs.HasKey(key))
            return list;
        string data = PlayerPrefs.GetString(key);
        // An empty stored string means an empty list; Split would otherwise give one empty entry.
        if (data == string.Empty)
            return new List<string>();
        // Entries are joined by newlines in save, so an entry that itself holds a newline comes
        // back as two.
        return new List<string>(data.Split('\n'));
    }

    bool loadbool(string key, bool value)
    {
        if (!PlayerPrefs.HasKey(key))
            return value;
        // save stores 1 or 0; any other number reads as false.
        return PlayerPrefs.GetInt(key) == 1;
    }

    public void save()
    {
        PlayerPrefs.SetString("Kategori", string.Join("\n", Kategori));
        PlayerPrefs.SetString("link", string.Join("\n", link));
        PlayerPrefs.SetString("judul", string.Join("\n", judul));
        PlayerPrefs.SetString("TypeSave", string.Join("\n", TypeSave));
        PlayerPrefs.SetString("Kategorylink", string.Join("\n", Kategorylink));
        PlayerPrefs.SetInt("isparent", isparent ? 1 : 0);
        PlayerPrefs.SetInt("istime", istime ? 1 : 0);
        PlayerPrefs.SetInt("enablemusic", enablemusic ? 1 : 0);
        PlayerPrefs.SetInt("remote", remote ? 1 : 0);
        PlayerPrefs.SetInt("streamMode", streamMode ? 1 : 0);
        PlayerPrefs.SetFloat("timecounter", timecounter);
        PlayerPrefs.SetFloat("maxcounter", maxcounter);
        PlayerPrefs.SetString("bahasa", bahasa);
        PlayerPrefs.SetInt("Page", Page);
        // The day is saved with timecounter so Start can tell whether the count belongs to today.
        PlayerPrefs.SetString("day", today());
        PlayerPrefs.Save();
    }

    public void closefilemanager()
    {
        filemanager.SetActive(false);
    }

    void generateKategori()
    {
        foreach (Transform obj in PanelMenu.transform)
            Destroy(obj.gameObject);

        for (int i = 0; i < Kategori.Count; i++)
        {
            GameObject panel = Instantiate(Resources.Load("Button/kategori"), transform.position, transform.rotation) as GameObject;
            panel.transform.SetParent(PanelMenu.transform, false);
            panel.transform.Find("Text").GetComponent<Text>().text = Kategori[i];
            // The index into Kategori, read when clicked, picks the videos to show.
            panel.GetComponent<katID>().IDKategori = i;

            panel.GetComponent<Button>().onClick.AddListener(
           () =>
           {
               GetComponent<soundManager>().playsoundClick();
               getCategory(panel.GetComponent<katID>().IDKategori);
           });
        }
        tiles = Kategori.Count;
    }

    /// <summary>
    /// Loops over link, so TypeSave, judul and Kategorylink must be at least as long, and page must
    /// index Kategori.
    /// </summary>
    public void getCategory(int page)
    {
        Page = page;
        foreach (Transform obj in PanelVideo.transform)
            Destroy(obj.gameObject);

        for (int i = 0; i < link.Count; i++)
        {
            if (Kategorylink[i] == Kategori[page])
            {
                GameObject panel = Instantiate(Resources.Load("Button/video"), transform.position, transform.rotation) as GameObject;
                panel.transform.SetParent(PanelVideo.transform, false);
                videoID vid = panel.GetComponent<videoID>();
                // TypeSave holds integers as text; TypeFile 1 is handled by videoID.getVideofile,
                // and any other type is a local file played in PlayerScene.
                vid.TypeFile = int.Parse(TypeSave[i]);
                vid.URLVID = link[i];
                vid.nama = judul[i];
                panel.transform.Find("text").GetComponent<Text>().text = judul[i];

                if (vid.TypeFile != 1)
                {
                    panel.GetComponent<VideoPlayer>().url = link[i];
                    // The thumbnail path comes from the file name: link "/movies/cat.mp4" gives
                    // persistentDataPath + "/tnbl/cat.jpg", loaded only when that file exists;
                    // Start creates the folder.
                    string tnbl = Application.persistentDataPath + "/tnbl/" + Path.GetFileNameWithoutExtension(link[i]) + ".jpg";
                    if (File.Exists(tnbl))
                        vid.StartCoroutine(vid.loadtextureinternal(tnbl));
                }

                panel.GetComponent<Button>().onClick.AddListener(
               () =>
               {
                   GetComponent<soundManager>().playsoundClick();
                   if (vid.TypeFile == 1)
                   {
                       vid.getVideofile();
                   }
                   else
                   {
                       GameObject.Find("dont").GetComponent<videotemp>().currenturl = "file://" + vid.URLVID;
                       GameObject.Find("dont").GetComponent<videotemp>().getnextvideo();
                       SceneManager.LoadSceneAsync(1);
                   }
               });
            }
        }
    }
}
