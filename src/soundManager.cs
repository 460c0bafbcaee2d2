/*
 * Plays click and background sounds on the same object as katagoriLink. Each AudioSource is
 * created on first use and reused afterwards, and every call reads katagoriLink's flags again to
 * decide whether to play.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class soundManager : MonoBehaviour {

	private AudioSource audioclick;
	private AudioSource audiobg;
	/// <summary>
	/// Each click gets a random pitch between 1 and 1.5, so repeated clicks vary. When enablemusic
	/// is off, a click that is still playing is stopped instead.
	/// </summary>
	public void playsoundClick(){
		if (gameObject.GetComponent<katagoriLink> ().enablemusic) {
			if (audioclick == null) {
				audioclick=gameObject.AddComponent<AudioSource> ();
				audioclick.clip=Resources.Load<AudioClip> ("sound/click");
				audioclick.playOnAwake = false;
				audioclick.pitch=UnityEngine.Random.Range(1f,1.5f);
				audioclick.Play ();
			} else {
				audioclick.pitch=UnityEngine.Random.Range(1f,1.5f);
				audioclick.Play ();
			}

		}else{
			if(audioclick != null){
				if(audioclick.isPlaying){
					audioclick.Stop();
				}
			}
		}
	}

	public void playbgm(){
		// Music also plays when remote is set, even with enablemusic off. The clip loops at half
		// volume, and calling Play on a source that is already playing restarts it.
		if (gameObject.GetComponent<katagoriLink> ().enablemusic|| gameObject.GetComponent<katagoriLink> ().remote) {
			if (audiobg == null) {
				audiobg=gameObject.AddComponent<AudioSource> ();
				audiobg.clip=Resources.Load<AudioClip> ("sound/bgmcut");
				audiobg.playOnAwake = false;
				audiobg.volume = 0.5f;
				audiobg.loop = true;
				audiobg.Play ();
			} else {

				audiobg.Play ();
			}

		}else{
			if(audiobg != null){
				if(audiobg.isPlaying){
					audiobg.Stop();
				}
			}
		}

	}
}
