using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host's scenes on a data folder of its own, the device's network on, no
/// headset and no text typed; frames run at once.</summary>
static class App
{
    public static Host Start(Action prefs = null, string data = null)
    {
        ThreadPool.SetMinThreads(8, 8); // a held test server blocks pool threads; loads must not queue behind it
        data = data ?? Path.Combine(Path.GetTempPath(), "vk-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = data;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Microphone.plugged.Clear();
        TouchScreenKeyboard.typed = false;
        prefs?.Invoke();
        return new Host(data) { realtime = false };
    }

    /// <summary>Runs frames until the condition holds, waiting a little for loads.</summary>
    public static void Until(this Host host, Func<bool> condition, int frames = 600)
    {
        for (int i = 0; i < frames && !condition(); i++)
        {
            host.Frames(1);
            Thread.Sleep(2);
        }
        Assert.True(condition());
    }

    /// <summary>Saves the category list and the videos' lists, each joined by new lines.</summary>
    public static void Videos(string categories, string links, string titles, string types, string videoCategories)
    {
        PlayerPrefs.SetString("Kategori", categories);
        PlayerPrefs.SetString("link", links);
        PlayerPrefs.SetString("judul", titles);
        PlayerPrefs.SetString("TypeSave", types);
        PlayerPrefs.SetString("Kategorylink", videoCategories);
    }

    public static T Get<T>(string path) { return Host.Find(path).GetComponent<T>(); }
}
