/*
 * Drives a three-bike selection screen. nextteam and backteam step a shared static index, count,
 * and show one bike at a time, setting the price text and swapping the Buy and Play buttons from
 * unlock flags loaded from PlayerPrefs. bikeselect opens the buy confirmation canvas when
 * TotalScore covers the price, and otherwise the not-enough canvas. BUYCAR deducts the price and
 * stores the unlock; a finished rewarded ad stores the unlock without deducting, and a skipped or
 * failed ad writes the flag back to 0. Start must run before any button handler, because it resets
 * count and hides every bike but the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class inappurchase : MonoBehaviour
{
    public GameObject[] bikes;
    public Text score;
    public Text carprice;
    public Canvas buycar;
    public Canvas maincanvas, notEnoughscr;
    /// <summary>
    /// Static, so it outlives this component and scene loads; ChangeTexure uses it directly as a
    /// material index, so it has to stay inside that array's range.
    /// </summary>
    public static int count = 0;
    public Button buy, play;
    private string car1, car2, car3;
    /// <summary>
    /// Copies of the PlayerPrefs keys car1..car3: 1 means unlocked, and 0, which GetInt also
    /// returns for a missing key, means locked.
    /// </summary>
    private int purchasedcar1, purchasedcar2, purchasedcar3;
    public AudioClip sound_touch;
    private AudioClip defaultClip;
    private AudioSource audio;
    /// <summary>
    /// Mirrors PlayerPrefs TotalScore; BUYCAR and the ad handlers read it again from PlayerPrefs
    /// before using it.
    /// </summary>
    int scorecount;
    /// <summary>
    /// shownBike moves in step with count; hiddenBike is the one just hidden.
    /// </summary>
    int shownBike, hiddenBike;
    void Start()
    {
        Advertisement.Initialize("YOUR_GAME_ID");
        // A static keeps its value from an earlier visit to this scene, while shownBike starts at
        // 0 on each new instance; resetting count keeps the two in step.
        count = 0;
        audio = GetComponent<AudioSource>();
        audio.volume = 1f;
        defaultClip = audio.clip;
        buy = buy.GetComponent<Button>();
        buycar = buycar.GetComponent<Canvas>();
        notEnoughscr = notEnoughscr.GetComponent<Canvas>();
        maincanvas = maincanvas.GetComponent<Canvas>();
        buycar.enabled = false;
        notEnoughscr.enabled = false;
        // A missing key reads as 0, so a new player starts with a score of 0 and every paid bike
        // locked.
        scorecount = PlayerPrefs.GetInt("TotalScore");
        score.text = scorecount.ToString();
        purchasedcar1 = PlayerPrefs.GetInt("car1");
        purchasedcar2 = PlayerPrefs.GetInt("car2");
        purchasedcar3 = PlayerPrefs.GetInt("car3");

        score.text = scorecount.ToString();
        // Needs at least three entries in bikes; all are hidden, then bike 0 is shown to match
        // count = 0 and shownBike = 0.
        for (int i = 0; i < 3; i++)
        {
            bikes[i].SetActive(false);
        }
        bikes[0].SetActive(true);
        // Bike 0 has no price, so only Play is offered at first.
        carprice.text = string.Empty;
        play.gameObject.SetActive(true);
        buy.gameObject.SetActive(false);

    }
    void Update()
    {
        // GetKey is true on every frame the key is held, so the load can be requested on more than
        // one frame.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.LoadLevel("MainMenu");
        }
    }
    /// <summary>
    /// Plays the click through a temporary one-shot source at this object's position, leaving the
    /// component's AudioSource untouched.
    /// </summary>
    void Play_ButtonClickSound()
    {
        AudioSource.PlayClipAtPoint(sound_touch, transform.position);
    }
    /// <summary>
    /// After 0.1 seconds, puts the default clip back on the component's AudioSource and plays it
    /// looped.
    /// </summary>
    IEnumerator waitSeconds()
    {
        yield return new WaitForSeconds(0.1f);
        audio.clip = defaultClip;
        audio.loop = true;
        audio.Play();
    }
    /// <summary>
    /// Steps one bike to the right. For example, from shownBike 0 it becomes 1, hiddenBike becomes
    /// 0 and count becomes 1; if car1 is still 0, the price 1200 and Buy are shown, otherwise Play.
    /// </summary>
    public void nextteam()
    {
        Play_ButtonClickSound();
        // Stops at shownBike = 2, the last of the three bikes, so it and count stay within 0..2.
        if (shownBike < 2 || shownBike == 0)
        {

            shownBike = shownBike + 1;
            hiddenBike = shownBike - 1;
            count = count + 1;
            if (count == 1 && purchasedcar1 == 0)
            {
                carprice.text = "1200";
                buy.gameObject.SetActive(true);
                play.gameObject.SetActive(false);
            }
            else if (count == 1 && purchasedcar1 == 1)
            {
                carprice.text = string.Empty;
                buy.gameObject.SetActive(false);
                play.gameObject.SetActive(true);
            }
            else if (count == 2 && purchasedcar2 == 0)
            {
                carprice.text = "1800";
                buy.gameObject.SetActive(true);
                play.gameObject.SetActive(false);
            }
            else if (count == 2 && purchasedcar2 == 1)
            {
                carprice.text = string.Empty;
                buy.gameObject.SetActive(false);
                play.gameObject.SetActive(true);
            }
            else
                if (count == 3 && purchasedcar3 == 0)
                {
                    carprice.text = "2500";
                    buy.gameObject.SetActive(true);
                    play.gameObject.SetActive(false);
                }
                else if (count == 3 && purchasedcar3 == 1 )
                {

                    carprice.text = string.Empty;
                    buy.gameObject.SetActive(false);
                    play.gameObject.SetActive(true);
                }
            // Activates the new bike and deactivates the one just left, so exactly one of the
            // three stays visible.
            bikes[shownBike].SetActive(true);
            bikes[hiddenBike].SetActive(false);
        }

    }
    /// <summary>
    /// Mirror of nextteam. The guard keeps shownBike and count at 0 or above; for example, from 2
    /// it moves to shownBike 1, hiddenBike 2 and count 1.
    /// </summary>
    public void backteam()
    {
        Play_ButtonClickSound();
        if (shownBike > 0)
        {
            shownBike = shownBike - 1;
            hiddenBike = shownBike + 1;
            count = count - 1;
            Debug.Log(count);
            // Index 0 is the free bike, so it gets no price and always offers Play.
            if (count == 0)
            {
                carprice.text = string.Empty;
                buy.gameObject.SetActive(false);
                play.gameObject.SetActive(true);
            }
            else
                if (count == 1 && purchasedcar1 == 0)
                {
                    carprice.text = "1200";
                    buy.gameObject.SetActive(true);
                    play.gameObject.SetActive(false);
                }
                else if (count == 1 && purchasedcar1 == 1)
                {
                    carprice.text = string.Empty;
                    buy.gameObject.SetActive(false);
                    play.gameObject.SetActive(true);
                }
                else if (count == 2 && purchasedcar2 == 0)
                {
                    carprice.text = "1800";
                    buy.gameObject.SetActive(true);
                    play.gameObject.SetActive(false);
                }
                else if (count == 2 && purchasedcar2 == 1)
                {
                    carprice.text = string.Empty;
                    buy.gameObject.SetActive(false);
                    play.gameObject.SetActive(true);
                }
                else if (count == 3 && purchasedcar3 == 0)
                {
                    carprice.text = "2500";
                    buy.gameObject.SetActive(true);
                    play.gameObject.SetActive(false);
                }
                else if (count == 3 && purchasedcar3 == 1)
                {

                    carprice.text = string.Empty;
                    buy.gameObject.SetActive(false);
                    play.gameObject.SetActive(true);
                }
            bikes[shownBike].SetActive(true);
            bikes[hiddenBike].SetActive(false);

        }
        
    }

    /// <summary>
    /// Compares scorecount with the price of the current bike: count 1 needs 1200 and count 2 needs
    /// 1800. For example, a score of 1500 with count 2 falls through to the not-enough canvas.
    /// Whenever an overlay opens, maincanvas is hidden until that overlay's buttons enable it
    /// again.
    /// </summary>
    public void bikeselect()
    {
        Play_ButtonClickSound();
        if (count == 0)
        {
            buy.gameObject.SetActive(false);
            play.gameObject.SetActive(true);
        }
        else if (count == 1 && scorecount >= 1200)
        {
           
                buycar.enabled = true;
                maincanvas.enabled = false;
        }
        else if (count == 2 && scorecount >= 1800)
        {
            buycar.enabled = true;
            maincanvas.enabled = false;
        }
        else
        {
            notEnoughscr.enabled = true;
            maincanvas.enabled = false;
        }
    }
    /// <summary>
    /// Reads TotalScore again from PlayerPrefs, stores the unlock flag, then saves the reduced
    /// score; for example, 2000 with count 1 leaves 800.
    /// </summary>
    public void BUYCAR()
    {
        Play_ButtonClickSound();
        scorecount = PlayerPrefs.GetInt("TotalScore");
        purchasedcar1 = PlayerPrefs.GetInt("car1");
        buycar.enabled = false;
        if (count == 1)
        {
            PlayerPrefs.SetInt("car1", 1);
            purchasedcar1 = PlayerPrefs.GetInt("car1");
            PlayerPrefs.SetInt("TotalScore", scorecount - 1200);
            scorecount = PlayerPrefs.GetInt("TotalScore");
            score.text = scorecount.ToString();
            carprice.text = string.Empty;
            buy.gameObject.SetActive(false);
            play.gameObject.SetActive(true);
            // Brings back the main canvas that bikeselect hid.
            maincanvas.enabled = true;

        }
        if (count == 2)
        {
            PlayerPrefs.SetInt("car2", 1);
            purchasedcar2 = PlayerPrefs.GetInt("car2");
            PlayerPrefs.SetInt("TotalScore", scorecount - 1800);
            scorecount = PlayerPrefs.GetInt("TotalScore");
            score.text = scorecount.ToString();
            carprice.text = string.Empty;
            buy.gameObject.SetActive(false);
            play.gameObject.SetActive(true);
            maincanvas.enabled = true;
        }
        
    }
    /// <summary>
    /// Closes the confirmation without changing score or flags.
    /// </summary>
    public void DNTBUYCAR()
    {
        Play_ButtonClickSound();
        buycar.enabled = false;
        maincanvas.enabled = true;
    }
    /// <summary>
    /// Reached when AdCallbackHandler gets Finished. It sets the current bike's flag to 1 but
    /// leaves TotalScore as it is, only refreshing the displayed value, then closes both overlays.
    /// </summary>
    public void ifVideoWatched()
    {
        scorecount = PlayerPrefs.GetInt("TotalScore");
        purchasedcar1 = PlayerPrefs.GetInt("car1");
        buycar.enabled = false;
        if (count == 1)
        {
            PlayerPrefs.SetInt("car1", 1);
            purchasedcar1 = PlayerPrefs.GetInt("car1");
            scorecount = PlayerPrefs.GetInt("TotalScore");
            score.text = scorecount.ToString();
            carprice.text = string.Empty;
            buy.gameObject.SetActive(false);
            play.gameObject.SetActive(true);

        }
        if (count == 2)
        {
            PlayerPrefs.SetInt("car2", 1);
            purchasedcar2 = PlayerPrefs.GetInt("car2");
            scorecount = PlayerPrefs.GetInt("TotalScore");
            score.text = scorecount.ToString();
            carprice.text = string.Empty;
            buy.gameObject.SetActive(false);
            play.gameObject.SetActive(true);
        }
        notEnoughscr.enabled = false;
        maincanvas.enabled = true;
    }
    /// <summary>
    /// Reached on Skipped or Failed. It writes 0 to the current bike's flag, keeps Buy visible
    /// instead of Play and closes the overlays.
    /// </summary>
    public void ifVideoNotWatched()
    {
        scorecount = PlayerPrefs.GetInt("TotalScore");
        purchasedcar1 = PlayerPrefs.GetInt("car1");
        buycar.enabled = false;
        if (count == 1)
        {
            PlayerPrefs.SetInt("car1", 0);
            purchasedcar1 = PlayerPrefs.GetInt("car1");
            scorecount = PlayerPrefs.GetInt("TotalScore");
            score.text = scorecount.ToString();
            buy.gameObject.SetActive(true);
            play.gameObject.SetActive(false);

        }
        if (count == 2)
        {
            PlayerPrefs.SetInt("car2", 0);
            purchasedcar2 = PlayerPrefs.GetInt("car2");
            scorecount = PlayerPrefs.GetInt("TotalScore");
            score.text = scorecount.ToString();
            buy.gameObject.SetActive(true);
            play.gameObject.SetActive(false);
        }
        notEnoughscr.enabled = false;
        maincanvas.enabled = true;
    }
    public void watchVideo()
    {
        Play_ButtonClickSound();
        ShowAd("rewardedVideo");
    }
    /// <summary>
    /// When the zone is not ready, Show is never called, so AdCallbackHandler does not run for this
    /// request and any open overlay stays as it is.
    /// </summary>
    public void ShowAd(string zone = "rewardedVideo")
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackHandler;
        if (Advertisement.isReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }
    /// <summary>
    /// Finished unlocks the bike; Skipped and Failed both take the not-watched path.
    /// </summary>
    void AdCallbackHandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                ifVideoWatched();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                ifVideoNotWatched();
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed");
                ifVideoNotWatched();
                break;
        }
    }
    /// <summary>
    /// Dismisses the not-enough canvas and returns to the main one.
    /// </summary>
    public void OK()
    {
        Play_ButtonClickSound();
        notEnoughscr.enabled = false;
        maincanvas.enabled = true;
    }

    /// <summary>
    /// count is static, so the chosen index is still set after the scene loads.
    /// </summary>
    public void playlevel()
    {
        Play_ButtonClickSound();
        Application.LoadLevel("Madlevel");
    }
}
