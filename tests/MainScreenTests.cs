/*
 * Tests the main screen from end to end through App.Start and host command scripts. It covers the
 * loading counter and background music, sizing and clamping of the category and video rows, the
 * device file manager, and the scanning, adding, thumbnailing and playing of device videos. It
 * also covers downloading and streaming online videos served by a local Http server, and
 * YoutubeUrl's certificate callback. Helpers make unique names, a five-second MP4 header and a
 * fake video page. ScanDone waits for diskManager to empty its folder list before a test reads
 * katagoriLink's lists. Tests that write files remove them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class MainScreenTests
{
    /// <summary>
    /// "ms" plus ten hex digits of a fresh GUID, so folders and categories from different runs do
    /// not collide.
    /// </summary>
    static string New() { return "ms" + Guid.NewGuid().ToString("N").Substring(0, 10); }

    /// <summary>An MP4 header whose mvhd box gives 5 seconds.</summary>
    static byte[] Mp4()
    {
        var b = new byte[40];
        Encoding.ASCII.GetBytes("mvhd").CopyTo(b, 4);
        b[23] = 1;
        b[27] = 5;
        return b;
    }

    /// <summary>
    /// Directories are deleted with their contents; any other path goes to File.Delete.
    /// </summary>
    static void Remove(params string[] paths)
    {
        foreach (var p in paths)
            if (Directory.Exists(p)) Directory.Delete(p, true);
            else File.Delete(p);
    }

    /// <summary>
    /// Reads each row's Text child in child order; a row without one would throw.
    /// </summary>
    static string[] Texts(string panel)
    {
        return GameObject.Find(panel).transform.Cast<Transform>().Select(t => t.Find("Text").GetComponent<Text>().text).ToArray();
    }

    /// <summary>
    /// katagoriLink holds parallel lists (link, judul, TypeSave, Kategorylink) that share one index
    /// per video.
    /// </summary>
    static katagoriLink Links() { return App.Get<katagoriLink>("MainSrc"); }

    /// <summary>
    /// One frame lets start code run, the wait ends when diskManager's folder list is empty, and
    /// one more frame lets the UI show the scan's result.
    /// </summary>
    static void ScanDone(Host host)
    {
        host.Frames(1);
        host.Until(() => App.Get<diskManager>("MainSrc").folder.Count == 0, 3000);
        host.Frames(1);
    }

    [Fact]
    public void LoadingCountsToHundredThenMusicPlaysUnlessOffOrRemote()
    {
        // Cases: music on gives play, music off gives silence, and music on in remote mode gives
        // silence.
        foreach (var (music, remote, plays) in new[] { (1, 0, true), (0, 0, false), (1, 1, false) })
        {
            var host = App.Start(() => { PlayerPrefs.SetInt("enablemusic", music); PlayerPrefs.SetInt("remote", remote); });
            var percent = App.Get<Text>("loadtext");
            var shown = new List<string>();
            // Samples the label once per frame until the loading object is gone.
            while (GameObject.Find("loading") != null)
            {
                host.Frames(1);
                shown.Add(percent.text);
            }
            // Distinct keeps first appearances in order, so the counter must show every value from
            // 1% to 100% in rising order with none skipped.
            Assert.Equal(Enumerable.Range(1, 100).Select(i => i + "%"), shown.Distinct());
            var bgm = GameObject.Find("MainSrc").GetComponent<AudioSource>();
            // The music source may be absent, so null counts as not playing.
            Assert.Equal(plays, bgm != null && bgm.isPlaying && bgm.clip.name == "bgmcut");
        }
    }

    [Fact]
    public void CategoryAndVideoRowsAreSizedAndKeepTheirOffsetsInRange()
    {
        var host = App.Start(() =>
        {
            // Six categories A to F and four online videos, three in A and one in B; the links
            // point at an unused local port.
            App.Videos("A\nB\nC\nD\nE\nF", "http://127.0.0.1:1/a\nhttp://127.0.0.1:1/b\nhttp://127.0.0.1:1/c\nhttp://127.0.0.1:1/d", "a\nb\nc\nd", "1\n1\n1\n1", "A\nA\nA\nB");
        });
        ScanDone(host);
        var menu = App.Get<RectTransform>("PanelMenu");
        var video = App.Get<RectTransform>("PanelVideo");
        Assert.Equal((180f, 200f), (App.Get<GridLayoutGroup>("PanelMenu").cellSize.x, App.Get<GridLayoutGroup>("PanelMenu").cellSize.y));
        Assert.Equal((480f, 300f), (App.Get<GridLayoutGroup>("PanelVideo").cellSize.x, App.Get<GridLayoutGroup>("PanelVideo").cellSize.y));
        // Pushes both rows far past their left end so the clamp has to act.
        menu.offsetMin = new Vector2(-100000, 0);
        video.offsetMin = new Vector2(-100000, 0);
        host.Frames(1);
        // Four menu tiles fit, and each extra tile adds 200 of travel; with six tiles the limit is
        // -400. The three videos of A allow -500.
        Assert.Equal(-200 * (menu.childCount - 4), menu.offsetMin.x);
        Assert.Equal(-500, video.offsetMin.x);
        // Positive offsets clamp back to 0.
        menu.offsetMin = video.offsetMin = new Vector2(50, 0);
        host.Frames(1);
        Assert.Equal((0f, 0f), (menu.offsetMin.x, video.offsetMin.x));
        // Choosing another category resets the scrolled video row to its start.
        video.offsetMin = new Vector2(-300, 0);
        host.Run("click PanelMenu/1", "frames 1");
        Assert.Equal(0, video.offsetMin.x);
    }

    [Fact]
    public void FileManagerListsDrivesFoldersAndVideosGoesBackAndSearches()
    {
        string id = New(), dir = "/mnt/sdcard/" + id;
        Directory.CreateDirectory(dir + "/extra");
        // All three files get MP4 bytes, so only the extension decides what the manager lists.
        foreach (var name in new[] { "clip.mp4", "film.webm", "notes.txt" }) File.WriteAllBytes(dir + "/" + name, Mp4());
        try
        {
            var host = App.Start();
            host.Run("frames 1", "click addvideo");
            // Drive roots in the order the manager checks them; only those that exist are
            // expected.
            var drives = new[] { "/mnt/sdcard", "/mnt/extSdCard", "/storage/extSdCard", "/storage/sdcard1", "/storage/usbcard", "/storage/sdcard0" };
            Assert.Equal(drives.Where(Directory.Exists), Texts("PanelDisk"));
            host.Run("click PanelFile/" + Array.IndexOf(Texts("PanelFile"), id));
            // Sorting the folder first and the rest by name makes the check independent of listing
            // order; notes.txt must not appear.
            Assert.Equal(new[] { "extra", "clip.mp4", "film.webm" }, Texts("PanelFile").OrderBy(t => t != "extra").ThenBy(t => t));
            // A folder row has no icon sprite, and a video row shows icon3.
            Assert.Null(App.Get<Image>("PanelFile/0/icn").sprite);
            Assert.Equal("icon3", App.Get<Image>("PanelFile/1/icn").sprite.name);
            // Opening extra, going back and opening it again must land in extra, which Currselect
            // shows.
            host.Run("click PanelFile/0", "click back", "click PanelFile/0");
            Assert.Equal(dir + "/extra", App.Get<Text>("Currselect").text);
            host.Run("click back");
            Assert.Equal(dir, App.Get<Text>("Currselect").text);
            // "LIP" matches clip.mp4 regardless of case, and film.webm drops out.
            host.Run("type search LIP", "frames 1");
            Assert.Equal(new[] { "clip.mp4" }, Texts("PanelFile"));
            // Back clears the search, and all three entries return.
            host.Run("click back");
            Assert.Equal(3, Texts("PanelFile").Length);
            // From the drive list, reopening the folder and then extra and going back must again
            // show the test folder.
            host.Run("click back", "click back", "click back");
            host.Run("click PanelFile/" + Array.IndexOf(Texts("PanelFile"), id), "click PanelFile/0", "click back");
            Assert.Equal(dir, App.Get<Text>("Currselect").text);
        }
        finally { Remove(dir); }
    }

    [Fact]
    public void TappedDeviceVideoJoinsTheCategoryShownOnceAndStays()
    {
        string id = New(), dir = "/mnt/sdcard/" + id, file = dir + "/" + id + ".mp4";
        string data = Path.Combine(Path.GetTempPath(), id);
        try
        {
            // The category pref is unique to this run, and the data folder under temp is reused by
            // the restart below.
            var host = App.Start(() => PlayerPrefs.SetString("Kategori", "Kids" + id), data);
            ScanDone(host);
            // The file is written after the start scan, so only the tap can add it.
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(file, Mp4());
            host.Run("click addvideo", "click PanelDisk/0");
            host.Run("click PanelFile/" + Array.IndexOf(Texts("PanelFile"), id), "click PanelFile/0");
            var links = Links();
            int i = links.link.IndexOf(file);
            // The title is the file name without its extension, the type is "0", and the category
            // is the one shown.
            Assert.Equal((id, "0", "Kids" + id), (links.judul[i], links.TypeSave[i], links.Kategorylink[i]));
            Assert.Null(GameObject.Find("filemanager"));
            Assert.Equal(id, App.Get<Text>("PanelVideo/0/text").text);
            // Tapping the same file again must not add a second entry.
            host.Run("click addvideo", "click PanelFile/0");
            Assert.Single(links.link, file);
            // A restart on the same data folder must still list the video.
            App.Start(data: data).Frames(2);
            Assert.Equal(id, App.Get<Text>("PanelVideo/0/text").text);
        }
        finally { Remove(dir, data); }
    }

    [Fact]
    public void StartScanFilesDeviceVideosUnderTheirTopFolderOutsideDownloads()
    {
        // Files under GardevoVideo are the app's downloads and must be left out of the scan.
        string id = New(), dir = "/mnt/sdcard/" + id, downloads = "/mnt/sdcard/GardevoVideo/" + id;
        Directory.CreateDirectory(dir + "/x/y");
        Directory.CreateDirectory(downloads);
        File.WriteAllBytes(dir + "/a.mp4", Mp4());
        File.WriteAllBytes(dir + "/x/y/b.mpg", Mp4());
        File.WriteAllBytes(downloads + "/c.mp4", Mp4());
        try
        {
            // A different category pref, so category id can only come from the scan.
            var host = App.Start(() => PlayerPrefs.SetString("Kategori", id + "s"));
            ScanDone(host);
            var links = Links();
            // Both files, including the nested .mpg, get the name of the top folder under
            // /mnt/sdcard as their category.
            foreach (var (title, file) in new[] { ("a", dir + "/a.mp4"), ("b", dir + "/x/y/b.mpg") })
            {
                int i = links.link.IndexOf(file);
                Assert.Equal((title, "0", id), (links.judul[i], links.TypeSave[i], links.Kategorylink[i]));
            }
            Assert.DoesNotContain(links.link, l => l.Contains(downloads));
            Assert.Contains(id, Texts("PanelMenu"));
            // The scan's result is also written back to the Kategori and link prefs.
            Assert.Contains(id, PlayerPrefs.GetString("Kategori").Split('\n'));
            Assert.Contains(dir + "/x/y/b.mpg", PlayerPrefs.GetString("link").Split('\n'));
        }
        finally { Remove(dir, downloads); }
    }

    [Fact]
    public void DeviceVideoTileMakesItsThumbnailOnceAndShowsItAfterRestart()
    {
        string id = New(), dir = "/mnt/sdcard/" + id, file = dir + "/" + id + ".mp4";
        string data = Path.Combine(Path.GetTempPath(), id);
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(file, Mp4());
        Action prefs = () =>
        {
            App.Videos(id, file, id, "0", id);
        };
        try
        {
            var host = App.Start(prefs, data);
            host.Frames(2);
            // The tile plays the video muted while it shows the placeholder "video" texture.
            var player = App.Get<VideoPlayer>("PanelVideo/0");
            host.Until(() => player.isPlaying);
            Assert.True(App.Get<AudioSource>("PanelVideo/0").mute);
            Assert.Equal("video", App.Get<RawImage>("PanelVideo/0/tnbl").texture.name);
            // Once the jpg thumbnail is shown, the player has stopped past its first frame.
            host.Until(() => App.Get<RawImage>("PanelVideo/0/tnbl").texture.name == id + ".jpg");
            Assert.True(player.frame > 1 && !player.isPlaying);
            Assert.True(File.Exists(data + "/tnbl/" + id + ".jpg"));
            // The restart passes no prefs callback and uses the same data folder, so the stored
            // thumbnail is loaded without playing the video.
            host = App.Start(null, data);
            host.Frames(2);
            host.Until(() => App.Get<RawImage>("PanelVideo/0/tnbl").texture?.name == id + ".jpg");
            Assert.False(App.Get<VideoPlayer>("PanelVideo/0").isPlaying);
        }
        finally { Remove(dir, data); }
    }

    [Fact]
    public void DeviceVideoTapPlaysItWithTheCategorysExistingFilesNext()
    {
        string id = New(), dir = "/mnt/sdcard/" + id;
        // gone.mp4 is never written, so the next list must drop it.
        string[] files = { dir + "/a.mp4", dir + "/b.mp4", dir + "/gone.mp4" };
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(files[0], Mp4());
        File.WriteAllBytes(files[1], Mp4());
        try
        {
            var host = App.Start(() =>
            {
                App.Videos(id, string.Join("\n", files), "a\nb\ngone", "0\n0\n0", id + "\n" + id + "\n" + id);
            });
            // Taps the tile for b, the second video.
            host.Run("frames 2", "click PanelVideo/1", "frames 1");
            Assert.StartsWith("PlayerScene", Host.Screen());
            Assert.Equal("file://" + files[1], App.Get<Youtube_Extraktor>("MainSrc").videoPlayer.url);
            // The next list keeps the category's existing files in order, not only those after the
            // tapped one.
            Assert.Equal(files.Take(2), App.Get<videotemp>("dont").linkNext);
        }
        finally { Remove(dir); }
    }

    /// <summary>A video page whose stream list holds the percent-encoded MP4 URL.</summary>
    static byte[] Page(string mp4)
    {
        return Encoding.UTF8.GetBytes("{\"s\":\"url=" + Uri.EscapeDataString(mp4 + "?mime=video/mp4") + "\\u0026tags=\\u0026\"}");
    }

    [Fact]
    public void ParentDownloadsOnlineVideoThenPlaysItAndChildStreamsOnlyWithStreamMode()
    {
        // The path is written with the double slash the app uses when it builds it.
        string id = New(), saved = "/mnt/sdcard//GardevoVideo/" + id + ".mp4";
        using (var http = new Http())
        {
            // /ok points at a served MP4, and /bad points at a path the server does not have.
            http.files["/ok"] = Page(http.root + "v.mp4");
            http.files["/bad"] = Page(http.root + "missing.mp4");
            http.files["/v.mp4"] = Mp4();
            Action prefs = () =>
            {
                // Two online videos (type 1) in category K, titled id and id + "x".
                App.Videos("K", http.root + "ok\n" + http.root + "bad", id + "\n" + id + "x", "1\n1", "K\nK");
            };
            try
            {
                var host = App.Start(prefs);
                host.Run("frames 2", "click en", "click PanelVideo/0");
                Assert.Equal("download", App.Get<Image>("PanelVideo/0/download").sprite.name);
                // With hold reset the download stalls at half, and setting it again lets it
                // finish.
                http.hold.Reset();
                host.Until(() => App.Get<Text>("PanelVideo/0/text").text == "50 %");
                // A tap during the download raises the wait overlay instead of starting a second
                // download.
                host.Run("click PanelVideo/1");
                Assert.Equal(("info", "Wait until Loading is complete"), (App.Get<Text>("Title").text, App.Get<Text>("Conten").text));
                http.hold.Set();
                // Waits for the file to appear and for donttouch, the busy flag, to clear.
                host.Until(() => File.Exists(saved) && !Links().donttouch);
                Assert.Equal(Mp4(), File.ReadAllBytes(saved));
                host.Run("click closeoverlay", "click PanelVideo/1");
                host.Until(() => GameObject.Find("Overlay") != null);
                // The bad link ends in the save-error overlay.
                Assert.Equal("Error !!! Cant Save official video", App.Get<Text>("Conten").text);
                // The downloaded video now plays from the local file.
                host.Run("click PanelVideo/0", "frames 1");
                Assert.Equal("file://" + saved, App.Get<Youtube_Extraktor>("MainSrc").videoPlayer.url);

                // As a child, a tap on an online video starts nothing until streamMode is on and
                // the network is reachable.
                host = App.Start(() => { prefs(); PlayerPrefs.SetInt("isparent", 0); });
                host.Run("frames 2", "click PanelVideo/1", "frames 3");
                Assert.False(Links().donttouch);
                Links().streamMode = true;
                host.Run("net off", "frames 1", "click PanelVideo/1", "frames 3");
                Assert.False(Links().donttouch);
                host.Run("net on", "frames 1", "click PanelVideo/1");
                host.Until(() => Host.Screen().StartsWith("PlayerScene"));
                host.Frames(1);
                // Streaming plays the URL taken from the page, mime hint included, even though
                // that file does not exist.
                Assert.Equal(http.root + "missing.mp4?mime=video/mp4", App.Get<Youtube_Extraktor>("MainSrc").videoPlayer.url);
            }
            finally
            {
                // "net off" changes reachability for the whole app, so it is restored for later
                // tests.
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                Remove(saved);
            }
        }
    }

    [Fact]
    public void CertificateRulePassesOnlyChainsWithNoOrUnknownRevocationErrors()
    {
        // Every call passes the same self-signed certificate and differs only in the chain and the
        // reported errors.
        var rule = new YoutubeUrl();
        using (var key = RSA.Create(2048))
        {
            var cert = new CertificateRequest("CN=x", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddDays(1));
            var chain = new X509Chain();
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.Build(cert);
            // With no errors the certificate is accepted, and a name mismatch is refused.
            Assert.True(rule.MyRemoteCertificateValidationCallback(null, cert, null, SslPolicyErrors.None));
            Assert.False(rule.MyRemoteCertificateValidationCallback(null, cert, null, SslPolicyErrors.RemoteCertificateNameMismatch));
            // Chain errors are refused whether the chain is null, empty or built; the built chain
            // of a self-signed certificate has an untrusted-root status, not only revocation
            // problems.
            Assert.False(rule.MyRemoteCertificateValidationCallback(null, cert, null, SslPolicyErrors.RemoteCertificateChainErrors));
            Assert.False(rule.MyRemoteCertificateValidationCallback(null, cert, new X509Chain(), SslPolicyErrors.RemoteCertificateChainErrors));
            Assert.False(rule.MyRemoteCertificateValidationCallback(null, cert, chain, SslPolicyErrors.RemoteCertificateChainErrors));
        }
    }
}
