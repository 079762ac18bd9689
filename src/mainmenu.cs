/*
 * Runs the main menu. Start caches components, forces landscape orientation, sets Time.timeScale
 * to 1 and hides the exit and rate canvases. Opening either overlay disables the four menu Button
 * components so they stop taking clicks, and back or Nopressed enables them again. triggerAudio
 * switches the global volume between 0 and 1 and swaps the volume button's sprite, loaded from
 * Resources. Releasing Escape opens the rate window, and play loads the purchase scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class mainmenu : MonoBehaviour {
	public Canvas exitwind;
	public Canvas ratewind;
	public Button playbtn;
	public Button morebtn;
	public Button ratebtn;
	public Button exitbtn;
    public Button volumeBtn;
	public AudioClip sound_touch;
	private AudioSource audio;
	private AudioClip defaultClip;
    public allAds AllAdsObj;

	void Start () {
        // FindObjectOfType returns null when no allAds object is in the scene.
        AllAdsObj = FindObjectOfType(typeof(allAds)) as allAds;
       audio = GetComponent<AudioSource>();
		audio.volume = 1f;
		defaultClip = audio.clip;
        exitwind = exitwind.GetComponent<Canvas> ();
		ratewind = ratewind.GetComponent<Canvas> ();
		Screen.orientation = ScreenOrientation.Landscape;
		// timeScale is global and survives scene loads, so a value of 0 set elsewhere would
		// otherwise carry into the menu.
		Time.timeScale = 1;
        volumeBtn = volumeBtn.GetComponent<Button>();
        playbtn = playbtn.GetComponent<Button>();
		morebtn = morebtn.GetComponent<Button>();
		ratebtn = ratebtn.GetComponent<Button>();
		exitbtn = exitbtn.GetComponent<Button>();
		exitwind.enabled = false;
		ratewind.enabled = false;
    }
    void Play_ButtonClickSound()
    {
        AudioSource.PlayClipAtPoint(sound_touch, transform.position);
    }
    IEnumerator waitSeconds()
    {
        yield return new WaitForSeconds(0.1f);
        audio.clip = defaultClip;
        audio.loop = true;
        audio.Play();
    }
    public void triggerAudio()
    {
        // Any volume above 0 counts as on, so one press mutes. The sprites "off" and "on" must sit
        // in a Resources folder, or Load returns null.
        if (AudioListener.volume>0)
        {
            AudioListener.volume = 0;
            volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("off");
        }        
        else
        {
            AudioListener.volume = 1;
            volumeBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("on");
        }
    }
    public void play () {
        Play_ButtonClickSound();
        Application.LoadLevel("InAppurchase");
	}
	/// <summary>
	/// Hides the exit window so that only the rate window shows while the menu buttons are
	/// disabled.
	/// </summary>
	public void ratewind1(){
		ratewind.enabled = true;
		exitwind.enabled = false;
		playbtn.enabled = false;
		exitbtn.enabled = false;
		ratebtn.enabled = false;
		morebtn.enabled = false;
	}
	public void rateUrl(){           
        Play_ButtonClickSound();
        // The market scheme opens the store app; the package name comes from the static
        // allAds.PACKAGE_NAME.
        Application.OpenURL("market://details?id=" + allAds.PACKAGE_NAME);
    }
	public void moregames(){
        Play_ButtonClickSound();
        Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	public void exit(){
        Play_ButtonClickSound();
        exitwind.enabled = true;
		playbtn.enabled = false;
		exitbtn.enabled = false;
		ratebtn.enabled = false;
		morebtn.enabled = false;
	}
	public void yespressed(){
        Play_ButtonClickSound();
        Application.Quit();
	}
	public void Nopressed(){
        Play_ButtonClickSound();
        exitwind.enabled = false;
		playbtn.enabled = true;
		exitbtn.enabled = true;
		ratebtn.enabled = true;
		morebtn.enabled = true;
	}
	public void back(){
        Play_ButtonClickSound();
        exitwind.enabled = false;
		ratewind.enabled = false;
		playbtn.enabled = true;
		exitbtn.enabled = true;
		ratebtn.enabled = true;
		morebtn.enabled = true;
	}
	/// <summary>
	/// Switches from the rate window to the exit window; the menu buttons stay disabled as
	/// ratewind1 left them.
	/// </summary>
	public void later(){
        Play_ButtonClickSound();
        ratewind.enabled = false;
		exitwind.enabled = true;
	}

	void Update () {
		// GetKeyUp fires once per release, so each press opens the rate window only once.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			ratewind1();
		}
	}
}
