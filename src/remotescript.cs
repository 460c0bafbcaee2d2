/*
 * Turns remote commands into navigation on the big screen. UI buttons call the small setters, and
 * each one passes a fixed command string to setinput on the CreateServer component of the object
 * named dont. Every frame, Update checks that component's boadcast flag; if it is set, Update
 * tests recevied against the known commands in a fixed order, acts on the first match and clears
 * the flag. In MainScene the commands move the selection through the PanelMenu category tiles and
 * the PanelVideo video tiles, scrolling the panel and clicking the chosen tile's Button. In any
 * other scene they click named playback buttons or call Youtube_Extraktor on MainSrc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class remotescript : MonoBehaviour
{
	/// <summary>
	/// Position of the selected tile among PanelMenu's children; it wraps from the first tile to
	/// the last and back.
	/// </summary>
	public int indextmenu;
	/// <summary>
	/// Position of the highlighted tile among PanelVideo's children; it is reset to 0 whenever the
	/// category changes.
	/// </summary>
	public int indextvideo;
	/// <summary>
	/// Filled from PanelMenu's children only when a left or right command arrives, so it matches
	/// the panel at that moment.
	/// </summary>
	public List<GameObject> menu=new List<GameObject>();
	/// <summary>
	/// Refilled from PanelVideo's children at the end of every frame in MainScene, so vidlv, vidrg
	/// and entr use the tiles of the category last shown.
	/// </summary>
	public List<GameObject> video=new List<GameObject>();
	void Start ()
	{
		
	}
	/// <summary>
	/// These handlers only forward a command string; the action itself is taken in Update when a
	/// command is read back from recevied.
	/// </summary>
	public void setleft(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("left");
	}
	public void setright(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("right");
	}

	public void selectvideoleft(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("vidlv");
	}
	public void selectvideoright(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("vidrg");
	}

	public void enter(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("entr");
	}

	public void quit(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("quit");
	}

	public void pause(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("pas");
	}

	public void micme(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("mic");
	}

	public void lockme(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("loc");
	}

	public void nextvid(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("ncxv");
	}

	public void prevvid(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("prvd");
	}

	public void peoonce(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("reponceme");
	}

	public void backme(){
		GameObject.Find ("dont").GetComponent<CreateServer> ().setinput ("backme");
	}

	// Update is called once per frame
	void Update ()
	{
		// Nothing happens unless boadcast is set. Each branch below clears it after acting so a
		// command is handled once, and the final else clears it for input that matches nothing.
		if (GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast) {
			Scene currentScene = SceneManager.GetActiveScene();
			if (currentScene.name == "MainScene")
			{
				// Contains is tested branch by branch, so the first command that matches wins and
				// the others are ignored for this frame.
				if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("left")) {
					// Rebuilt here so the index wraps against the current number of category
					// tiles.
					menu.Clear();
					var panel = GameObject.Find ("PanelMenu");
					foreach (Transform item in panel.transform) {
						menu.Add(item.gameObject);
					}

					// Stepping left from tile 0 lands on the last tile.
					if (indextmenu > 0) {
						indextmenu--;
					} else {
						indextmenu = menu.Count-1;
					}
					// Tiles 0 to 3 fit without scrolling. From tile 4 on, the panel shifts left by
					// one cell plus spacing for each tile, counted from one. With a cell width of
					// 200 and spacing of 20, tile 5 gives (5 + 1) × 220 = 1320, so offsetMin.x
					// becomes -1320.
					if (indextmenu > 3) {
						var offset = (indextmenu + 1) * (panel.GetComponent<GridLayoutGroup> ().cellSize.x + panel.GetComponent<GridLayoutGroup> ().spacing.x);
						panel.GetComponent<RectTransform>().offsetMin = new Vector2(-offset, 0);
					} else {
						panel.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
					}
					// Copies timesecon into firsttime on katagoriLink just before the tile's click
					// is invoked, the same step taken before opening a video.
					GameObject.Find ("MainSrc").GetComponent<katagoriLink> ().firsttime = GameObject.Find ("MainSrc").GetComponent<katagoriLink> ().timesecon;
					// Invoking onClick runs the same handlers as a touch on that category tile.
					menu [indextmenu].GetComponent<Button> ().onClick.Invoke ();
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;
					// A new category starts with its first video highlighted.
					indextvideo = 0;
				}
				else if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("right")) {
					menu.Clear();
					var panel = GameObject.Find ("PanelMenu");
					foreach (Transform item in panel.transform) {
						menu.Add(item.gameObject);
					}
					// Stepping right from the last tile returns to tile 0, which also resets the
					// scroll offset.
					if (indextmenu < menu.Count-1) {
						indextmenu++;
					} else {
						indextmenu = 0;
					}
					if (indextmenu > 3) {
						var offset = (indextmenu + 1) * (panel.GetComponent<GridLayoutGroup> ().cellSize.x + panel.GetComponent<GridLayoutGroup> ().spacing.x);
						panel.GetComponent<RectTransform>().offsetMin = new Vector2(-offset, 0);
					} else {
						panel.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
					}
					GameObject.Find ("MainSrc").GetComponent<katagoriLink> ().firsttime = GameObject.Find ("MainSrc").GetComponent<katagoriLink> ().timesecon;
					menu [indextmenu].GetComponent<Button> ().onClick.Invoke ();
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;
					indextvideo = 0;
				}
				else if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("vidlv")) {
					var panel = GameObject.Find ("PanelVideo");

					if (indextvideo > 0) {
						indextvideo--;
					} else {
						indextvideo = video.Count-1;
					}
					// Unlike the menu, the video panel scrolls from the first tile on, with no
					// threshold and no +1. Tile 2 with a width of 200 and spacing of 20 shifts the
					// panel by 2 × 220 = 440.
					var offset = (indextvideo) * (panel.GetComponent<GridLayoutGroup> ().cellSize.x + panel.GetComponent<GridLayoutGroup> ().spacing.x);
					panel.GetComponent<RectTransform>().offsetMin = new Vector2(-offset, 0);
					// The selection is shown by colour only; no click is sent until entr arrives.
					setcolor (indextvideo);	
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;
				}
				else if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("vidrg")) {
					var panel = GameObject.Find ("PanelVideo");
					if (indextvideo < video.Count-1) {
						indextvideo++;
					} else {
						indextvideo = 0;
					}
					var offset = (indextvideo) * (panel.GetComponent<GridLayoutGroup> ().cellSize.x + panel.GetComponent<GridLayoutGroup> ().spacing.x);
					panel.GetComponent<RectTransform>().offsetMin = new Vector2(-offset, 0);
					setcolor (indextvideo);	
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;
				}
				else if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("entr")) {
					GameObject.Find ("MainSrc").GetComponent<katagoriLink> ().firsttime = GameObject.Find ("MainSrc").GetComponent<katagoriLink> ().timesecon;
					// Opens the highlighted video by clicking its tile.
					if (indextvideo >= 0 && indextvideo < video.Count)
						video [indextvideo].GetComponent<Button> ().onClick.Invoke ();
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;
				}
				else if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("quit")) {
					// Application.Quit has no effect in the Unity editor, so the flag is still
					// cleared after it.
					Application.Quit ();
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;
				}
				else {
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;
				}
			}
			else {
				// Outside MainScene the commands drive the player: they click buttons found by
				// name in the scene or call Youtube_Extraktor on MainSrc.
				if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("pas")) {
					// showhover is set before the play, mic and repeat clicks, but not for lock,
					// next, previous or back.
					GameObject.Find ("MainSrc").GetComponent<Youtube_Extraktor> ().showhover = true;
					GameObject.Find ("play").GetComponent<Button> ().onClick.Invoke ();	
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;	
				}
				else if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("mic")) {
					GameObject.Find ("MainSrc").GetComponent<Youtube_Extraktor> ().showhover = true;
					GameObject.Find ("mic").GetComponent<Button> ().onClick.Invoke ();	
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;	
				}
				else if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("loc")) {
					GameObject.Find ("lock").GetComponent<Button> ().onClick.Invoke ();	
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;	
				}
				else if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("ncxv")) {
					GameObject.Find ("MainSrc").GetComponent<Youtube_Extraktor> ().playnextvideo ();	
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;	
				}
				else if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("prvd")) {
					GameObject.Find ("MainSrc").GetComponent<Youtube_Extraktor> ().playbackvideo ();	
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;	
				}
				else if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("reponceme")) {
					GameObject.Find ("MainSrc").GetComponent<Youtube_Extraktor> ().showhover = true;
					GameObject.Find ("repeat").GetComponent<Button> ().onClick.Invoke ();	
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;	
				}
				else if (GameObject.Find ("dont").GetComponent<CreateServer> ().recevied.Contains ("backme")) {
					GameObject.Find ("MainSrc").GetComponent<Youtube_Extraktor> ().stopvideo ();	
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;	
				}
				else {
					GameObject.Find ("dont").GetComponent<CreateServer> ().boadcast = false;
				}
			}





		}
		// Runs every frame in MainScene, whether or not a command arrived, so the list follows
		// tiles added or removed by a category change.
		if (SceneManager.GetActiveScene().name == "MainScene") {
			video.Clear ();
			var panel = GameObject.Find ("PanelVideo");
			foreach (Transform item in panel.transform) {
				video.Add(item.gameObject);
			}
		}

	}


	/// <summary>
	/// Tints the imagebtm child of the selected tile (105, 235, 225) and of every other tile (225,
	/// 225, 225), all at alpha 170, so exactly one tile stands out.
	/// </summary>
	void setcolor(int indext){
		for (int i = 0; i < video.Count; i++) {
			if (i == indext) {
				video [i].gameObject.transform.Find ("imagebtm").gameObject.GetComponent<Image> ().color = new Color32 (105, 235, 225, 170);
			} else {
				video [i].gameObject.transform.Find ("imagebtm").gameObject.GetComponent<Image> ().color = new Color32 (225, 225, 225, 170);
			}
		}
	}
}
