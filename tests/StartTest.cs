/*
 * Starts the app with saved categories and videos, waits for loading to finish, then checks the
 * menu and one category's video list.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTest
{
    [Fact]
    public void MainSceneShowsSavedCategoriesAndTheirVideos()
    {
        var host = App.Start(() =>
        {
            App.Videos("Animals\nSongs", "http://127.0.0.1:1/a\nhttp://127.0.0.1:1/b", "Cats\nAbc song", "1\n1", "Animals\nSongs");
        });
        var percent = App.Get<Text>("loadtext");
        // Loading is done once the object named loading is gone, and the label must read 100%.
        host.Until(() => GameObject.Find("loading") == null);
        Assert.Equal("100%", percent.text);
        var screen = host.Run("screen");
        Assert.Matches("PanelMenu\n  kategori .*\n    Text \"Animals\"\n  kategori .*\n    Text \"Songs\"", screen);
        screen = host.Run("click PanelMenu/1", "screen");
        Assert.Contains("text \"Abc song\"", screen);
        Assert.DoesNotContain("Cats", screen);
    }
}
