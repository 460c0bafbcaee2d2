/*
 * Drives the player scene on device videos in a fresh folder under /mnt/sdcard; Dispose deletes
 * the folder and clears plugged microphones. Video writes a small MP4 of a given length. Main
 * starts MainScene with the videos in a Clips category and waits for loading to end. Play fills
 * videotemp the way a tile does, loads scene 1 and waits until the player is prepared. The tests
 * then run host scripts and check the "screen" dump, the VideoPlayer and scene changes. They cover
 * play controls, repeat and next, wrapping of next and prev, hover on hold or swipe, subtitles and
 * their chooser, the microphone, and remote buttons ending with a UDP quit.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The player screen on device videos of a folder of its own in /mnt/sdcard.</summary>
public class PlayerTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder.
    /// </summary>
    readonly string dir = Directory.CreateDirectory("/mnt/sdcard/vk-" + Guid.NewGuid().ToString("N")).FullName;
    /// <summary>
    /// Set by Main; Play, Playing, Back and Tap use it, so Main must run first.
    /// </summary>
    Host host;

    public void Dispose()
    {
        // The mic test changes the plugged list, so it is cleared for the next test.
        Microphone.plugged.Clear();
        Directory.Delete(dir, true);
    }

    /// <summary>An MP4 whose mvhd box gives its length in seconds.</summary>
    string Video(string name, byte seconds)
    {
        var bytes = new byte[40];
        bytes[3] = 40;
        Encoding.ASCII.GetBytes("mvhd").CopyTo(bytes, 4);
        bytes[23] = 1;
        bytes[27] = seconds;
        File.WriteAllBytes(Path.Combine(dir, name + ".mp4"), bytes);
        return Path.Combine(dir, name + ".mp4");
    }

    /// <summary>MainScene with the videos as the first category (after any others).</summary>
    void Main(string[] videos, params string[] others)
    {
        // Each extra name also becomes a link of its own category. For example, Main([a], "K1")
        // gives categories "Clips\nK1", links "K1\na", titles and categories "K1\nClips", and
        // types "0\n0".
        var names = others.Concat(videos.Select(v => "Clips")).ToArray();
        host = App.Start(() =>
        {
            App.Videos(string.Join("\n", others.Prepend("Clips")), string.Join("\n", others.Concat(videos)), string.Join("\n", names), string.Join("\n", names.Select(n => "0")), string.Join("\n", names));
        });
        host.Until(() => GameObject.Find("loading") == null);
    }

    Youtube_Extraktor Playing()
    {
        // The ?. covers the time before a VideoPlayer exists.
        host.Until(() => GameObject.Find("gui") != null && App.Get<Youtube_Extraktor>("MainSrc").videoPlayer?.isPrepared == true);
        return App.Get<Youtube_Extraktor>("MainSrc");
    }

    /// <summary>The player opened on a video with a list of next files, as a tile does.</summary>
    Youtube_Extraktor Play(string video, params string[] list)
    {
        var temp = App.Get<videotemp>("dont");
        temp.currenturl = "file://" + video;
        temp.linkNext = list.ToList();
        // Scene 1 is the one with the gui that Playing waits for.
        SceneManager.LoadSceneAsync(1);
        return Playing();
    }

    void Back() { host.Until(() => SceneManager.GetActiveScene().name == "MainScene"); }

    [Fact]
    public void PlayerPlaysPausesSeeksLocksRepeatsAndGoesOnToTheNextFile()
    {
        string longer = Video("long", 60), shorter = Video("short", 3);
        Main(new[] { longer, shorter });
        // Tile 1 is the 3-second video.
        host.Run("click PanelVideo/1");
        var player = Playing();
        Assert.Equal("file://" + shorter, player.videoPlayer.url);
        host.Run("wait 1");
        // One second into a 3-second clip puts the slider near 0.33.
        Assert.InRange(App.Get<Slider>("gui/myslider").value, 0.3f, 0.4f);
        // The play button's sprite reads "play" while paused and "pause" while playing.
        Assert.Contains("  play [play ", host.Run("click gui/play", "screen"));
        Assert.True(player.videoPlayer.isPaused);
        Assert.Contains("  play [pause ", host.Run("click gui/play", "screen"));
        // Half of the 3-second clip is 1.5 seconds.
        host.Run("drag gui/myslider 0.5");
        Assert.InRange(player.videoPlayer.time, 1.5, 1.6);
        // While locked the button turns red, and Escape does not leave the player.
        Assert.Contains("  lock [ 255,0,0,152]", host.Run("click gui/lock", "key Escape", "screen"));
        // With repeat on, two more seconds pass the clip's end, so it restarts on the same file.
        Assert.Contains("  repeat [ 255,0,0,255]", host.Run("click gui/lock", "click gui/repeat", "wait 2", "screen"));
        Assert.Equal("file://" + shorter, player.videoPlayer.url);
        Assert.InRange(player.videoPlayer.time, 0.1, 1);
        // With repeat off, the end of the clip moves on to the next file, wrapping to the first in
        // the list.
        host.Run("click gui/repeat");
        host.Until(() => player.videoPlayer.url == "file://" + longer);
        host.Run("key Escape");
        Back();
        // With an empty next list, the end of the clip returns to MainScene.
        Play(shorter);
        Back();
    }

    [Fact]
    public void NextAndPrevStepThroughTheListWrappingAndLeaveWhenItIsEmpty()
    {
        string a = Video("a", 60), b = Video("b", 60), c = Video("c", 60);
        Main(new string[0]);
        // Starts on a, with the list a, b, c.
        var player = Play(a, a, b, c);
        // Select is lazy, so the clicks run when Assert.Equal enumerates it.
        var seen = new[] { "next", "next", "prev", "prev", "prev", "next", "next" }
            .Select(button => host.Run("click gui/" + button) + Path.GetFileName(player.videoPlayer.url));
        // The first next lands on a, and steps wrap at both ends: prev from a gives c, and next
        // from c gives a.
        Assert.Equal(new[] { "a.mp4", "b.mp4", "a.mp4", "c.mp4", "b.mp4", "c.mp4", "a.mp4" }, seen);
        host.Run("click gui/stop");
        Back();
        // With no next list, either button leaves the player.
        foreach (var button in new[] { "next", "prev" })
        {
            Play(a);
            host.Run("click gui/" + button);
            Back();
        }
        // A list whose only file is missing also makes next leave.
        Play(a, Path.Combine(dir, "gone.mp4"));
        host.Run("click gui/next");
        Back();
    }

    [Fact]
    public void HoldOrSwipeTogglesHoverUnlessLocked()
    {
        Main(new string[0]);
        Play(Video("a", 60));
        // Each step reports whether hover is in the dump.
        var shown = new[] { "hold 0.5", "hold 1.2", "hold 1.2", "swipe 0.6", "swipe 0.4", "hold 0.8", "click gui/lock", "hold 1.2" }
            .Select(command => host.Run(command, "screen").Contains("\nhover\n"));
        // Holds of 1.2 toggle hover and holds of 0.5 or 0.8 do not. A 0.6 swipe toggles it and a
        // 0.4 swipe does not. Locking hides hover, and a hold then changes nothing.
        Assert.Equal(new[] { false, true, false, true, true, true, false, false }, shown);
    }

    string Tap(string text)
    {
        // Finds the row by its text; if none matches, GetChild throws.
        var panel = GameObject.Find("PanelFile").transform;
        int i = 0;
        while (panel.GetChild(i).Find("Text").GetComponent<Text>().text != text) i++;
        return host.Run("click PanelFile/" + i, "screen");
    }

    [Fact]
    public void SubShowsTheSrtBesideTheVideoAndTheChooserOpensAnother()
    {
        string a = Video("a", 60);
        // a.srt sits beside a.mp4 with cues at 3–4 s and 5–6 s; b.srt covers the first minute.
        File.WriteAllText(Path.Combine(dir, "a.srt"), "1\n00:00:03,000 --> 00:00:04,000\nHello\n\n2\n00:00:05,000 --> 00:00:06,000\nWorld\n");
        File.WriteAllText(Path.Combine(dir, "b.srt"), "1\n00:00:00,000 --> 00:01:00,000\nBye\n");
        Directory.CreateDirectory(Path.Combine(dir, "more"));
        Main(new string[0]);
        Play(a);
        var text = App.Get<Text>("subtext");
        // Turning subtitles on colors the button red and loads the file with the video's name.
        Assert.Contains("  sub [ 255,0,0,255]", host.Run("click gui/sub", "screen"));
        host.Until(() => text.text == "Hello");
        host.Until(() => text.text == "");
        // Off and on again must keep following the video, so the later cue appears.
        host.Run("click gui/sub", "click gui/sub");
        host.Until(() => text.text == "World");
        // With subtitles off, the text stays empty past the World cue.
        host.Run("click gui/sub", "wait 2");
        Assert.Equal("", text.text);

        // The chooser opens on the drive list with /mnt/sdcard.
        Assert.Contains("subtitle\n  PanelFile\n    Disk [ 255,255,255,255]\n      Text \"/mnt/sdcard\"", host.Run("click gui/subfile", "screen"));
        var chooser = App.Get<opensubtitle>("MainSrc");
        Tap("/mnt/sdcard");
        // AllOpen records the folders listed, so the test folder must be in it after opening the
        // drive.
        Assert.Contains(dir, chooser.AllOpen);
        var folder = Tap(Path.GetFileName(dir));
        Assert.Contains("\"Back\"", folder);
        Assert.Contains("\"more\"", folder);
        Assert.Contains("\"a.srt\"", folder);
        // Going back and in again must not drop the folder from AllOpen.
        for (int again = 0; again < 2; again++)
        {
            Tap("Back");
            Assert.Contains(dir, chooser.AllOpen);
            Tap(Path.GetFileName(dir));
        }
        Tap("Back");
        Tap("Back");
        Tap("/mnt/sdcard");
        Tap(Path.GetFileName(dir));
        Tap("Back");
        Assert.Contains(dir, chooser.AllOpen);
        Tap(Path.GetFileName(dir));
        // Choosing b.srt closes the chooser and shows its cue at once.
        Assert.DoesNotContain("\nsubtitle\n", Tap("b.srt"));
        host.Until(() => text.text == "Bye");
        Assert.DoesNotContain("\nsubtitle\n", host.Run("click gui/subfile", "click subtitle/subclose", "screen"));
    }

    [Fact]
    public void MicWarnsWithoutHeadsetAndPlaysThroughTheMicGroupWithOne()
    {
        Main(new string[0]);
        // "it" picks the language of the expected overlay text, and "mic off" leaves no headset
        // plugged.
        host.Run("mic off", "click it");
        Play(Video("a", 60));
        var screen = host.Run("click gui/mic", "screen");
        // Without a headset the button shows a warning overlay instead of turning on.
        Assert.Contains("Overlay\n  Title \"informazioni\"\n  Conten \"Nessun microfono o auricolare esterno collegato\"", screen);
        host.Run("click gui/mic", "click Overlay/closeoverlay", "mic on");
        Assert.Contains("  mic [ 255,0,0,255]", host.Run("click gui/mic", "screen"));
        // The headset's audio source plays through the mixer group named mic and stops when the
        // button is turned off.
        var mic = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Single(s => s.clip?.name == "Headset microphone");
        Assert.True(mic.isPlaying);
        Assert.Equal("mic", mic.outputAudioMixerGroup.name);
        Assert.Contains("  mic [ 255,255,255,255]", host.Run("click gui/mic", "screen"));
        Assert.False(mic.isPlaying);
    }

    [Fact]
    public void RemoteCommandsDriveTheMenuTheVideoTilesAndThePlayer()
    {
        string a = Video("a", 60), b = Video("b", 60), c = Video("c", 60);
        // Three videos in Clips after five other categories, so the menu has pages to step
        // through.
        Main(new[] { a, b, c }, "K1", "K2", "K3", "K4", "K5");
        var remote = App.Get<remotescript>("MainSrc");
        var list = App.Get<katagoriLink>("MainSrc");
        var menu = (RectTransform)GameObject.Find("PanelMenu").transform;
        var row = (RectTransform)GameObject.Find("PanelVideo").transform;
        void Send(string button, Func<bool> done) { host.Run("click " + button); host.Until(done); }

        // Left from the first page wraps to the last page and scrolls the menu.
        Send("left", () => list.Page > 0);
        Assert.Equal(remote.menu.Count - 1, list.Page);
        Assert.True(menu.offsetMin.x < 0);
        Send("right", () => list.Page == 0);
        Assert.Equal(0, menu.offsetMin.x);
        // vidright highlights tile 1, as the two imagebtm colors in the dump show, and scrolls the
        // row.
        Send("vidright", () => remote.indextvideo == 1);
        Assert.Matches("imagebtm \\[ 225,225,225,170]\n.*\n  video .*\n.*\n    imagebtm \\[ 105,235,225,170]", host.Run("screen"));
        Assert.True(row.offsetMin.x < 0);
        Send("vidleft", () => remote.indextvideo == 0);
        Assert.Equal(0, row.offsetMin.x);
        // vidleft from tile 0 wraps to the last tile, c.
        Send("vidleft", () => remote.indextvideo == 2);
        Send("enter", () => GameObject.Find("gui") != null);
        var player = Playing();
        Assert.Equal("file://" + c, player.videoPlayer.url);

        Send("pause", () => player.videoPlayer.isPaused);
        Send("micme", () => host.Run("screen").Contains("  mic [ 255,0,0,255]"));
        Send("lockme", () => host.Run("screen").Contains("  lock [ 255,0,0,152]"));
        // Next from c wraps to a, and prev returns to c.
        Send("nextvid", () => player.videoPlayer.url == "file://" + a);
        Send("prevvid", () => player.videoPlayer.url == "file://" + c);
        Send("once", () => host.Run("screen").Contains("  repeat [ 255,0,0,255]"));
        Send("backme", () => SceneManager.GetActiveScene().name == "MainScene");

        // The string "quit" sent over UDP to the CreateServer port must make the app quit.
        using (var phone = new UdpClient("127.0.0.1", App.Get<CreateServer>("dont").port))
            phone.Send(Encoding.UTF8.GetBytes("quit"), 4);
        host.Until(() => Application.quitting);
    }
}
