/*
 * Drives the main menu scene, made of a menu canvas, a car shop canvas and a mode canvas, with
 * CanvasOfMenu, CanvasOfShop, CanvasOfModes and ClickedOnNext recording which one shows so Escape
 * can step back. The private car1, car2 and car3 flags hold the car being browsed; the next and
 * previous buttons move between them and update the lock, buy and stat panels from the
 * CarNPurchased preferences. GoForward stores the choice in PlayerPrefs and GlobalVariables, a
 * mode button sets one mode flag and loads the race scene asynchronously, and Update fills the
 * loading bar. Buying a car spends the Score preference and writes its purchase flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUIController : MonoBehaviour
{
    //Car Shop//
    public GameObject CanvasShop;
    public GameObject CanvasModes;
    public GameObject CanvasLoading;
    public GameObject CanvasMenu;
    public GameObject PreviousScene;
    public GameObject NextScene;

    public GameObject LastCar;
    public GameObject NextCar;
    public GameObject Car1Accelration;
    public GameObject Car2Accelration;
    public GameObject Car3Accelration;
    public GameObject Car1Braking;
    public GameObject Car2Braking;
    public GameObject Car3Braking;
    public GameObject Car1Handling;
    public GameObject Car2Handling;
    public GameObject Car3Handling;
    public bool Car2Lock = false;
    public bool Car3Lock = false;
    /// <summary>
    /// Exactly one of these is true at a time: Start sets car1, and the next and previous handlers
    /// clear one flag as they set its neighbour.
    /// </summary>
    private bool car1 = false;
    private bool car2 = false;
    private bool car3 = false;
    public bool Car1Lock = true;
    public bool Clicked = false;
    public bool IsbackClick = false;
    public bool CanvasOfShop = false;
    public bool CanvasOfModes = false;
    public bool CanvasOfMenu = true;
    public bool ClickedOnNext = false;
    /// <summary>
    /// Cached copy of the Score preference, set in Start and reduced by PurchaseCar before being
    /// written back.
    /// </summary>
    int PlayerScore;
    /// <summary>
    /// Static, so it outlives a scene load; Start resets it and PlayClicked to false.
    /// </summary>
    public static bool BackClicked = false;
    public GameObject MainCamera;

    /*Car Locks */
    public GameObject Lock1;
    public GameObject Lock2;
    public GameObject Buy;
    public GameObject Next;

   /* Survival Mode Locks*/
    public GameObject SurvivalMode2;
    public GameObject SurvivalMode3;
    public GameObject SurvivalMode4;

    /*ChaseMode Locks*/
    public GameObject ChaseMode2;
    public GameObject ChaseMode3;
    public GameObject ChaseMode4;

    /* Loading Screen Variables */
    AsyncOperation Loading;
    public Image Image_LoadingBar;
    /// <summary>
    /// Set by a mode button once a scene load starts, and it turns off all Escape handling in
    /// Update.
    /// </summary>
    private bool ClickedOnNextLevel = false;
    /// <summary>
    /// Tracks whether the quit dialogue is up, so Escape on the menu toggles it.
    /// </summary>
    private bool QuitShown = false;

    public Text Score;

    public GameObject MyCar1;
    public GameObject MyCar2;
    public GameObject MyCar3;
    public GameObject SoundOn;
    public GameObject SoundOff;
    public GameObject Share;
    public GameObject More;
    public GameObject QuitDialogue;
    public GameObject MenuAllUI;

    public GameObject NotEnoughCashToBuy;
    public static bool PlayClicked = false;

    // Use this for initialization
    void Start()
    {
        // On first launch there is no Sound key, so the sound-on icons show until ChekSound stores
        // the flag.
        if (!PlayerPrefs.HasKey("Sound"))
        {
            SoundOn.SetActive(true);
            SoundOff.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Sound") == 0)
        {
            SoundOn.SetActive(false);
            SoundOff.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Sound") == 1)
        {
            SoundOn.SetActive(true);
            SoundOff.SetActive(false);
        }
        // ChekSound runs 2 s later to write a missing Sound key as 1 and to set the volume and the
        // camera's AudioSource from the stored flag.
        Invoke("ChekSound", 2f);

        Application.targetFrameRate = 30;
        Time.timeScale = 1;
        // Browsing always restarts on the first car and on the menu canvas whenever this scene
        // loads.
        car1 = true;
        car2 = false;
        car3 = false;
        CanvasMenu.SetActive(true);
        CanvasModes.SetActive(false);
        CanvasLoading.SetActive(false);
        CanvasShop.SetActive(false);
        CanvasOfMenu = true;
        CanvasOfShop = false;
        CanvasOfModes = false;
        ClickedOnNext = false;
        ClickedOnNextLevel = false;
        // The mode flags are cleared here and set again by exactly one mode button before the race
        // scene loads.
        GlobalVariables.StandardMode = false;
        GlobalVariables.SurvivalMode1 = false;
        GlobalVariables.ChaseMode1 = false;
        AudioListener.volume = GlobalVariables.Sound;
        // AdditionalCarControls.Score_User gets the stored Score here and again after each
        // purchase.
        AdditionalCarControls.Score_User = PlayerPrefs.GetInt("Score");

        PlayerScore = PlayerPrefs.GetInt("Score");
        Score.text = PlayerPrefs.GetInt("Score").ToString();

        // The screen does not dim while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PlayClicked = false;
        BackClicked = false;
    }
    void ChekSound()
    {
        // The camera's music source is found by the object name Main Camera, not through the
        // MainCamera field.
        GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled = true;
        if (!PlayerPrefs.HasKey("Sound"))
        {
            // On first run this stores sound on, so later reads of the key, including
            // LevelSettingsAndGUI.Start, get 1.
            PlayerPrefs.SetInt("Sound", 1);
            AudioListener.volume = 1;
            SoundOn.SetActive(true);
            SoundOff.SetActive(false);
        }
        else
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.volume = 0;
            SoundOn.SetActive(false);
            SoundOff.SetActive(true);
            PlayerPrefs.SetInt("Sound", 0);
            GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled = false;
        }
        else if (PlayerPrefs.GetInt("Sound") == 1)
        {
            AudioListener.volume = 1;
            SoundOn.SetActive(true);
            SoundOff.SetActive(false);
            PlayerPrefs.SetInt("Sound", 1);
            GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Loading != null)
        {


            // Progress feeds the loading bar until the operation reports done, then the handle is
            // dropped so the bar stops updating.
            if (Loading.isDone == true)
            {
                Loading = null;
            }
            else
            {
                Image_LoadingBar.GetComponent<Image>().fillAmount = Loading.progress;
            }
        }
        if (ClickedOnNextLevel == false)
        {
            // Escape goes from shop to menu and from modes to shop, and on the menu it opens or
            // closes the quit dialogue; it does nothing while a level is loading.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (CanvasOfShop == true && ClickedOnNext == false)
                {
                    GoBack();
                }
                else if (CanvasOfModes == true && ClickedOnNext == true)
                {
                    CanvasShop.SetActive(true);
                    CanvasModes.SetActive(false);
                    CanvasOfModes = false;
                    ClickedOnNext = false;
                    CanvasOfShop = true;
                }
                else if (CanvasOfMenu == true)
                {
                    if (QuitShown == false)
                    {
                        QuitDialogue.SetActive(true);
                        MenuAllUI.SetActive(false);
                        QuitShown = true;
                    }
                    else if (QuitShown == true)
                    {
                        QuitDialogue.SetActive(false);
                        MenuAllUI.SetActive(true);
                        QuitShown = false;
                    }
                }
            }
        }
    }
    public void OnPlay()
    {
        print("Hello");
        CanvasMenu.SetActive(false);
        CanvasShop.SetActive(true);
        CanvasOfMenu = false;
        CanvasOfShop = true;
        // PlayClicked and BackClicked are statics that record the last menu move, and GoBack sets
        // them the other way.
        PlayClicked = true;
        BackClicked = false;
        AdsManager.SharedObject().HideAdmobInterstitial();
        AdsManager.SharedObject().HideBanner();
    }
    public void OnSoundOn()
    {
        SoundOn.SetActive(true);
        SoundOff.SetActive(false);
        AudioListener.volume = 1;
        // Stores the choice so that ChekSound, the race scene's Start and OnResume all read it as
        // the volume.
        PlayerPrefs.SetInt("Sound", 1);
        GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled = true;
        print("SoundOn Function : " + AudioListener.volume);
    }
    public void OnSoundOff()
    {
        SoundOn.SetActive(false);
        SoundOff.SetActive(true);
        // Volume 0 silences all audio through the listener, and the stored 0 makes ChekSound
        // disable the camera's AudioSource the next time this scene starts.
        AudioListener.volume = 0;
        PlayerPrefs.SetInt("Sound", 0);
        print("SoundOffffff Function : " + AudioListener.volume);
    }
    public void OnShare()
    {
        SocialNetworks.ShareURL("Turbo Traffic Car Racing", "https://play.google.com/store/apps/details?id=com.example.turbo.traffic.racing");
    }
    public void OnMore()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Developer");
    }
    public void OnQuitYes()
    {
        Application.Quit();
    }
    public void OnQuitNo()
    {
        MenuAllUI.SetActive(true);
        QuitDialogue.SetActive(false);
        QuitShown = false;
    }
    public void GoBack()
    {
		print("backclick");
        PlayClicked = false;
        MainCamera.GetComponent<testscript>().enabled = true;
        testscript.CamReached = false;
        CanvasShop.SetActive(false);
        CanvasOfShop = false;
        CanvasMenu.SetActive(true);
        CanvasOfMenu = true;
        BackClicked = true;
        AdsManager.SharedObject().ShowBanner();
    }
    /// <summary>
    /// Same steps as the Escape branch for the modes canvas, and ModesToShop repeats them as well.
    /// </summary>
    public void GoBackFromModes()
    {
        CanvasShop.SetActive(true);
        CanvasModes.SetActive(false);
        CanvasOfModes = false;
        ClickedOnNext = false;
        CanvasOfShop = true;
    }
    public void ModesToShop()
    {
        CanvasShop.SetActive(true);
        CanvasModes.SetActive(false);
        CanvasOfModes = false;
        ClickedOnNext = false;
        CanvasOfShop = true;
    }
    public void GoForward()
    {
        // The three checks are independent, but only one car flag is true. The first car always
        // goes on, while the others go on only once their purchase flag is 1; otherwise the shop
        // stays open and only the banner is hidden.
        if (car1)
        {
            PlayerPrefs.SetInt("Car1Play", 1);
            PlayerPrefs.SetInt("Car2Play", 0);
            PlayerPrefs.SetInt("Car3Play", 0);
            CanvasShop.SetActive(false);
            CanvasModes.SetActive(true);
            CanvasOfShop = false;
            CanvasOfModes = true;
            ClickedOnNext = true;
            // GlobalVariables.car1 to car3 pick the spawn animation in LevelSettingsAndGUI, while
            // the CarNPlay keys pick the active car in MyCam.
            GlobalVariables.car1 = car1;
            GlobalVariables.car2 = car2;
            GlobalVariables.car3 = car3;
        }
        if (car2 && PlayerPrefs.GetInt("Car2Purchased") == 1)
        {
            PlayerPrefs.SetInt("Car1Play", 0);
            PlayerPrefs.SetInt("Car2Play", 1);
            PlayerPrefs.SetInt("Car3Play", 0);
            CanvasShop.SetActive(false);
            CanvasModes.SetActive(true);
            CanvasOfShop = false;
            CanvasOfModes = true;
            ClickedOnNext = true;
            GlobalVariables.car1 = car1;
            GlobalVariables.car2 = car2;
            GlobalVariables.car3 = car3;
        }
        if (car3 && PlayerPrefs.GetInt("Car3Purchased") == 1)
        {
            PlayerPrefs.SetInt("Car1Play", 0);
            PlayerPrefs.SetInt("Car2Play", 0);
            PlayerPrefs.SetInt("Car3Play", 1);
            CanvasShop.SetActive(false);
            CanvasModes.SetActive(true);
            CanvasOfShop = false;
            CanvasOfModes = true;
            ClickedOnNext = true;
            GlobalVariables.car1 = car1;
            GlobalVariables.car2 = car2;
            GlobalVariables.car3 = car3;
        }
        AdsManager.SharedObject().HideBanner();
    }
    public void OnStandardMode()
    {
        // All three mode buttons load the same Standard scene and differ only in the mode flag,
        // which MyCam reads to enable traffic, hurdles or both.
        CanvasModes.SetActive(false);
        CanvasLoading.SetActive(true);
        // Blocks Escape handling in Update while the load runs.
        ClickedOnNextLevel = true;
        GlobalVariables.StandardMode = true;
        GlobalVariables.SurvivalMode1 = false;
        GlobalVariables.ChaseMode1 = false;
		Loading = Application.LoadLevelAsync("Standard");
    }
    public void SurvivalModeOne()
    {
        CanvasModes.SetActive(false);
        CanvasLoading.SetActive(true);
        ClickedOnNextLevel = true;
        GlobalVariables.StandardMode = false;
        GlobalVariables.SurvivalMode1 = true;
        GlobalVariables.ChaseMode1 = false;
		Loading = Application.LoadLevelAsync("Standard");
    }
    public void ChaseModeOne()
    {
        CanvasModes.SetActive(false);
        CanvasLoading.SetActive(true);
        ClickedOnNextLevel = true;
        GlobalVariables.StandardMode = false;
        GlobalVariables.SurvivalMode1 = false;
        GlobalVariables.ChaseMode1 = true;
		Loading = Application.LoadLevelAsync("Standard");
    }
    public void OnNextButtonClick()
    {
        // Next moves from the first car to the second and from the second to the third; on the
        // third it does nothing.
        if (car1)
        {
            LastCar.gameObject.SetActive(true);
            NextCar.gameObject.SetActive(true);
            Car1Accelration.gameObject.SetActive(false);
            Car1Braking.gameObject.SetActive(false);
            Car1Handling.gameObject.SetActive(false);
            Car2Accelration.gameObject.SetActive(true);
            Car2Braking.gameObject.SetActive(true);
            Car2Handling.gameObject.SetActive(true);
            // An unbought second car shows the lock and Buy and hides Next. A bought one is
            // unlocked only while Lock1Active is false; otherwise the lock widgets keep their
            // current state.
            if (PlayerPrefs.GetInt("Car2Purchased") == 0)
            {
                Lock1.SetActive(true);
                Buy.SetActive(true);
                Next.SetActive(false);
            }
            else if (GlobalVariables.Lock1Active == false)
            {
                Lock1.SetActive(false);
                Buy.SetActive(false);
                Next.SetActive(true);
            }
            MyCar1.SetActive(false);
            car1 = false;
            MyCar2.SetActive(true);
            car2 = true;
        }
        else if (car2)
        {
            Car2Accelration.gameObject.SetActive(false);
            Car2Braking.gameObject.SetActive(false);
            Car2Handling.gameObject.SetActive(false);
            Car3Accelration.gameObject.SetActive(true);
            Car3Braking.gameObject.SetActive(true);
            Car3Handling.gameObject.SetActive(true);
            LastCar.gameObject.SetActive(true);
            Lock1.SetActive(false);
            if (PlayerPrefs.GetInt("Car3Purchased") == 0)
            {
                Lock2.SetActive(true);
                Buy.SetActive(true);
                Next.SetActive(false);
            }
            else if (GlobalVariables.Lock2Active == false)
            {
                Lock2.SetActive(false);
                Buy.SetActive(false);
                Next.SetActive(true);
            }
            MyCar2.SetActive(false);
            car2 = false;
            MyCar3.SetActive(true);
            car3 = true;
            // The third car is the last, so the next arrow is hidden.
            NextCar.gameObject.SetActive(false);

            // Any leftover cash error is hidden while either lock flag is set.
            if (GlobalVariables.Lock1Active == true || GlobalVariables.Lock2Active == true)
            {
                NotEnoughCashToBuy.SetActive(false);
            }
        }
    }
    public void OnPreviousButtonClick()
    {
        // Previous moves from the third car back to the second and from the second to the first;
        // on the first it does nothing.
        if (car3)
        {
            NextCar.gameObject.SetActive(true);
            LastCar.gameObject.SetActive(true);
            Car3Accelration.gameObject.SetActive(false);
            Car3Braking.gameObject.SetActive(false);
            Car3Handling.gameObject.SetActive(false);
            Car2Accelration.gameObject.SetActive(true);
            Car2Braking.gameObject.SetActive(true);
            Car2Handling.gameObject.SetActive(true);
            if (PlayerPrefs.GetInt("Car2Purchased") == 0)
            {
                Lock1.SetActive(true);
                Buy.SetActive(true);
                Next.SetActive(false);
            }
            else if (GlobalVariables.Lock1Active == false)
            {
                Lock1.SetActive(false);
                Next.SetActive(true);
                Buy.SetActive(false);
            }
            Lock2.SetActive(false);
            MyCar3.SetActive(false);
            car3 = false;
            MyCar2.SetActive(true);
            car2 = true;
            if (GlobalVariables.Lock1Active == true || GlobalVariables.Lock2Active == true)
            {
                NotEnoughCashToBuy.SetActive(false);
            }
        }
        else if (car2)
        {
            // The first car needs no purchase, so its lock and Buy are hidden and Next is shown;
            // the previous arrow is hidden because this is the first car.
            MyCar2.SetActive(false);
            Lock1.SetActive(false);
            Lock2.SetActive(false);
            Buy.SetActive(false);
            Next.SetActive(true);
            Car2Accelration.gameObject.SetActive(false);
            Car2Braking.gameObject.SetActive(false);
            Car2Handling.gameObject.SetActive(false);
            Car1Accelration.gameObject.SetActive(true);
            Car1Braking.gameObject.SetActive(true);
            Car1Handling.gameObject.SetActive(true);
            car2 = false;
            MyCar1.SetActive(true);
            car1 = true;
            LastCar.gameObject.SetActive(false);
            NextCar.gameObject.SetActive(true);
            NotEnoughCashToBuy.SetActive(false);
        }
    }
    public void PurchaseCar()
    {
        // Prices are 20000 for the second car and 50000 for the third. Example: a stored Score of
        // 23500 with the second car shown leaves 3500, which is saved to PlayerPrefs, the label
        // and AdditionalCarControls.Score_User. The check reads PlayerPrefs, while the subtraction
        // uses the cached PlayerScore from Start.
        if (PlayerPrefs.GetInt("Score") >= 20000 && car2 == true)
        {
            GlobalVariables.Lock1Active = false;
            Lock1.SetActive(false);
            Next.SetActive(true);
            Buy.SetActive(false);
            PlayerScore = PlayerScore - 20000;
            AdditionalCarControls.Score_User = PlayerScore;
            PlayerPrefs.SetInt("Score", PlayerScore);
            Score.text = PlayerPrefs.GetInt("Score").ToString();
            NotEnoughCashToBuy.SetActive(false);
            PlayerPrefs.SetInt("Car2Purchased", 1);
        }
        else if (PlayerPrefs.GetInt("Score") >= 50000 && car3 == true)
        {
            Lock2.SetActive(false);
            Next.SetActive(true);
            Buy.SetActive(false);
            PlayerScore = PlayerScore - 50000;
            AdditionalCarControls.Score_User = PlayerScore;
            GlobalVariables.Lock2Active = false;
            PlayerPrefs.SetInt("Score", PlayerScore);
            Score.text = PlayerPrefs.GetInt("Score").ToString();
            NotEnoughCashToBuy.SetActive(false);
            PlayerPrefs.SetInt("Car3Purchased", 1); 
        }
        else
        {
            // With too little score, or with the first car shown, the cash error shows for 2 s and
            // then HideCashError hides it.
            NotEnoughCashToBuy.SetActive(true);
            Invoke("HideCashError", 2f);
        }
    }
	public void StartLoading (){
		// Loads the TimeMode1 scene, and Update fills Image_LoadingBar while it loads.
		Loading = Application.LoadLevelAsync("TimeMode1");
	}
    public void HideCashError()
    {
        NotEnoughCashToBuy.SetActive(false);
    }
}
