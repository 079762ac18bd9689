/*
 * Runs one level scene, chosen by the level manager's argument "A1" to "A15". Start places the
 * player and turns on only that level's objects. Each frame, Update shows the counts, runs the
 * countdown and sprint stamina, and checks the level's target counts. Success and failure both
 * disable the player's components, open a window and show one ad; success also adds to the stored
 * total and marks the level completed. Pause, resume and the end screens are coroutines that wait
 * on scaled time, so they set Time.timeScale in a fixed order.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Needs an AudioSource on the same object, because Start reads it from there; the Text and
/// GameObject fields are inspector references that Start and Update pick by level.
/// </summary>
public class GameControll : MonoBehaviour
{
    public GameObject Snake;  
    public Material[] Snakematerial;

    /// <summary>
    /// Count labels, one or two per level; Update writes only those of the running level, e.g. A4
    /// writes HorseLevel4T and GoatLevel4T.
    /// </summary>
    public Text FoxLevel1T;
    public Text CowLevel2T;
    public Text HumanLevel3T;
    public Text GoatLevel4T;
    public Text HorseLevel4T;
    public Text GermanLevel5T;
    public Text HenLevel5T;
    public Text WolfLevel6T;
    public Text DachLevel6T;
    public Text PigLevel7;
    public Text SheepLevel7;
    public Text CowLevel8T;
    public Text GoatLevel8T;
    public Text HumanLevel9T;
    public Text HorseLevel10T;
    public Text GoatsLevel10T;
    public Text SheepLevel11T;
    public Text FoxLevel11T;
    public Text HorseLevel12T;
    public Text HumanLevel13T;
    public Text Germanlevel14T;
    public Text WolfLevel14T;
    public Text GoatsLevel15T;

    /// <summary>
    /// Set by MarkLevelCompleted; WaitForAnimation reads it to choose between moving on and going
    /// back to level select.
    /// </summary>
    private bool completed = false;
    public Text Timetxt;

    /// <summary>
    /// LevelToOpen, LeveltextStatment and Player_Position use index level-1 and need 15 entries.
    /// AnimalInfo does not follow that pattern (A4 uses 3 and 4, A8 uses 11, 12 and 7) and needs at
    /// least 23 entries.
    /// </summary>
    public GameObject[] AnimalInfo;
    public GameObject[] LevelToOpen;
    public GameObject[] LeveltextStatment;
    public GameObject MainCamera;
    public GameObject Player_On;
    public GameObject[] Player_Position;
    public Canvas StartCanvas;
    public Canvas SuccessWind;
    /// <summary>
    /// Copy of the stored TotalScore, re-read every frame in Update; Wait_Success adds to it when
    /// it writes the new total.
    /// </summary>
    private int ScoreLevel;
    public Text LevelScore;
    public Canvas FailWind;
    public Text FailScore;
    public Canvas PauseWind;
    public Text PauseLevelScore;
    public Text PauseScore;
    /// <summary>
    /// Update compares these counters against fixed targets; this class only reads them and never
    /// resets them.
    /// </summary>
    public int Fox_Count;
    public int Cow_Count;
    public int Sheep_Count;
    public int Hen_Count;
    public int Dachshund_Count;
    public int Bull_Count;
    public int Horse_Count;
    public int GermanShepherd;
    public int Wolf_Count;
    public int Human_Count;
    public int Goat_Count;
    public int Pig_Count;
    public int Hlevel12;
    public GameObject PanelPause;
    public GameObject PanelSuccess;
    public GameObject PanelFail;
    public GameObject QuestCanvas;
    public bool playanim;
    public bool PlayerDead;
    public GameObject healthScriptP;
    public GameObject Cfpp;
    /// <summary>
    /// Indexed by level in Update, so at least 11 entries are needed (A13 uses skybox[10]); A8, A9,
    /// A10 and A15 all share skybox[7], and A14 reuses skybox[5] from A6.
    /// </summary>
    public Material[] skybox;
    public bool RunAdd;
    public bool starttime;
    public GameObject Di;
    /// <summary>
    /// Static, so it outlives scene loads; RigidActive adds each touched object's Score to it, and
    /// Wait_Success folds it into the total.
    /// </summary>
    public static int LevelScoreOnCollision;
    public Text MenuScore;
    public AudioClip sound_touch;
    private AudioSource audio;
    private AudioClip defaultClip;
    public allAds AllAdsObj;
    /// <summary>
    /// Latches after the first success or fail ad, so only one end-of-level ad shows per scene
    /// load.
    /// </summary>
    public bool AdsTrig;
    /// <summary>
    /// Static, so the entry ad in Start shows once per app run, not on every restart or scene load.
    /// </summary>
    public static bool AdOnes;

    /// <summary>
    /// Countdown in seconds: 300 shows as 05:00, 120 for A12; convertToHHMMSS lowers it on each
    /// frame it displays.
    /// </summary>
    private float interval = 300;
    /// <summary>
    /// 0 until the target is first met; Update then sets 1 so Wait_Success starts only once.
    /// </summary>
    private int level = 0;
    private float sec;
    void Start()
    {
         
        AllAdsObj = FindObjectOfType(typeof(allAds)) as allAds;
        // timeScale is global and survives scene loads, so a pause (0) or success slow motion
        // (0.3) from the last scene is cleared here.
        Time.timeScale = 1;
        AllAdsObj.showAllAds("loading");
        // Unlike the loading ad above, which shows on every Start, this one is gated by the static
        // AdOnes.
        if (AdOnes==false)
        {
            AllAdsObj.showAllAds("entry");
            AdOnes=true;
        }
        audio = GetComponent<AudioSource>();
        audio.volume=1;
        defaultClip = audio.clip;
        
        StartCanvas = StartCanvas.GetComponent<Canvas>();
        SuccessWind = SuccessWind.GetComponent<Canvas>();
        // All end and pause windows start hidden; Update and PauseButton test their enabled flags
        // to decide what may happen next.
        SuccessWind.enabled = false;
      
        FailWind = FailWind.GetComponent<Canvas>();
        FailWind.enabled = false;
       
        PauseWind = PauseWind.GetComponent<Canvas>();
        PauseWind.enabled = false;
        
        // Keeps the start canvas hidden for 3 seconds before showing it; PauseButton refuses while
        // it is shown.
        StartCoroutine(wait_strt());
        // Everything level-specific is switched off first, so only what the matching argument
        // below turns on stays active.
        for (int k = 0; k < LevelToOpen.Length; k++)
        {
            LevelToOpen[k].SetActive(false);
        }
        for (int k = 0; k < LeveltextStatment.Length; k++)
        {
            LeveltextStatment[k].SetActive(false);
        }
        for (int k = 0; k < AnimalInfo.Length; k++)
        {
            AnimalInfo[k].SetActive(false);
        }
        // Reset because the static value would otherwise carry the previous attempt's collision
        // score into a restart.
        LevelScoreOnCollision = 0;

        // inappurchase.count is used as an index, so it must be in range for Snakematerial.
        Snake.GetComponent<SkinnedMeshRenderer>().material = Snakematerial[inappurchase.count];

        // Stays off until a success, when Update turns it on together with the slow motion.
        MainCamera.SetActive(false);       
        Timetxt.text = "00:00";
        Cfpp.SetActive(false);
        // Each argument moves the player to its spawn point and turns on its objects; any other
        // argument leaves the player in place and all level objects off.
        if (MadLevelManager.MadLevel.arguments == "A1")
        {
            Player_On.transform.position = Player_Position[0].transform.position;
            LevelToOpen[0].SetActive(true);
            AnimalInfo[0].SetActive(true);
            LeveltextStatment[0].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A2")
        {
            Player_On.transform.position = Player_Position[1].transform.position;
            AnimalInfo[1].SetActive(true);
            LevelToOpen[1].SetActive(true);
            LeveltextStatment[1].SetActive(true);
        }
       
        if (MadLevelManager.MadLevel.arguments == "A3")
        {
            Player_On.transform.position = Player_Position[2].transform.position;
            AnimalInfo[2].SetActive(true);
            LevelToOpen[2].SetActive(true);
            LeveltextStatment[2].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A4")
        {
            Player_On.transform.position = Player_Position[3].transform.position;
            AnimalInfo[3].SetActive(true);
            AnimalInfo[4].SetActive(true);
            LevelToOpen[3].SetActive(true);
            LeveltextStatment[3].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A5")
        {
            Player_On.transform.position = Player_Position[4].transform.position;
            AnimalInfo[5].SetActive(true);
            AnimalInfo[6].SetActive(true);
            LevelToOpen[4].SetActive(true);
            LeveltextStatment[4].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A6")
        {
            Player_On.transform.position = Player_Position[5].transform.position;
            AnimalInfo[7].SetActive(true);
            AnimalInfo[8].SetActive(true);
            LevelToOpen[5].SetActive(true);
            LeveltextStatment[5].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A7")
        {
            Player_On.transform.position = Player_Position[6].transform.position;
            AnimalInfo[9].SetActive(true);
            AnimalInfo[10].SetActive(true);
            LevelToOpen[6].SetActive(true);
            LeveltextStatment[6].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A8")
        {
            Player_On.transform.position = Player_Position[7].transform.position;
            AnimalInfo[11].SetActive(true);
            AnimalInfo[12].SetActive(true);
            AnimalInfo[7].SetActive(true);
            LevelToOpen[7].SetActive(true);
            LeveltextStatment[7].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A9")
        {
            Player_On.transform.position = Player_Position[8].transform.position;
            AnimalInfo[13].SetActive(true);
            LevelToOpen[8].SetActive(true);
            LeveltextStatment[8].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A10")
        {
            Player_On.transform.position = Player_Position[9].transform.position;
            AnimalInfo[14].SetActive(true);
            AnimalInfo[15].SetActive(true); 
               LevelToOpen[9].SetActive(true);
            LeveltextStatment[9].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A11")
        {
            Player_On.transform.position = Player_Position[10].transform.position;
            AnimalInfo[16].SetActive(true);
            AnimalInfo[17].SetActive(true);
            LevelToOpen[10].SetActive(true);
            LeveltextStatment[10].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A12")
        {
            // Overrides the 300-second default, so this level's clock starts at 02:00.
            interval = 120;
            Player_On.transform.position = Player_Position[11].transform.position;
            AnimalInfo[18].SetActive(true);
            LevelToOpen[11].SetActive(true);
            LeveltextStatment[11].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A13")
        {
            Player_On.transform.position = Player_Position[12].transform.position;
            AnimalInfo[19].SetActive(true);
            LevelToOpen[12].SetActive(true);
            LeveltextStatment[12].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A14")
        {
            Player_On.transform.position = Player_Position[13].transform.position;
            AnimalInfo[20].SetActive(true);
            AnimalInfo[21].SetActive(true);
            LevelToOpen[13].SetActive(true);
            LeveltextStatment[13].SetActive(true);
        }
        if (MadLevelManager.MadLevel.arguments == "A15")
        {
            Player_On.transform.position = Player_Position[14].transform.position;
            AnimalInfo[22].SetActive(true);
            LevelToOpen[14].SetActive(true);
            LeveltextStatment[14].SetActive(true);
        }
    }
    /// <summary>
    /// PlayClipAtPoint plays through a temporary source at this position, so the click does not
    /// replace the clip on this object's own AudioSource.
    /// </summary>
    void Play_ButtonClickSound()
    {
        AudioSource.PlayClipAtPoint(sound_touch, transform.position);
    }
   
    /// <summary>
    /// After 0.1 seconds, puts back the clip the AudioSource had in Start and loops it.
    /// </summary>
    IEnumerator waitSeconds()
    {
        yield return new WaitForSeconds(0.1f);

        audio.clip = defaultClip;
        audio.loop = true;
        audio.Play();
    }
    IEnumerator wait_strt()
    {
        StartCanvas.enabled = false;
        yield return new WaitForSeconds(3);
        StartCanvas.enabled = true;
    }
    /// <summary>
    /// Start-canvas button: setting starttime starts the clock, and hiding the canvas also lets
    /// PauseButton work.
    /// </summary>
    public void Ok()
    {
        AllAdsObj.showAllAds("loading");
        Play_ButtonClickSound();
        starttime = true;
        Cfpp.SetActive(true);
        StartCanvas.enabled = false;
    }
    
    /// <summary>
    /// Formats seconds as MM:SS, with an HH: prefix only from 3600 up, and also lowers interval by
    /// this frame's deltaTime. Example: 125.7 gives 5.7 seconds shown as 05 and floor(125.7/60)=2
    /// minutes, so "02:05"; 3725 gives "01:02:05".
    /// </summary>
    public string convertToHHMMSS(float seconds)
    {
        interval -= Time.deltaTime;
        sec = Mathf.FloorToInt(interval);
        float tempSecond = seconds % 60;
        float tempMinute = Mathf.Floor((seconds % 3600) / 60);
        float tempHour = Mathf.Floor(seconds / 3600);
        string hour = tempHour == 0 ? string.Empty : doubleDigitFormat((uint)tempHour) + ":";
        string minute = (tempMinute > 0) ? doubleDigitFormat((uint)tempMinute) : "00";
        string second = (tempSecond > 0) ? ":" + doubleDigitFormat((uint)tempSecond) : ":00";
        return hour + minute + second;
    }
  
    /// <summary>
    /// Adds a leading zero to 0 through 9 only: 7 gives "07", 42 gives "42".
    /// </summary>
    private string doubleDigitFormat(uint value)
    {
        return (value <= 9 ? "0" : string.Empty) + value.ToString();
    }
    void Update()
    {
        // This attempt's collision score, shown on the pause window.
        PauseLevelScore.text = LevelScoreOnCollision.ToString();
        print(LevelScoreOnCollision);
        // Shows an ad on the first frame either window is enabled; AdsTrig stops it repeating on
        // later frames.
        if(SuccessWind.enabled && AdsTrig==false)
        {
            AllAdsObj.showAllAds("success");
            AdsTrig=true;
        }
        if(FailWind.enabled && AdsTrig==false)
        {
            AllAdsObj.showAllAds("fail");
            AdsTrig=true;

        }
        
        // Escape goes through PauseButton, so it is refused whenever another window is open.
        if (Input.GetKeyDown(KeyCode.Escape))
            PauseButton();
        // GetButtonDown is true only on the frame the button goes down, so each press of Jump
        // flips RunAdd once.
        if (CFInput.GetButtonDown("Jump"))
            RunAdd = !RunAdd;
        // Sprinting drains 0.008 mana per frame, and only while a movement axis is past the 0.1
        // dead zone, and ends when mana runs out. Walking restores 0.4 per frame while mana is
        // below 100.
        if (RunAdd && Player_On.GetComponent<StatusC>().mana > 0)
        {
            // Standing still with RunAdd on neither drains nor refills mana, since the refill
            // below runs only when RunAdd is off.
            if (CFInput.GetAxis("Horizontal") > 0.1 || CFInput.GetAxis("Horizontal") < -0.1 || CFInput.GetAxis("Vertical") > 0.1 || CFInput.GetAxis("Vertical") < -0.1)
            {
                Player_On.GetComponent<StatusC>().mana -= 0.008f;
                Player_On.GetComponent<CharacterMotorC>().movement.maxForwardSpeed = 15;
            }
        }
        // Clearing RunAdd at empty mana hands control to the walking branch in the same frame;
        // sprint stays off until Jump is pressed again.
        if (Player_On.GetComponent<StatusC>().mana <= 0)
            RunAdd = false;
        if (!RunAdd)
        {
            // Walk speed is reapplied every frame; the refill check comes before the add, so mana
            // can reach up to 100.4 (e.g. 99.9 + 0.4 = 100.3).
            Player_On.GetComponent<CharacterMotorC>().movement.maxForwardSpeed = 6;
            if (Player_On.GetComponent<StatusC>().mana < 100)
                Player_On.GetComponent<StatusC>().mana += 0.4f;
        }
        // The quest panel's animator is told every frame which state to play, so animplay's toggle
        // switches it between Left and Right; success and failure force Right.
        if (playanim == true)
            QuestCanvas.GetComponent<Animator>().Play("Left");
        if (playanim == false)
            QuestCanvas.GetComponent<Animator>().Play("Right");
        // The clock runs only between Ok and Wait_Success clearing starttime. deltaTime is scaled,
        // so it freezes while paused at timeScale 0 and runs at 0.3 speed during success slow
        // motion.
        if (interval > 0 && starttime == true)
            Timetxt.text = convertToHHMMSS(interval);
        // Timeout: setting interval to 0 makes this run once, and since the display needs interval
        // > 0, the clock then stays at 00:00.
        if (interval < 0)
        {
            healthScriptP.GetComponent<HealthBarC>().enabled = false;
            Player_On.GetComponent<AttackTriggerC>().enabled = false;
            Player_On.GetComponent<PlayerAnimationC>().enabled = false;
            Player_On.GetComponent<PlayerInputControllerC>().enabled = false;
            playanim = false;
            PanelFail.GetComponent<Animator>().Play("Up");
            interval = 0;
            Timetxt.text = "00:00";
            // wait_fail enables FailWind at once, which triggers the fail ad in Update; Cfpp goes
            // off 3 scaled seconds later.
            StartCoroutine(wait_fail());
        }
        // GetInt returns 0 when TotalScore was never saved; the value is re-read every frame and
        // copied to all four score labels.
        ScoreLevel = PlayerPrefs.GetInt("TotalScore");
        LevelScore.text = ScoreLevel.ToString();
        FailScore.text = ScoreLevel.ToString();
        PauseScore.text = ScoreLevel.ToString();
        MenuScore.text = ScoreLevel.ToString();
        // Ends the level the same way as a timeout, but leaves the clock value alone.
        if (PlayerDead == true)
        {
            healthScriptP.GetComponent<HealthBarC>().enabled = false;
            Player_On.GetComponent<AttackTriggerC>().enabled = false;
            Player_On.GetComponent<PlayerAnimationC>().enabled = false;
            Player_On.GetComponent<PlayerInputControllerC>().enabled = false;
            playanim = false;
            PanelFail.GetComponent<Animator>().Play("Up");
            StartCoroutine("wait_fail");
        }
        // Each level block sets its skybox and labels every frame, then checks its target. On the
        // first exact match it sets 0.3 time scale, turns on the success camera and sets level=1
        // so Wait_Success runs once. Targets: A1 Fox_Count 1, A2 Cow_Count 2, A3 Human_Count 4.
        if (MadLevelManager.MadLevel.arguments == "A1")
        {
            RenderSettings.skybox = skybox[0];
            FoxLevel1T.text = Fox_Count.ToString();
            if (Fox_Count == 1 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;          
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
        if (MadLevelManager.MadLevel.arguments == "A2")
        {
            RenderSettings.skybox = skybox[1];
            CowLevel2T.text = Cow_Count.ToString();
            if (Cow_Count == 2 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
              
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
       

        if (MadLevelManager.MadLevel.arguments == "A3")
        {
            RenderSettings.skybox = skybox[2];
            HumanLevel3T.text = Human_Count.ToString();
            if (Human_Count == 4 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
              
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
        // Two-counter levels need both counters at 2 at the same time; here Horse_Count and
        // Goat_Count.
        if (MadLevelManager.MadLevel.arguments == "A4")
        {
            HorseLevel4T.text = Horse_Count.ToString();
            GoatLevel4T.text = Goat_Count.ToString();
            RenderSettings.skybox = skybox[3];
            if (Horse_Count == 2 && Goat_Count == 2 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
           
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }

        if (MadLevelManager.MadLevel.arguments == "A5")
        {
            GermanLevel5T.text = GermanShepherd.ToString();
            HenLevel5T.text = Hen_Count.ToString();
            RenderSettings.skybox = skybox[4];
            if (Hen_Count == 2 && GermanShepherd == 2 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
             
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }

        if (MadLevelManager.MadLevel.arguments == "A6")
        {
            WolfLevel6T.text = Wolf_Count.ToString();
            DachLevel6T.text = Dachshund_Count.ToString();
            RenderSettings.skybox = skybox[5];
            if (Wolf_Count == 2 && Dachshund_Count == 2 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
               
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }

        if (MadLevelManager.MadLevel.arguments == "A7")
        {
            RenderSettings.skybox = skybox[6];
            PigLevel7.text = Pig_Count.ToString();
            SheepLevel7.text = Sheep_Count.ToString();
            if (Pig_Count == 2 && Sheep_Count == 2 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
              
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
        if (MadLevelManager.MadLevel.arguments == "A8")
        {
            RenderSettings.skybox = skybox[7];
            GoatLevel8T.text = Goat_Count.ToString();
            CowLevel8T.text = Cow_Count.ToString();
            if (Goat_Count == 2 && Cow_Count == 2 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
              
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
        // A9 and A13 both need Human_Count at 5.
        if (MadLevelManager.MadLevel.arguments == "A9")
        {
            RenderSettings.skybox = skybox[7];
            HumanLevel9T.text = Human_Count.ToString();
            if (Human_Count == 5 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
                
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
        if (MadLevelManager.MadLevel.arguments == "A10")
        {
            // A10 is the only level that also sets the Di light's intensity, to 0.4.
            Di.GetComponent<Light>().intensity = 0.4f;
            RenderSettings.skybox = skybox[7];
            HorseLevel10T.text = Horse_Count.ToString();
            GoatsLevel10T.text = Goat_Count.ToString();
            if (Horse_Count == 2 && Goat_Count == 2 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
           
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
        if (MadLevelManager.MadLevel.arguments == "A11")
        {
            RenderSettings.skybox = skybox[8];
            SheepLevel11T.text = Sheep_Count.ToString();
            FoxLevel11T.text = Fox_Count.ToString();
            if (Sheep_Count == 2 && Fox_Count == 2 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
               
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
        if (MadLevelManager.MadLevel.arguments == "A12")
        {
            RenderSettings.skybox = skybox[9];
            HorseLevel12T.text = Horse_Count.ToString();
            // A12 ends on a single Horse_Count, matching its shorter 120-second clock from Start.
            if (Horse_Count == 1 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
              
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
        if (MadLevelManager.MadLevel.arguments == "A13")
        {
            RenderSettings.skybox = skybox[10];
            HumanLevel13T.text = Human_Count.ToString();
            if (Human_Count == 5 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
             
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
        if (MadLevelManager.MadLevel.arguments == "A14")
        {
            RenderSettings.skybox = skybox[5];
            Germanlevel14T.text = GermanShepherd.ToString();
            WolfLevel14T.text = Wolf_Count.ToString();
            if (GermanShepherd == 2 && Wolf_Count == 2 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
        if (MadLevelManager.MadLevel.arguments == "A15")
        {
            RenderSettings.skybox = skybox[7];
            GoatsLevel15T.text = Goat_Count.ToString();
            // A15 needs Goat_Count at 5.
            if (Goat_Count == 5 && level == 0)
            {
                Time.timeScale = 0.3f;
                MainCamera.SetActive(true);
                playanim = false;
                StartCoroutine("Wait_Success");
                level = 1;
            }
        }
    }
    IEnumerator wait_fail()
    {
        FailWind.enabled = true;        
        yield return new WaitForSeconds(3);
        Cfpp.SetActive(false);
    }
    /// <summary>
    /// Runs under the 0.3 time scale set in Update, so the first 1-second wait lasts about 3.3 real
    /// seconds; the 3-second wait after timeScale returns to 1 is real time.
    /// </summary>
    IEnumerator Wait_Success()
    {
        
        // Clearing starttime stops the countdown, so a timeout cannot follow a met target.
        starttime = false;
        PanelSuccess.GetComponent<Animator>().Play("Down");
        healthScriptP.GetComponent<HealthBarC>().enabled = false;
        Player_On.GetComponent<AttackTriggerC>().enabled = false;
        Player_On.GetComponent<PlayerAnimationC>().enabled = false;
        Player_On.GetComponent<PlayerInputControllerC>().enabled = false;
        Player_On.GetComponent<Animation>().Play("loop Idle");
        yield return new WaitForSeconds(1);
        Time.timeScale = 1;        
        yield return new WaitForSeconds(3);
        Cfpp.SetActive(false);
        // New total = stored total + 200 + this attempt's collision score; 1000 stored with 30
        // collected saves 1230. ScoreLevel is re-read at once so the labels agree.
        PlayerPrefs.SetInt("TotalScore", ScoreLevel + 200 + LevelScoreOnCollision);
        ScoreLevel = PlayerPrefs.GetInt("TotalScore");
        // The success window appears 0.5 seconds later; enabling it triggers the success ad in
        // Update.
        StartCoroutine(Wait_SuccessShow());
        MarkLevelCompleted();
    }
    public void animplay()
    {
        Play_ButtonClickSound();
        playanim = !playanim;
    }
    /// <summary>
    /// Slides the success panel away, then after 3 seconds loads the Madlevel scene.
    /// </summary>
    public void Nextlevel()
    {
        Play_ButtonClickSound();
        PanelSuccess.GetComponent<Animator>().Play("Up");
        StartCoroutine(Wait_SuccessDisable());
    }
    public void HomeButton()
    {
        Play_ButtonClickSound();
        Application.LoadLevel("MainMenu");
    }
    /// <summary>
    /// Half speed for one scaled second (about two real seconds), then shows the fail window and
    /// plays the panel's Up state.
    /// </summary>
    IEnumerator Wait_FailWind()
    {
        Time.timeScale = 0.5f;
        yield return new WaitForSeconds(1);
        FailWind.enabled = true;
        PanelFail.GetComponent<Animator>().Play("Up");
    }
    public void PauseButton()
    {
        Play_ButtonClickSound();
        // Refused while the start, success, fail or pause window is enabled, so a pause cannot
        // stack or cover an end screen.
        if (SuccessWind.enabled == false && FailWind.enabled == false && PauseWind.enabled == false && StartCanvas.enabled == false)
        {
            PanelPause.GetComponent<Animator>().Play("Right");
            PauseWind.enabled = true;
            Cfpp.SetActive(false);
            healthScriptP.GetComponent<HealthBarC>().enabled = false;
            // Started by name so Resume can cancel it; StopCoroutine with a string only stops
            // coroutines started that way.
            StartCoroutine("Wait_pauseCanvas");
        }
    }
    public void Restart()
    {
        Play_ButtonClickSound();
        // Reloads the current scene; Start then resets timeScale and the collision score.
        Application.LoadLevel(Application.loadedLevel);
    }
    public void RateUrl()
    {
        Play_ButtonClickSound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
    public void Resume()
    {
        Play_ButtonClickSound();
        PanelPause.GetComponent<Animator>().Play("Left");
        // If Resume comes before the freeze, this keeps Wait_pauseCanvas from setting timeScale to
        // 0 after play has resumed.
        StopCoroutine("Wait_pauseCanvas");
        StartCoroutine(Wait_DisablePause());

    }
    /// <summary>
    /// Waits the pause panel's Animation clip length before freezing, so PanelPause needs an
    /// Animation component with a clip; the wait can only pass because timeScale is still above 0.
    /// </summary>
    IEnumerator Wait_pauseCanvas()
    {
        yield return new WaitForSeconds(PanelPause.GetComponent<Animation>().clip.length);
        Time.timeScale = 0;

    }
    
    IEnumerator Wait_DisablePause()
    {
        // Restored before the wait, because a scaled WaitForSeconds would never finish at
        // timeScale 0.
        Time.timeScale = 1;
        yield return new WaitForSeconds(PanelPause.GetComponent<Animation>().clip.length);
        healthScriptP.GetComponent<HealthBarC>().enabled = true;
        Cfpp.SetActive(true);
        PauseWind.enabled = false;

    }
    IEnumerator Wait_SuccessShow()
    {
        yield return new WaitForSeconds(0.5f);
        SuccessWind.enabled = true;
    }
    IEnumerator Wait_SuccessDisable()
    {
        yield return new WaitForSeconds(3);
        Application.LoadLevel("Madlevel");
    }
   
    /// <summary>
    /// Marks current level as completed.
    /// </summary>
    void MarkLevelCompleted() {
        // Stored in the level manager's profile under the current level's name; the completed flag
        // is what WaitForAnimation reads.
        MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
        // Completed! yay!
        completed = true;
    }

    /// <summary>
    /// Waits a moment, then leaves the current level.
    /// </summary>
    IEnumerator WaitForAnimation() {
        // Wait before moving on
        yield return new WaitForSeconds(2.0f);

        if (completed) {
            // when level is completed go to next level in group
            if (MadLevelManager.MadLevel.hasExtension && MadLevelManager.MadLevel.CanContinue()) {
                MadLevelManager.MadLevel.Continue();
            }
            else if (MadLevelManager.MadLevel.HasNextInGroup(MadLevelManager.MadLevel.Type.Level)) {
                MadLevelManager.MadLevel.LoadNextInGroup(MadLevelManager.MadLevel.Type.Level);
            } else {
                // if no more levels left, go back to level selection
                LoadLevelSelectScreen();
            }
        } else {
            // when level is not completed, back to screen
            LoadLevelSelectScreen();
        }
    }

    /// <summary>
    /// Returns back to level selection screen.
    /// </summary>
    public void LoadLevelSelectScreen() {     
        // When main level defined, load it
        if (MadLevelManager.MadLevel.activeConfiguration.FindLevelByName("MainLevel") != null) {
            
            MadLevelManager.MadLevel.LoadLevelByName("MainLevel");
        }
		
        else {
            // try to find back button
            string currentGroupName = MadLevelManager.MadLevel.currentGroupName;
            // Without a MainLevel entry, the target is the lowest-ordered level of type Other in
            // the current group; if there is none, only an error is logged and no scene loads.
            MadLevelManager.MadLevelConfiguration.Group group = MadLevelManager.MadLevel.activeConfiguration.FindGroupByName(currentGroupName);

            var otherGroupLevels = (from level in MadLevelManager.MadLevel.activeConfiguration.levels
                where level.groupId == @group.id && level.type == MadLevelManager.MadLevel.Type.Other
                orderby level.order
                select level);

            MadLevelManager.MadLevelConfiguration.Level backButtonLevel = otherGroupLevels.FirstOrDefault();
            if (backButtonLevel != null) {
                MadLevelManager.MadLevel.LoadLevelByName(backButtonLevel.name);
            } else {
                Debug.LogError("Cannot found level to get back to :-(");
            }
        }
    }
}
