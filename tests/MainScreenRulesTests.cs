/*
 * Checks main-screen rules by starting the app through App.Start with a PlayerPrefs callback and
 * driving it with host command scripts, then reading UI objects, PlayerPrefs and the active scene.
 * The rules covered are a child's daily time limit, language buttons, click sounds that depend on
 * the music setting, the wait overlay, layout scripts that clamp scroll offsets, the weather
 * background and the dot puzzle. The static Videos helper stores one category, Mine, whose links
 * all share one save type.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class MainScreenRulesTests
{
    /// <summary>
    /// Builds the five newline-joined lists App.Videos expects. The type and category lists repeat
    /// one value per link line so all lists line up. Titles are the links with '/' and ':' removed.
    /// For example, Videos("a", "1") gives titles "a", types "1" and categories "Mine".
    /// </summary>
    static void Videos(string links, string type)
    {
        App.Videos("Mine", links, links.Replace("/", "").Replace(":", ""), string.Join("\n", links.Split('\n').Select(l => type)), string.Join("\n", links.Split('\n').Select(l => "Mine")));
    }

    [Fact]
    public void ChildTimeLimitBlocksMainSceneAndEndsThePlayer()
    {
        // Uses the same yyyy-MM-dd form as the stored "day" pref, so the counter counts as
        // today's; the loop below shows that an older day lets a child in despite a counter of
        // 500.
        var today = DateTime.Now.ToString("yyyy-MM-dd");
        var host = App.Start(() =>
        {
            // The folder is created first so WriteAllBytes has somewhere to write the clip.
            var clip = Directory.CreateDirectory(Application.persistentDataPath).FullName + "/clip.mp4";
            // A 40-byte buffer with an mvhd box header that the app reads as the clip's movie
            // header.
            var mp4 = new byte[40];
            "mvhd"u8.ToArray().CopyTo(mp4, 4);
            mp4[23] = 1;
            mp4[26] = 9;
            File.WriteAllBytes(clip, mp4);
            // Save type "0" is the one the other tests pair with files on the device.
            Videos(clip, "0");
            // Child mode with the limit on, a limit of 1 and a counter already at 20 for today.
            PlayerPrefs.SetInt("isparent", 0);
            PlayerPrefs.SetInt("istime", 1);
            PlayerPrefs.SetFloat("maxcounter", 1);
            PlayerPrefs.SetFloat("timecounter", 20);
            PlayerPrefs.SetString("day", today);
        });
        // Five seconds lets the loading screen finish before the label is read.
        host.Run("wait 5");
        Assert.Equal("Limit Day : 1 Menit", App.Get<Text>("timeme").text);
        // At a counter of 20 the block panel is not shown yet.
        Assert.Null(GameObject.Find("panelblock"));
        // During 34 seconds of play the counter should rise by about 5, and the range allows for
        // frame timing.
        host.Run("click PanelVideo/0", "wait 34");
        Assert.InRange(PlayerPrefs.GetFloat("timecounter"), 24.9f, 25.2f);
        Assert.Equal("PlayerScene", SceneManager.GetActiveScene().name);
        // The time limit, not a user action, is expected to return to MainScene within the allowed
        // wait.
        host.Until(() => SceneManager.GetActiveScene().name == "MainScene", 60);
        // Two frames give MainScene's start code time to place panelblock.
        host.Run("frames 2");
        Assert.NotNull(GameObject.Find("panelblock"));

        // Each restart sets the counter to 500. A parent sees no limit label, and a child whose
        // stored day is old sees the label; in both cases no block appears.
        foreach (var (parent, day, text) in new[] { (1, today, ""), (0, "2000-01-01", "Limit Day : 1 Menit") })
        {
            // The second argument reuses the same data folder, so the restart sees the clip and
            // prefs of the first run.
            host = App.Start(() => { PlayerPrefs.SetInt("isparent", parent); PlayerPrefs.SetString("day", day); PlayerPrefs.SetFloat("timecounter", 500); }, Application.persistentDataPath);
            host.Run("frames 2");
            Assert.Equal(text, App.Get<Text>("timeme").text);
            Assert.Null(GameObject.Find("panelblock"));
        }
    }

    [Fact]
    public void LanguageButtonsSetLabelsAndMessagesAndUnknownCodesGiveEnglish()
    {
        // "ja" has no buttons of its own, so the labels fall back to English.
        var host = App.Start(() => PlayerPrefs.SetString("bahasa", "ja"));
        host.Run("frames 1");
        Assert.Equal("Add Category", App.Get<Text>("labels/titleaddkategori").text);
        host.Run("click fr");
        // Joins the text of each child of labels in child order, so the expected string also pins
        // their order.
        var labels = string.Join("|", GameObject.Find("labels").transform.Cast<Transform>().Select(t => t.GetComponent<Text>().text));
        Assert.Equal("Ajouter une catégorie|sauver le|annulé|Recherche|Vidéo hors ligne|sauver le", labels);
        // tunggu and errorku return the wait and save-error messages in the current language.
        var lang = App.Get<multiLang>("MainSrc");
        Assert.Equal("Attendez que le chargement soit terminé", lang.tunggu());
        Assert.Equal("Erreur !!! Impossible d'enregistrer la vidéo officielle", lang.errorku());
        Assert.Equal("fr", PlayerPrefs.GetString("bahasa"));
    }

    [Fact]
    public void TapsClickWithRaisedPitchOnlyWhileMusicIsOn()
    {
        foreach (var music in new[] { 1, 0 })
        {
            // One video makes a category tile in PanelMenu to click.
            var host = App.Start(() => { Videos("a", "1"); PlayerPrefs.SetInt("enablemusic", music); });
            host.Run("frames 1");
            // Three taps. Each reads the pitch of the playing "click" source, and SingleOrDefault
            // gives 0 when none plays, so 0 stands for silence.
            var pitches = Enumerable.Range(0, 3).Select(i =>
            {
                host.Run("click PanelMenu/0");
                return UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>()
                    .Where(a => a.clip?.name == "click" && a.isPlaying).Select(a => a.pitch).SingleOrDefault();
            }).ToList();
            // With music on, every pitch lies between 1 and 1.5; with it off, no click sound
            // plays.
            Assert.All(pitches, p => Assert.True(music == 0 ? p == 0 : p >= 1 && p <= 1.5f));
            // With music on, at least two of the three pitches differ, so the pitch varies per
            // tap; with it off, all three are 0.
            Assert.Equal(music == 1, pitches.Distinct().Count() > 1);
        }
    }

    [Fact]
    public void TappingAVideoThatIsStillLoadingShowsTheWaitOverlayUntilClosed()
    {
        // One online video (type 1) whose link points at port 1 of the local machine with a random
        // path; English is chosen so the overlay text can be compared.
        var host = App.Start(() => { Videos("http://127.0.0.1:1/" + Guid.NewGuid().ToString("N"), "1"); PlayerPrefs.SetString("bahasa", "en"); });
        // The first tap starts loading, and the second tap, made while loading, raises the wait
        // overlay.
        host.Run("net on", "frames 1", "click PanelVideo/0", "click PanelVideo/0");
        Assert.Equal("info", App.Get<Text>("Overlay/Title").text);
        Assert.Equal("Wait until Loading is complete", App.Get<Text>("Overlay/Conten").text);
        host.Run("click Overlay/closeoverlay");
        Assert.Null(GameObject.Find("Overlay"));
    }

    /// <summary>
    /// Casts the found object's transform, so it only works for UI objects with a RectTransform.
    /// </summary>
    static RectTransform Rect(string path) { return (RectTransform)Host.Find(path).transform; }

    [Fact]
    public void LayoutScriptsSizeCellsAndKeepOffsetsInRange()
    {
        // A random folder under /mnt/sdcard with 18 subfolders, enough rows to scroll; d0 gets 7
        // entries for the final check. The finally block deletes it.
        var folder = "/mnt/sdcard/" + Guid.NewGuid().ToString("N");
        try
        {
            for (int i = 0; i < 18; i++) Directory.CreateDirectory(folder + "/d" + i);
            for (int i = 0; i < 7; i++) Directory.CreateDirectory(folder + "/d0/e" + i);
            var host = App.Start();
            host.Run("frames 2", "click addvideo");
            // Finds the PanelFile row whose Text child matches the name and clicks that index.
            void Open(string name)
            {
                var files = GameObject.Find("PanelFile").transform.Cast<Transform>().ToList();
                host.Run("click PanelFile/" + files.FindIndex(t => t.Find("Text").GetComponent<Text>().text == name));
            }
            Open(Path.GetFileName(folder));
            // Puts each of the three scrollbars at the halfway mark before sizes and offsets are
            // read.
            host.Run("drag PanelFilescroll 0.5", "drag updownscroll 0.5", "drag manualscroll 0.5");
            // Vector2.ToString formats each cell size, so one string compares all three grids.
            var cells = string.Join(" ", new[] { "PanelFile", "selectlist", "updownlist" }.Select(p => App.Get<GridLayoutGroup>(p).cellSize));
            Assert.Equal("(190, 90) (400, 100) (600, 150)", cells);
            // At a scrollbar value of 0.5, PanelFile sits at an offset of 100.
            Assert.Equal((100f, 0.5f), (Rect("PanelFile").offsetMax.y, App.Get<Scrollbar>("PanelFilescroll").value));
            Assert.Equal((150f, 0.5f), (Rect("updownlist").offsetMax.y, App.Get<Scrollbar>("updownscroll").value));
            Assert.Equal((150f, 0.5f), (Rect("scrollcontent").offsetMax.y, App.Get<Scrollbar>("manualscroll").value));
            // Sets out-of-range offsets that the layout scripts must pull back within one frame.
            Rect("scrollcontent").offsetMax = new Vector2(0, 900);
            Rect("limitpanel").offsetMax = new Vector2(0, -40);
            Rect("selectlist").offsetMax = new Vector2(0, 500);
            host.Run("frames 1");
            // The 900 offset is clamped to 300, the end of the travel, and the scrollbar follows
            // to 1.
            Assert.Equal((300f, 1f), (Rect("scrollcontent").offsetMax.y, App.Get<Scrollbar>("manualscroll").value));
            Assert.Equal(300f, Rect("selectlist").offsetMax.y);
            Assert.Equal(0f, Rect("limitpanel").offsetMax.y);
            // A positive bottom offset on limitpanel is clamped back to 0 as well.
            Rect("limitpanel").offsetMin = new Vector2(0, 30);
            host.Run("frames 1");
            Assert.Equal(0f, Rect("limitpanel").offsetMin.y);

            // Seven entries and four rows fill their grids: the scrollbars rest at 0.
            Open("d0");
            UnityEngine.Object.Destroy(Host.Find("updownlist/quit"));
            UnityEngine.Object.Destroy(Host.Find("updownlist/enter"));
            // Two frames, because Destroy only removes the rows at the end of a frame.
            host.Run("frames 2");
            Assert.Equal((0f, 0f), (App.Get<Scrollbar>("PanelFilescroll").value, App.Get<Scrollbar>("updownscroll").value));
        }
        finally { Directory.Delete(folder, true); }
    }

    [Fact]
    public void BackgroundSpawnsOneWeatherAndItsPiecesMoveAndExpire()
    {
        var host = App.Start();
        // After 2.5 seconds the background should hold one weather's pieces.
        host.Run("wait 2.5");
        // Lists the distinct names of active children in sorted order, so the regex sees one fixed
        // sequence.
        var names = GameObject.Find("background").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name).Distinct().OrderBy(n => n);
        // Matches exactly one of four name sets; the cloud set allows any number of numbered
        // clouds before the sun pair.
        Assert.Matches("^(salju salju2|leaf|rainy|(awan\\d )+bgmatahari matahari)$", string.Join(" ", names));
        // Each prefab gets a one-frame move, and a life used as life*30 frames. For leaf, it is
        // still alive after 1 + 447 frames and gone within 5 more, so it expires within a few
        // frames of 450.
        foreach (var (name, life, step) in new[] { ("leaf", 15, new Vector3(0, -2, 0)), ("awan1", 20, new Vector3(2, 0, 0)), ("rainy", 2, new Vector3(0, -6, 0)) })
        {
            var piece = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("animator/" + name));
            host.Run("frames 1");
            // Comparing Vector3 strings uses Unity's rounded formatting, not exact float equality.
            Assert.Equal(step.ToString(), piece.transform.position.ToString());
            host.Frames(life * 30 - 3);
            // UnityEngine.Object converts to false once destroyed, so these two asserts bracket
            // the moment of destruction.
            Assert.True(piece);
            host.Frames(5);
            Assert.False(piece);
        }
        // A bare Image with the random component should be recolored on its first frame.
        var glow = new GameObject("glow");
        var image = glow.AddComponent<Image>();
        glow.AddComponent<random>();
        host.Run("frames 1");
        Assert.Equal("254,254,254,255", ((Color32)image.color).ToString());
    }

    [Fact]
    public void DotPuzzleBuildsBothGridsWithTheAnswerAndTheChosenShape()
    {
        var host = App.Start();
        host.Run("frames 1");
        var dots = App.Get<AutoDot>("dotpuzzle");
        // The puzzle's answer must lie between 27 and 33, and the mirror grid's sprite is named
        // after it.
        Assert.InRange(dots.jawaban, 27, 33);
        Assert.Equal(dots.jawaban.ToString(), App.Get<Image>("dotmirror").sprite.name);
        // Picks shape2, then neweye, which rebuilds both grids.
        host.Run("click shape2", "click neweye");
        foreach (var grid in new[] { "dotgrid", "dotmirror" })
        {
            var sprites = GameObject.Find(grid).transform.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite.name).ToList();
            // Each grid holds 400 cells, all showing sprite "3".
            Assert.Equal(400, sprites.Count);
            Assert.All(sprites, s => Assert.Equal("3", s));
        }
        // The mirror's cells are half the size of the main grid's cells.
        Assert.Equal("(30, 30) (15, 15)", dots.mygrid.cellSize + " " + dots.mygridMiror.cellSize);
    }
}
