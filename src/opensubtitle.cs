/*
 * Browses storage for .srt subtitle files and hands the chosen one to SubtitleDisplayer. AllDisk
 * fills PanelFile with a button for each existing mount point, and clicking one calls CallDirFile.
 * CallDirFile rebuilds the panel with a Back button, one button per subfolder and one per .srt
 * file. lastdisk is a stack of visited folders whose last entry is the one shown, and fromback
 * keeps Back navigation from pushing again. After each rebuild AutoFolder.generateButton gets the
 * count of folder and file buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Networking;
public class opensubtitle : MonoBehaviour
{
	public GameObject PanelFile;
	public List<string> Disk = new List<string>();
	/// <summary>
	/// Holds full folder paths but bare .srt file names from the latest CallDirFile.
	/// </summary>
	public List<string> AllOpen = new List<string> ();
	public List<string> lastdisk = new List<string> ();
	public Sprite[] sprites;
	public bool fromback;
	void Start()
	{
		AllDisk();
	}

	string getslash() {
		return "/";
	}
	public void closesub()
	{
		gameObject.GetComponent<SubtitleDisplayer>().subtitle.SetActive(false);
	}
	public void AllDisk()
	{
		// Destroy takes effect at the end of the frame, so old and new buttons coexist until then.
		foreach (Transform child in PanelFile.transform)
			Destroy(child.gameObject);
		Disk.Clear();

		//android
		string[] path_files = { "/mnt/sdcard", "/mnt/extSdCard", "/storage/extSdCard", "/storage/sdcard1", "/storage/usbcard","/storage/sdcard0" };
		for (int i = 0; i < path_files.Length; i++)
		{
			if (Directory.Exists(path_files[i]))
			{
				
				Disk.Add(path_files[i]);
				GameObject panel = Instantiate(Resources.Load("Button/Disk"), transform.position, transform.rotation) as GameObject;
				panel.transform.SetParent(PanelFile.transform, false);
				panel.transform.FindChild("Text").GetComponent<Text>().text = path_files[i];
				panel.GetComponent<AllId>().curId = path_files[i];
				// Reading curId at click time avoids capturing the loop variable i, which would be
				// past the array's end by then.
				panel.GetComponent<Button>().onClick.AddListener(() => { CallDirFile(panel.GetComponent<AllId>().curId); });
			}
		}
	}

	public void CallDirFile(string Path)
	{
		

		foreach (Transform child in PanelFile.transform)
			Destroy(child.gameObject);

		// create back button
		GameObject naik = Instantiate(Resources.Load("Button/filespawn"), transform.position, transform.rotation) as GameObject;
		naik.transform.SetParent(PanelFile.transform, false);
		naik.transform.Find("Text").GetComponent<Text>().text = "Back";
		naik.transform.Find("icn").GetComponent<Image>().sprite = Resources.Load<Sprite> ("image/back");
		naik.GetComponent<Button>().onClick.AddListener(() => {
			fromback=true;
			// With lastdisk [A, A/B], Back shows A without pushing it and pops A/B, leaving [A];
			// with [A] it returns to the disk list and empties the stack.
			if(lastdisk.Count > 1) {
				CallDirFile (lastdisk[lastdisk.Count-2]);
				lastdisk.RemoveAt (lastdisk.Count - 1);
			}
			else if(lastdisk.Count > 0) {
					AllDisk();
					lastdisk.RemoveAt (0);
			}
			fromback = false;
		});
		if (!fromback) {
			lastdisk.Add (Path);
		}
			fromback = false;
		PanelFile.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
		int counter = 0;
		sprites = Resources.LoadAll<Sprite> ("image/icon");
		AllOpen.Clear();
		if (Directory.Exists(Path))
		{
			
			DirectoryInfo info = new DirectoryInfo(Path);
			DirectoryInfo[] dirInfo = info.GetDirectories();

			FileInfo[] datafile = info.GetFiles();

			for (int i = 0; i < dirInfo.Length; i++)
			{
				string curdir = dirInfo[i].ToString();
				// Skips folders whose path contains "$" or "System Volume".
				if (!curdir.Contains("$") && !curdir.Contains("System Volume"))
				{
					AllOpen.Add(curdir);
					GameObject panel = Instantiate(Resources.Load("Button/filespawn"), transform.position, transform.rotation) as GameObject;
					panel.transform.SetParent(PanelFile.transform, false);
					// The last slash-separated segment is the label; e.g. "/mnt/sdcard/Movies"
					// shows "Movies".
					string[] title = curdir.Split(getslash()[0]);

					panel.transform.Find("Text").GetComponent<Text>().text = title[title.Length - 1];

					panel.GetComponent<AllId>().curId = curdir;
					panel.GetComponent<Button>().onClick.AddListener(() => { 
						CallDirFile(panel.GetComponent<AllId>().curId); 
					});
					counter++;
				}

			}
			for (int i = 0; i < datafile.Length; i++)
			{
				string curdir = datafile[i].Name;
				// The match ignores case, so "Film.SRT" is listed too.
				if (curdir.ToLower ().EndsWith (".srt")) {
					AllOpen.Add (curdir);
					GameObject panel = Instantiate (Resources.Load ("Button/filespawn"), transform.position, transform.rotation) as GameObject;
					panel.transform.SetParent (PanelFile.transform, false);
					string[] title = curdir.Split (getslash()[0]);

					panel.transform.Find ("Text").GetComponent<Text> ().text = title [title.Length - 1];
					panel.transform.Find ("icn").GetComponent<Image> ().sprite =Resources.Load<Sprite>("image/subtile");
					

					panel.GetComponent<AllId> ().curId = Path+getslash()+curdir;
					
					// A fresh local per iteration, so each listener keeps its own file path.
					string url = Path+getslash()+curdir ;
						panel.GetComponent<Button> ().onClick.AddListener (() => {
						StartCoroutine (gameObject.GetComponent<SubtitleDisplayer> ().Begin (url));
							gameObject.GetComponent<SubtitleDisplayer> ().subtitle.SetActive (false);
						});

					counter++;
				}
			}
		}
		// counter excludes the Back button; a missing folder leaves it at 0.
		PanelFile.GetComponent<AutoFolder>().generateButton(counter);
	}
}
