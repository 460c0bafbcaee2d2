/*
 * Browses device storage for video files and records chosen or discovered ones in the katagoriLink
 * component on the same GameObject. AllDisk probes a fixed list of mount paths and makes a button
 * for each one that exists. CallDirFile lists a folder's subfolders and video files as buttons and
 * pushes the visited path onto lastdisk so back can step out again; CallDirFileSpesifik does the
 * same, filtered by the search text. Picking a file appends it to katagoriLink's parallel lists
 * under the current category page. find fills the folder queue, and Update drains it one folder
 * per frame, registering each video it finds under its top-level folder name.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class diskManager : MonoBehaviour
{
    public GameObject PanelDisk;
    public GameObject PanelFile;
    public InputField mysearch;
    /// <summary>
    /// Path of the folder being browsed; Update passes it to the search so results come from this
    /// folder.
    /// </summary>
    public string CurrrentSelected = string.Empty;
    /// <summary>
    /// Mount paths found by AllDisk, in the order of its fixed list; Start and back open Disk[0],
    /// so at least one mount must exist or that index throws.
    /// </summary>
    public List<string> Disk = new List<string>();
    public Text Currselect;
    /// <summary>
    /// Names of the entries shown by the last listing call, rebuilt on each call.
    /// </summary>
    public List<string> AllOpen = new List<string>();
    public Sprite[] sprites;
    /// <summary>
    /// Last search string that was run; Update compares against it so a finished search is not run
    /// again every frame.
    /// </summary>
    public string text = string.Empty;
    private string inputText = string.Empty;
    private TouchScreenKeyboard touchScreenKeyboard;
    /// <summary>
    /// Navigation history; each listing call appends its path unless fromback is set, and back pops
    /// from the end.
    /// </summary>
    public List<string> lastdisk = new List<string>();
    /// <summary>
    /// When true, the next listing call skips adding its path to lastdisk; that call then resets
    /// it.
    /// </summary>
    public bool fromback;

    /// <summary>
    /// Breadth-first work queue of folder paths; Update takes one from the front each frame, and
    /// findfirstfolder appends that folder's subfolders at the end.
    /// </summary>
    public List<string> folder = new List<string>();
    public List<string> file = new List<string>();
    private bool findonce;

    // Use this for initialization
    void Start()
    {
        // The keyboard is opened and hidden straight away; Update only reads its done flag to
        // decide when a search was submitted.
        touchScreenKeyboard = TouchScreenKeyboard.Open(inputText, TouchScreenKeyboardType.Default);
        touchScreenKeyboard.active = false;

        AllDisk();
        CallDirFile(Disk[0]);
    }

    // Update is called once per frame
    void Update()
    {
        // Runs a search only when the field is non-empty, the keyboard reports done, and the text
        // differs from the last search. Without the last check, the same listing would be rebuilt
        // every frame.
        if (mysearch.text != string.Empty && touchScreenKeyboard.done && mysearch.text != text)
        {
            text = mysearch.text;
            CallDirFileSpesifik(CurrrentSelected, mysearch.text);
        }

        // Processes one queued folder per frame, which spreads a full scan over many frames.
        // Subfolders are queued before the front is removed; they go to the end, so index 0 is
        // still the folder just handled.
        if (folder.Count > 0)
        {
            findfirstfolder(folder[0]);
            findfirstfile(folder[0]);

            folder.RemoveAt(0);
        }
    }

    private string last = string.Empty;

    /// <summary>
    /// Steps back through lastdisk. For example, with [A, B, C] it lists B and leaves [A, B]. With
    /// a single entry it rebuilds the disk buttons, shows Disk[0] and leaves the history empty.
    /// With no entries it does nothing.
    /// </summary>
    public void back()
    {
        // Set before calling CallDirFile so the target folder is not pushed back onto the history
        // it is being popped from.
        fromback = true;

        if (lastdisk.Count > 1)
        {
            CallDirFile(lastdisk[lastdisk.Count - 2]);
            lastdisk.RemoveAt(lastdisk.Count - 1);
        }
        else
        {
            if (lastdisk.Count > 0)
            {
                AllDisk();
                CallDirFile(Disk[0]);
                lastdisk.RemoveAt(0);
            }
        }
        // Also covers the empty-history case, where no listing call ran to reset the flag.
        fromback = false;
    }

    private string getslash()
    {
        // Used both as a path joiner and, through its first character, as the separator for Split.
        return "/";
    }

    /// <summary>
    /// Destroys the old disk buttons and clears Disk, then adds a button for each listed mount that
    /// exists and asks AutoGroup to lay them out.
    /// </summary>
    public void AllDisk()
    {
        foreach (Transform obj in PanelDisk.transform)
            Destroy(obj.gameObject);
        Disk.Clear();

        string[] allDrive = new string[] { "/mnt/sdcard", "/mnt/extSdCard", "/storage/extSdCard", "/storage/sdcard1", "/storage/usbcard", "/storage/sdcard0" };

        for (int i = 0; i < allDrive.Length; i++)
        {
            if (Directory.Exists(allDrive[i]))
            {
                Disk.Add(allDrive[i]);

                GameObject panel = Instantiate(Resources.Load("Button/Disk"), this.transform.position, this.transform.rotation) as GameObject;
                panel.transform.SetParent(PanelDisk.transform, false);
                panel.transform.FindChild("Text").GetComponent<Text>().text = allDrive[i];
                panel.GetComponent<AllId>().curId = allDrive[i];

                // panel is declared inside the loop, so each click handler captures its own button
                // and opens that button's stored mount path.
                panel.GetComponent<Button>().onClick.AddListener(
               () =>
               {
                   this.gameObject.GetComponent<soundManager>().playsoundClick();
                   CurrrentSelected = panel.GetComponent<AllId>().curId;
                   CallDirFile(panel.GetComponent<AllId>().curId);
               });
            }
        }

        PanelDisk.GetComponent<AutoGroup>().generateButton();
    }

    /// <summary>
    /// Seeds the scan queue with the top-level subfolders of each existing mount; Update then walks
    /// the rest. Video files lying directly in a mount root are not scanned, because only queued
    /// folders reach findfirstfile.
    /// </summary>
    public void find()
    {
        string[] allDrive = new string[] { "/mnt/sdcard", "/mnt/extSdCard", "/storage/extSdCard", "/storage/sdcard1", "/storage/usbcard", "/storage/sdcard0" };
        for (int i = 0; i < allDrive.Length; i++)
        {
            if (Directory.Exists(allDrive[i]))
            {
                findfirstfolder(allDrive[i]);
            }
        }
    }

    /// <summary>
    /// Appends each subfolder's path string to the folder queue. The exclusion tests look at the
    /// whole path, so a "$" anywhere in a parent name also skips that subfolder.
    /// </summary>
    private void findfirstfolder(string Path)
    {
        findonce = true;
        if (Directory.Exists(Path))
        {
            var _dirInfo = new DirectoryInfo(Path);
            DirectoryInfo[] AllFolder = _dirInfo.GetDirectories();
          
            foreach (DirectoryInfo dInfo in AllFolder)
            {
                string DirName = dInfo.ToString();
                if (!DirName.Contains("$") && !DirName.Contains("System Volume") && !DirName.Contains("GardevoVideo"))
                {
                    folder.Add(DirName);
                }
            }
            findonce = false;
        }
    }

    /// <summary>
    /// Registers each video file in Path with katagoriLink. The file's category is the first folder
    /// below the mount, and the file is skipped when any stored link already contains its path.
    /// </summary>
    private void findfirstfile(string Path)
    {
        if (Directory.Exists(Path))
        {
            var _dirInfo = new DirectoryInfo(Path);
            FileInfo[] AllFiles = _dirInfo.GetFiles();

            foreach (FileInfo d in AllFiles)
            {
                string DirName = d.Name;
                // Lower-casing makes the extension test case-insensitive, so "Clip.MP4" matches.
                if (DirName.ToLower().EndsWith(".mp4")
                  || DirName.ToLower().EndsWith(".mpg")
                  || DirName.ToLower().EndsWith(".mpeg")
                  || DirName.ToLower().EndsWith(".webm")
                  || DirName.ToLower().EndsWith(".ogv")
                  || DirName.ToLower().EndsWith(".vp8"))
                {
                    string url = Path + getslash() + DirName;

                    // Every listed mount has two segments, so index 3 is the first folder under
                    // the mount. For example, "/storage/sdcard0/Movies/Action/a.mp4" splits into
                    // "", "storage", "sdcard0", "Movies", … and the category is "Movies".
                    string[] title = url.Split(getslash()[0]);
                    bool same = false;
                    for (int j = 0; j < this.gameObject.GetComponent<katagoriLink>().Kategori.Count; j++)
                    {
                        if(this.gameObject.GetComponent<katagoriLink>().Kategori[j] == title[3])
                        {
                            same = true;
                        }
                    }

                    if (!same)
                    {
                        this.gameObject.GetComponent<katagoriLink>().Kategori.Add(title[3]);
                        last = title [1];
                    }

                    same = false;
                    // Substring test, not equality, so a stored link that merely contains url
                    // counts as a duplicate.
                    for (int j = 0; j < this.gameObject.GetComponent<katagoriLink>().link.Count; j++)
                    {
                        if(this.gameObject.GetComponent<katagoriLink>().link[j].Contains(url))
                        {
                            same = true;
                        }
                    }

                    if (!same)
                    {
                        // The four lists are appended together, one item each per file, so the
                        // same index refers to the same video in each list.
                        this.gameObject.GetComponent<katagoriLink>().TypeSave.Add(this.gameObject.GetComponent<katagoriLink>().fileku.ToString());
                        // Drops the last extension from the file name, for example "clip.mp4"
                        // becomes "clip". The extension check above guarantees a dot exists.
                        this.gameObject.GetComponent<katagoriLink>().judul.Add(title[title.Length - 1].Remove(title[title.Length - 1].LastIndexOf(".")));
                        this.gameObject.GetComponent<katagoriLink>().link.Add(url);     
                        this.gameObject.GetComponent<katagoriLink>().Kategorylink.Add(title [3]);
                                          
                        // Saves after each newly added file rather than once per folder.
                        this.gameObject.GetComponent<katagoriLink>().save();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds PanelFile for Path, folders first and then video files, and counts the buttons in j
    /// for AutoFolder's layout. If Path does not exist, the panel is left empty with a count of 0.
    /// </summary>
    public void CallDirFile(string Path)
    {
        if (!fromback)
            lastdisk.Add(Path);
        fromback = false;

        foreach (Transform obj in PanelFile.transform)
            Destroy(obj.gameObject);
        // Resets the panel's top-right offset to zero before the new buttons are laid out.
        PanelFile.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
        int j = 0;

        Currselect.text = Path;
        CurrrentSelected = Path;

        // File buttons use sprites[3], so the icon folder must hold at least four sprites; folder
        // buttons keep the prefab's own icon.
        sprites = Resources.LoadAll<Sprite>("image/icon");

        AllOpen.Clear();

        if (Directory.Exists(Path))
        {
            var _dirInfo = new DirectoryInfo(Path);
            DirectoryInfo[] AllFolder = _dirInfo.GetDirectories();
            FileInfo[] AllFiles = _dirInfo.GetFiles();

            for (int i = 0; i < AllFolder.Length; i++)
            {
                string DirName = AllFolder[i].ToString();
                // Unlike the scan, folders named GardevoVideo are still listed here.
                if (!DirName.Contains("$") && !DirName.Contains("System Volume"))
                {
                    AllOpen.Add(DirName);

                    GameObject panel = Instantiate(Resources.Load("Button/filespawn"), this.transform.position, this.transform.rotation) as GameObject;
                    panel.transform.SetParent(PanelFile.transform, false);

                    string[] title = DirName.Split(getslash()[0]);
                    panel.transform.Find("Text").GetComponent<Text>().text = title[title.Length - 1];
                    panel.GetComponent<AllId>().curId = DirName;

                    // Clicking a folder button recursively lists that folder, which also pushes it
                    // onto lastdisk.
                    panel.GetComponent<Button>().onClick.AddListener(
                   () =>
                   {
                       this.gameObject.GetComponent<soundManager>().playsoundClick();
                       CurrrentSelected = panel.GetComponent<AllId>().curId;
                       CallDirFile(panel.GetComponent<AllId>().curId);
                   });
                    j++;
                }
            }

            for (int i = 0; i < AllFiles.Length; i++)
            {
                string DirName = AllFiles[i].Name;
                if (DirName.ToLower().EndsWith(".mp4")
                  || DirName.ToLower().EndsWith(".mpg")
                  || DirName.ToLower().EndsWith(".mpeg")
                  || DirName.ToLower().EndsWith(".webm")
                  || DirName.ToLower().EndsWith(".ogv")
                  || DirName.ToLower().EndsWith(".vp8"))
                {
                    AllOpen.Add(DirName);

                    GameObject panel = Instantiate(Resources.Load("Button/filespawn"), this.transform.position, this.transform.rotation) as GameObject;
                    panel.transform.SetParent(PanelFile.transform, false);

                    // DirName here is a bare file name, so the split yields one element and the
                    // label is the whole name.
                    string[] title = DirName.Split(getslash()[0]);
                    panel.transform.Find("Text").GetComponent<Text>().text = title[title.Length - 1];
                    panel.transform.Find("icn").GetComponent<Image>().sprite = sprites[3];
                    panel.GetComponent<AllId>().curId = Path + getslash() + DirName;
                    string url = Path + getslash() + DirName;

                    // Adds the file under the category currently shown (Kategori[Page]) unless a
                    // case-insensitive equal link exists. It then saves, closes the file manager
                    // and reloads that category page, and it does all three even for a duplicate.
                    panel.GetComponent<Button>().onClick.AddListener(
                   () =>
                   {
                       this.gameObject.GetComponent<soundManager>().playsoundClick();
                       CurrrentSelected = panel.GetComponent<AllId>().curId;

                       bool same = false;
                       for (int k = 0; k < this.gameObject.GetComponent<katagoriLink>().link.Count; k++)
                       {
                           if (url.ToLower().Equals(this.gameObject.GetComponent<katagoriLink>().link[k].ToLower()))
                           {
                               same = true;
                           }
                       }

                       if (!same)
                       {
                           this.gameObject.GetComponent<katagoriLink>().TypeSave.Add(this.gameObject.GetComponent<katagoriLink>().fileku.ToString());
                           this.gameObject.GetComponent<katagoriLink>().judul.Add(title[title.Length - 1].Remove(title[title.Length - 1].LastIndexOf(".")));
                           this.gameObject.GetComponent<katagoriLink>().link.Add(url);
                           this.gameObject.GetComponent<katagoriLink>().Kategorylink.Add(this.gameObject.GetComponent<katagoriLink>().Kategori[this.gameObject.GetComponent<katagoriLink>().Page]);
                       }

                       this.gameObject.GetComponent<katagoriLink>().save();
                       this.gameObject.GetComponent<katagoriLink>().closefilemanager();
                       this.gameObject.GetComponent<katagoriLink>().getCategory(this.gameObject.GetComponent<katagoriLink>().Page);
                   });
                    j++;
                }
            }
        }
        // j equals the number of buttons created in this call.
        PanelFile.GetComponent<AutoFolder>().generateButton(j);
    }

    /// <summary>
    /// Same listing as CallDirFile, limited to the immediate children of Path whose names contain
    /// search, compared case-insensitively. For example, "cat" matches "Cats" and "cat.mp4". It
    /// does not change CurrrentSelected, and each search adds Path to lastdisk again.
    /// </summary>
    public void CallDirFileSpesifik(string Path, string search)
    {
        if (!fromback)
            lastdisk.Add(Path);
        fromback = false;

        foreach (Transform obj in PanelFile.transform)
            Destroy(obj.gameObject);
        PanelFile.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
        int j = 0;

        Currselect.text = Path;

        sprites = Resources.LoadAll<Sprite>("image/icon");

        AllOpen.Clear();

        if (Directory.Exists(Path))
        {
            var _dirInfo = new DirectoryInfo(Path);
            DirectoryInfo[] AllFolder = _dirInfo.GetDirectories();
            FileInfo[] AllFiles = _dirInfo.GetFiles();

            for (int i = 0; i < AllFolder.Length; i++)
            {
                string DirName = AllFolder[i].ToString();
                // Only "$" paths are excluded here; "System Volume" folders are shown if they
                // match.
                if (!DirName.Contains("$") && DirName.ToLower().Contains(search.ToLower()))
                {
                    AllOpen.Add(DirName);

                    GameObject panel = Instantiate(Resources.Load("Button/filespawn"), this.transform.position, this.transform.rotation) as GameObject;
                    panel.transform.SetParent(PanelFile.transform, false);

                    string[] title = DirName.Split(getslash()[0]);
                    panel.transform.Find("Text").GetComponent<Text>().text = title[title.Length - 1];
                    panel.GetComponent<AllId>().curId = DirName;

                    panel.GetComponent<Button>().onClick.AddListener(
                   () =>
                   {
                       this.gameObject.GetComponent<soundManager>().playsoundClick();
                       CurrrentSelected = panel.GetComponent<AllId>().curId;
                       CallDirFile(panel.GetComponent<AllId>().curId);
                   });
                    j++;
                }
            }

            for (int i = 0; i < AllFiles.Length; i++)
            {
                string DirName = AllFiles[i].Name;
                if (DirName.ToLower().EndsWith(".mp4")
                  || DirName.ToLower().EndsWith(".mpg")
                  || DirName.ToLower().EndsWith(".mpeg")
                  || DirName.ToLower().EndsWith(".webm")
                  || DirName.ToLower().EndsWith(".ogv")
                  || DirName.ToLower().EndsWith(".vp8"))
                {
                    // The name must be a video file and also contain the search text.
                    if (DirName.ToLower().Contains(search.ToLower()))
                    {
                        AllOpen.Add(DirName);

                        GameObject panel = Instantiate(Resources.Load("Button/filespawn"), this.transform.position, this.transform.rotation) as GameObject;
                        panel.transform.SetParent(PanelFile.transform, false);

                        string[] title = DirName.Split(getslash()[0]);
                        panel.transform.Find("Text").GetComponent<Text>().text = title[title.Length - 1];
                        panel.transform.Find("icn").GetComponent<Image>().sprite = sprites[3];
                        panel.GetComponent<AllId>().curId = Path + getslash() + DirName;
                        string url = Path + getslash() + DirName;

                        // Behaves like the file click in CallDirFile: add if new, then save, close
                        // the file manager and refresh the current category.
                        panel.GetComponent<Button>().onClick.AddListener(
                       () =>
                       {
                           this.gameObject.GetComponent<soundManager>().playsoundClick();
                           CurrrentSelected = panel.GetComponent<AllId>().curId;

                           bool same = false;
                           for (int k = 0; k < this.gameObject.GetComponent<katagoriLink>().link.Count; k++)
                           {
                               if (url.ToLower().Equals(this.gameObject.GetComponent<katagoriLink>().link[k].ToLower()))
                               {
                                   same = true;
                               }
                           }

                           if (!same)
                           {
                               this.gameObject.GetComponent<katagoriLink>().TypeSave.Add(this.gameObject.GetComponent<katagoriLink>().fileku.ToString());
                               this.gameObject.GetComponent<katagoriLink>().judul.Add(title[title.Length - 1].Remove(title[title.Length - 1].LastIndexOf(".")));
                               this.gameObject.GetComponent<katagoriLink>().link.Add(url);
                               this.gameObject.GetComponent<katagoriLink>().Kategorylink.Add(this.gameObject.GetComponent<katagoriLink>().Kategori[this.gameObject.GetComponent<katagoriLink>().Page]);
                           }

                           this.gameObject.GetComponent<katagoriLink>().save();
                           this.gameObject.GetComponent<katagoriLink>().closefilemanager();
                           this.gameObject.GetComponent<katagoriLink>().getCategory(this.gameObject.GetComponent<katagoriLink>().Page);
                       });
                        j++;
                    }
                }
            }
        }
        // j counts only the matching entries that were given buttons.
        PanelFile.GetComponent<AutoFolder>().generateButton(j);
    }
}
