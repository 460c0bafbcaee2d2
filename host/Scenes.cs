/*
 * The host's part of the Unity player: the two scenes and the prefabs that the scripts load,
 * built and wired as the editor would have wired them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>The begin-drag and end-drag handlers of a Slider or Scrollbar.</summary>
    public static Dictionary<GameObject, (Action begin, Action end)> drags = new Dictionary<GameObject, (Action, Action)>();

    /// <summary>
    /// Index 0 is the scene Host loads first, and index 1 is the one katagoriLink opens with
    /// LoadSceneAsync(1); prefabs are built once here, not per scene.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register(0, "MainScene", MainScene);
        SceneManager.Register(1, "PlayerScene", PlayerScene);
        Prefabs();
    }

    /// <summary>
    /// Parents with worldPositionStays false and gives the object a rect of width by height at the
    /// origin; active false builds it hidden until a script or button shows it.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float width = 100, float height = 100, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        ((RectTransform)go.transform).rect = new Rect(0, 0, width, height);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var t = Add<Text>(Make(name, parent));
        t.text = text;
        return t;
    }

    static GameObject Button(string name, GameObject parent, Action click = null)
    {
        var go = Make(name, parent);
        Add<Image>(go);
        var button = Add<Button>(go);
        if (click != null) button.onClick.AddListener(() => click());
        return go;
    }

    /// <summary>A button that hands itself to its handler.</summary>
    static GameObject Button(string name, GameObject parent, Action<GameObject> click)
    {
        GameObject go = null;
        return go = Button(name, parent, () => click(go));
    }

    /// <summary>
    /// Returns the bar so it can be assigned in the same expression that registers it.
    /// </summary>
    static T Drag<T>(T bar, Action begin, Action end) where T : Component
    {
        drags[bar.gameObject] = (begin, end);
        return bar;
    }

    /// <summary>
    /// The overlay is a hidden root object of its own, and its close button calls
    /// ManageOverlay.closeOverlay.
    /// </summary>
    static ManageOverlay Overlay(GameObject src)
    {
        var m = Add<ManageOverlay>(src);
        m.Overlay = Make("Overlay", null, 600, 300, false);
        m.Title = Label("Title", m.Overlay);
        m.Conten = Label("Conten", m.Overlay);
        Button("closeoverlay", m.Overlay, m.closeOverlay);
        return m;
    }

    /// <summary>
    /// The scrollbar is a sibling named after the panel plus "scroll"; dragging it keeps
    /// folder.scrolling true from begin to release.
    /// </summary>
    static GameObject FilePanel(string name, GameObject parent)
    {
        var panel = Make(name, parent, 1200, 600);
        Add<GridLayoutGroup>(panel);
        var folder = Add<AutoFolder>(panel);
        folder.space = new Vector2(10, 10);
        folder.myScrollbar = Drag(Add<Scrollbar>(Make(name + "scroll", parent)), () => folder.scrolling = true, () => folder.scrolling = false);
        return panel;
    }

    static void MainScene()
    {
        // katagoriLink reaches multiLang, diskManager and soundManager with GetComponent on its
        // own object, so they must all sit on MainSrc.
        var src = Make("MainSrc");
        // katagoriLink finds this object by the name "dont" to hand videotemp the chosen video;
        // the loopback address sends CreateServer's messages to this machine rather than to its
        // default broadcast address.
        var dont = Make("dont");
        Add<videotemp>(dont);
        Add<CreateServer>(dont).address = "127.0.0.1";

        var menu = Make("PanelMenu", null, 800, 200);
        Add<GridLayoutGroup>(menu);
        Add<AutoGroup>(menu).space = new Vector2(20, 0);
        var video = Make("PanelVideo", null, 1000, 300);
        Add<GridLayoutGroup>(video);
        Add<AutoGroupVideo>(video).space = new Vector2(20, 0);
        Label("timeme", null);

        // Starts hidden; addvideo shows it and closefile hides it.
        var files = Make("filemanager", null, 1200, 700, false);
        var disk = Make("PanelDisk", files, 800, 100);
        Add<GridLayoutGroup>(disk);
        Add<AutoGroup>(disk);
        var dm = Add<diskManager>(src);
        dm.PanelDisk = disk;
        dm.PanelFile = FilePanel("PanelFile", files);
        dm.mysearch = Add<InputField>(Make("search", files));
        dm.Currselect = Label("Currselect", files);
        Button("back", files, dm.back);

        var kl = Add<katagoriLink>(src);
        kl.PanelMenu = menu;
        kl.PanelVideo = video;
        kl.panelblock = Make("panelblock", null, 1280, 720, false);
        kl.filemanager = files;
        // These are starting values only: katagoriLink.Start replaces each one with the saved
        // value when PlayerPrefs has its key.
        kl.isparent = kl.enablemusic = true;
        kl.maxcounter = 60;
        Button("closefile", files, kl.closefilemanager);
        Button("addvideo", null, () => files.SetActive(true));

        Add<soundManager>(src);
        var ml = Add<multiLang>(src);
        var labels = Make("labels");
        ml.titleaddkategori = Label("titleaddkategori", labels);
        ml.simpan = Label("simpan", labels);
        ml.batal = Label("batal", labels);
        ml.katasearch = Label("katasearch", labels);
        ml.titlesearchoffline = Label("titlesearchoffline", labels);
        ml.pilihoffline = Label("pilihoffline", labels);
        var select = Make("selectlist", null, 400, 400);
        Add<GridLayoutGroup>(select);
        // Each pass of foreach has its own code variable, so each button passes its own language
        // code.
        foreach (var code in new[] { "en", "id", "fr", "de", "it", "sp", "pt" })
            Button(code, select, () => ml.setbahasa(code));
        Add<autoselect>(select).generateButton();
        Add<YoutubeUrl>(src);
        Overlay(src);
        var remote = Add<remotescript>(src);
        var updown = Make("updownlist", null, 600, 600);
        Add<GridLayoutGroup>(updown);
        var ud = Add<autogrupatasbawah>(updown);
        // The scrollbar has no parent; dragging it calls isdraged on begin and isrelease on end.
        ud.myScrollbar = Drag(Add<Scrollbar>(Make("updownscroll")), ud.isdraged, ud.isrelease);
        Button("left", updown, remote.setleft);
        Button("right", updown, remote.setright);
        Button("vidleft", updown, remote.selectvideoleft);
        Button("vidright", updown, remote.selectvideoright);
        Button("enter", updown, remote.enter);
        Button("quit", updown, remote.quit);

        var load = Add<loading>(Make("loading"));
        load.myslider = Add<Slider>(Make("loadslider", load.gameObject));
        load.loadingku = Label("loadtext", load.gameObject);

        var bg = Make("background", null, 1280, 720);
        var weather = Add<spawneranimator>(bg);
        weather.matahari = Make("matahari", bg, 100, 100, false);
        Add<Image>(weather.matahari);
        weather.bgmatahari = Make("bgmatahari", bg, 1280, 720, false);
        Add<Image>(weather.bgmatahari);

        var dots = Add<AutoDot>(Make("dotpuzzle"));
        dots.multi = Make("dotgrid", dots.gameObject, 600, 600);
        dots.multiMiror = Make("dotmirror", dots.gameObject, 300, 300);
        Add<Image>(dots.multiMiror);
        dots.mygrid = Add<GridLayoutGroup>(dots.multi);
        dots.myrect = (RectTransform)dots.multi.transform;
        dots.mygridMiror = Add<GridLayoutGroup>(dots.multiMiror);
        dots.myrectMiror = (RectTransform)dots.multiMiror.transform;
        for (int i = 0; i < 3; i++)
        {
            // A copy per pass is needed because the lambdas would otherwise all share i and see 3
            // after the loop.
            int shape = i;
            Button("shape" + i, null, () => dots.setShape(shape));
        }
        Button("neweye", null, dots.generateEye);

        Add<AutoLimit>(Make("limitpanel", null, 400, 800));
        var content = Make("scrollcontent", null, 400, 800);
        ((RectTransform)content.transform).offsetMin = new Vector2(0, -300);
        var bar = Make("manualscroll");
        Add<Scrollbar>(bar);
        var ms = Add<manualscroll>(bar);
        ms.myscroll = (RectTransform)content.transform;
        // The handlers are registered under manualscroll's GameObject, which also holds the
        // Scrollbar that Host's drag command moves.
        Drag(ms, ms.isdraged, ms.isrelease);
    }

    static void PlayerScene()
    {
        // PlayerScene builds its own MainSrc, with its own ManageOverlay and remotescript
        // instances.
        var src = Make("MainSrc");
        var yt = Add<Youtube_Extraktor>(src);
        yt.image = Add<RawImage>(Make("screen", null, 1280, 720));
        yt.hover = Make("hover", null, 1280, 100, false);
        Button("setting", yt.hover, yt.showpengaturanvoid);
        var gui = yt.videoplayergui = Make("gui");
        // myplay holds the play button object itself, and clicking it calls pauseVideo.
        yt.myplay = Button("play", gui, yt.pauseVideo);
        Button("mic", gui, yt.onoffmic);
        Button("lock", gui, yt.islocked);
        Button("repeat", gui, yt.playonce);
        Button("next", gui, yt.playnextvideo);
        Button("prev", gui, yt.playbackvideo);
        Button("stop", gui, yt.stopvideo);
        Button("sub", gui, yt.enablesub);
        yt.myslider = Drag(Add<Slider>(Make("myslider", gui)), yt.isdraged, yt.isrelease);
        Overlay(src);

        var subs = Add<SubtitleDisplayer>(src);
        subs.text = Label("subtext", null);
        subs.subtitle = Make("subtitle", null, 1200, 600, false);
        // subfile opens the hidden subtitle panel, and subclose inside it calls closesub.
        Button("subfile", gui, () => subs.subtitle.SetActive(true));
        var os = Add<opensubtitle>(src);
        os.PanelFile = FilePanel("PanelFile", subs.subtitle);
        Button("subclose", subs.subtitle, os.closesub);

        var remote = Add<remotescript>(src);
        Button("pause", null, remote.pause);
        Button("micme", null, remote.micme);
        Button("lockme", null, remote.lockme);
        Button("nextvid", null, remote.nextvid);
        Button("prevvid", null, remote.prevvid);
        Button("once", null, remote.peoonce);
        Button("backme", null, remote.backme);
    }

    /// <summary>
    /// Register takes each built object and all its children out of the scene, so prefabs never
    /// show on screen and are served only through Resources.Load.
    /// </summary>
    static void Prefabs()
    {
        Resources.Register("Button/dot", Add<Image>(Make("dot")).gameObject);

        var disk = Button("Disk", null);
        Add<AllId>(disk);
        Label("Text", disk);
        Resources.Register("Button/Disk", disk);

        var file = Button("filespawn", null);
        Add<AllId>(file);
        Label("Text", file);
        Add<Image>(Make("icn", file));
        Resources.Register("Button/filespawn", file);

        var kat = Button("kategori", null);
        Add<katID>(kat);
        // katagoriLink sets the label through a child named exactly "Text".
        Label("Text", kat);
        Resources.Register("Button/kategori", kat);

        var video = Button("video", null);
        var vid = Add<videoID>(video);
        vid.path = string.Empty; // a serialized string field: empty, not null, in the prefab
        // getCategory sets this VideoPlayer's url for every entry whose TypeFile is not 1.
        Add<VideoPlayer>(video);
        Add<RawImage>(Make("tnbl", video));
        Add<Image>(Make("imagebtm", video));
        // The video prefab's label is named "text" in lower case, which is the name getCategory
        // looks up.
        vid.textdownl = Label("text", video).gameObject;
        vid.download = Make("download", video, 100, 100, false);
        Add<Image>(vid.download);
        Add<random>(vid.download);
        vid.Delete = Make("Delete", video, 100, 100, false);
        Resources.Register("Button/video", video);

        // Registered as animator/salju, animator/salju2 and animator/leaf, each an Image with
        // autodestroy; rainy and awan1 to awan3 follow with their own scripts.
        foreach (var name in new[] { "salju", "salju2", "leaf" })
            Resources.Register("animator/" + name, Add<autodestroy>(Add<Image>(Make(name)).gameObject).gameObject);
        Resources.Register("animator/rainy", Add<rainy>(Add<Image>(Make("rainy")).gameObject).gameObject);
        for (int i = 1; i <= 3; i++)
            Resources.Register("animator/awan" + i, Add<autodestroy2>(Add<Image>(Make("awan" + i)).gameObject).gameObject);
    }
}
