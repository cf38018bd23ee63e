/*
 * Holds four audio sources for the chi, peng, gang and hu calls and pauses all of them at start.
 * Each source has a play method and a check that tells whether it is still sounding.
 */
using UnityEngine;

public class audio_ctr : MonoBehaviour {
	public AudioSource g_chi;
	public AudioSource g_peng;
	public AudioSource g_gang;
	public AudioSource g_hu;
	// Use this for initialization
	void Start () {
		AudioSettings.Reset (AudioSettings.GetConfiguration ());
		g_chi.Pause ();
		g_peng.Pause ();
		g_gang.Pause ();
		g_hu.Pause ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void play_chi(){
		g_chi.Play ();
	}
	public bool isPlayChi(){
		return g_chi.isPlaying;
	}
	public void play_peng(){
		g_peng.Play ();
	}
	public bool isPlayPeng(){
		return g_peng.isPlaying;
	}
	public void play_gang(){
		g_gang.Play ();
	}
	public bool isPlayGang(){
		return g_gang.isPlaying;
	}
	public void play_hu(){
		g_hu.Play ();
	}
	public bool isPlayHu(){
		return g_hu.isPlaying;
	}
}
