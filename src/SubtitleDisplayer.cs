/*
 * Reads a subtitle file through WWW and parses it with SRTParser. Each frame it shows the block
 * for the VideoPlayer's current time, and it clears the text once no block matches. The new
 * StopAllCoroutines also blanks the text, so stopping never leaves a stale line on screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class SubtitleDisplayer : MonoBehaviour
{
    public GameObject subtitle;
    public Text text;

    public IEnumerator Begin(string path)
    {
        WWW www = new WWW(path);
        yield return www;
        SRTParser parser = new SRTParser(www.text);
        StopAllCoroutines();
        StartCoroutine(display(parser));
    }

    IEnumerator display(SRTParser parser)
    {
        SubtitleBlock block;
        while ((block = parser.GetForTime((float)GetComponent<VideoPlayer>().time)) != null)
        {
            text.text = block.Text;
            yield return null;
        }
        text.text = string.Empty;
    }

    public new void StopAllCoroutines()
    {
        base.StopAllCoroutines();
        text.text = string.Empty;
    }
}
