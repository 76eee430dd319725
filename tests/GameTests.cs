using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's and the game's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // A clean start: no prefs but those given, the flags as at launch, then the scene's first frame.
    static void Load(string scene, params (string key, int value)[] prefs)
    {
        // Register clears the scene list before adding Shop and Standard, so calling it for every
        // test keeps the build list at those two scenes.
        Scenes.Register();
        // Reset wipes the prefs, so a test's own prefs are set only after it; the GlobalVariables
        // and ad flags are reset by hand because static fields outlive both Reset and a scene load
        // and would carry one test's choices into the next.
        Engine.Reset();
        GlobalVariables.IsPlayerDead = GlobalVariables.IsFailOrCompleteShow = false;
        GlobalVariables.StandardMode = GlobalVariables.SurvivalMode1 = GlobalVariables.ChaseMode1 = false;
        GlobalVariables.car1 = GlobalVariables.car2 = GlobalVariables.car3 = false;
        GlobalVariables.Lock1Active = GlobalVariables.Lock2Active = true;
        AdsManager.SharedObject().BannerShowing = AdsManager.SharedObject().InterstitialShowing = false;
        // Set before the scene is built, so the scripts' Start, which runs in the frame below,
        // already finds them.
        foreach (var pref in prefs) PlayerPrefs.SetInt(pref.key, pref.value);
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    // Through the shop as a player goes: car number `car` (2 and 3 bought), then a mode button.
    static void Level(string mode = "OnStandardMode", int car = 1)
    {
        // Both extra cars count as bought, so GoForward opens the modes whichever car is picked;
        // for car 3 the loop below clicks Next twice.
        Load("Shop", ("Car2Purchased", 1), ("Car3Purchased", 1));
        Player.Click("OnPlay");
        for (int i = 1; i < car; i++) Player.Click("OnNextButtonClick");
        Player.Click("GoForward");
        Player.Click(mode);
        // One second is 30 frames: the mode button's load, as the loading-bar test shows, replaces
        // the shop at the end of the fourth frame, so the level's scripts start in the fifth and
        // run for the rest of the second.
        Engine.Run(1);
    }

    /// <summary>
    /// FindWithTag skips inactive objects, so this is the one car the level enabled, and null once
    /// that car is gone or hidden.
    /// </summary>
    static GameObject Car => GameObject.FindWithTag("Player");
    static ShopUIController Shop => Engine.objects.Select(o => o.GetComponent<ShopUIController>()).First(c => c != null);
    /// <summary>
    /// Prefabs are taken out of Engine.objects, so only spawned copies, which keep the prefab's
    /// tag, are counted.
    /// </summary>
    static GameObject[] Traffic() => Engine.objects.Where(o => o.tag.EndsWith("Traffic")).ToArray();

    static void Showing(bool shown, params string[] names)
    {
        // GameObject.Find ignores objects inactive in the hierarchy, so a child of a hidden canvas
        // counts as hidden even when it is active itself.
        foreach (var name in names) Assert.True(GameObject.Find(name) != null == shown, name + (shown ? " is hidden" : " is shown"));
    }

    static void Escape()
    {
        // Input.NextFrame, at the start of the frame below, turns the release into GetKeyUp, which
        // reads true for that frame's Updates only.
        Input.Release(KeyCode.Escape);
        Engine.Frame();
    }

    // Drives at 40 until the first wave of traffic is out.
    static void Wave()
    {
        Car.rigidbody.velocity = new Vector3(0, 0, 40);
        // At most 200 frames, about 6.7 s; stops at the first frame that has any traffic copy.
        for (int i = 0; i < 200 && Traffic().Length == 0; i++) Engine.Frame();
    }

    // Collisions with each kind of traffic and the hurdle in turn, a frame each.
    static void Hit(int times)
    {
        var car = Car;
        // Three traffic prefabs then the hurdle, so i % 4 takes each in turn: of ten hits, the
        // fourth and eighth are with the hurdle.
        var prefabs = car.GetComponent<SpawnTrafficNew>().trafficprefabs.Concat(car.GetComponent<HurdlesInstantiate>().hurdleprefabs).ToArray();
        for (int i = 0; i < times; i++)
        {
            // The prefab's own collider goes straight to the car's scripts, so no spawned object
            // has to be near the car.
            car.SendMessage("OnCollisionEnter", new Collision { collider = prefabs[i % prefabs.Length].GetComponent<Collider>() });
            Engine.Frame();
        }
    }

    static void Paused(bool paused)
    {
        // Paused means time stopped, the pause dialogue up and the driving HUD hidden; resumed is
        // the reverse at time scale 1.
        Assert.Equal(paused ? 0 : 1, Time.timeScale);
        Showing(paused, "PauseDialogue");
        Showing(!paused, "Pause", "Score", "Life", "Respawn");
    }

    [Fact]
    public void FirstLaunchShowsSoundOnAndSavesItAfterTwoSeconds()
    {
        Load("Shop");
        Showing(true, "SoundOn");
        Showing(false, "SoundOff");
        // Nothing is saved at launch; the flag shows up only after two seconds, 60 frames.
        Assert.False(PlayerPrefs.HasKey("Sound"));
        Engine.Run(2);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Showing(true, "SoundOn");
    }

    [Fact]
    public void MenuFollowsTheSavedSoundFlagAndShowsTheSavedScore()
    {
        Load("Shop", ("Sound", 0), ("Score", 1234));
        Showing(true, "SoundOff");
        Showing(false, "SoundOn");
        Assert.Equal("1234", Shop.Score.text);
        Engine.Run(2);
        // Two seconds after a saved 0 the listener is muted and the camera's audio source is off.
        Assert.Equal(0, AudioListener.volume);
        Assert.False(GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled);
    }

    [Fact]
    public void SoundButtonsSaveTheFlagAndSetTheVolume()
    {
        Load("Shop", ("Sound", 1));
        Player.Click("OnSoundOff");
        Assert.Equal((0, 0f), (PlayerPrefs.GetInt("Sound"), AudioListener.volume));
        Showing(true, "SoundOff");
        Player.Click("OnSoundOn");
        Assert.Equal((1, 1f), (PlayerPrefs.GetInt("Sound"), AudioListener.volume));
        Showing(true, "SoundOn");
    }

    [Fact]
    public void PlayAndBackMoveBetweenMenuShopAndModes()
    {
        Load("Shop");
        Player.Click("OnPlay");
        Showing(true, "CanvasShop");
        Showing(false, "CanvasMenu");
        // The camera starts at the origin and its target view is at z 10; at 10 units a second, 30
        // frames of a third of a unit bring it there, where MoveTowards lands exactly on the
        // target and the script sets CamReached and disables itself.
        Engine.Run(1);
        Assert.True(testscript.CamReached);
        // Called directly rather than through Click, so the two checks below see the camera script
        // enabled and CamReached cleared with no frame in between.
        Shop.GoBack();
        Assert.True(GameObject.Find("Main Camera").GetComponent<testscript>().enabled);
        Assert.False(testscript.CamReached);
        Engine.Frame();
        Showing(true, "CanvasMenu");
        Showing(false, "CanvasShop");
        Player.Click("OnPlay");
        Escape();
        Showing(true, "CanvasMenu");
        Showing(false, "CanvasShop");
        Player.Click("OnPlay");
        // Each of the three ways back from the modes is tried after opening them again, and each
        // must land on the shop, not the menu.
        foreach (var back in new Action[] { () => Player.Click("GoBackFromModes"), () => Player.Click("ModesToShop"), Escape })
        {
            Player.Click("GoForward");
            Showing(true, "CanvasModes");
            back();
            Showing(true, "CanvasShop");
            Showing(false, "CanvasModes", "CanvasMenu");
        }
    }

    [Fact]
    public void EscapeOnTheMenuTogglesTheQuitDialogue()
    {
        Load("Shop");
        Escape();
        Showing(true, "QuitDialogue");
        Showing(false, "MenuAllUI");
        Escape();
        Showing(false, "QuitDialogue");
        Showing(true, "MenuAllUI");
        // Escape opens the dialogue again so that OnQuitNo has something to close.
        Escape();
        Player.Click("OnQuitNo");
        Showing(false, "QuitDialogue");
        Escape();
        Showing(true, "QuitDialogue");
        Player.Click("OnQuitYes");
        // The stub's Application.Quit only sets this flag.
        Assert.True(Engine.quitting);
    }

    [Fact]
    public void BrowsingShowsLockAndBuyForCarsNotBoughtAndNextForBoughtOnes()
    {
        Load("Shop");
        Player.Click("OnPlay");
        Player.Click("OnNextButtonClick");
        Showing(true, "MyCar2", "Lock1", "Buy", "Car2Accelration", "LastCar");
        Showing(false, "MyCar1", "Next");
        Player.Click("OnNextButtonClick");
        Showing(true, "MyCar3", "Lock2", "Buy", "Car3Handling");
        Showing(false, "MyCar2", "Lock1", "Next", "NextCar");
        // Marks car 2 bought the way the buying test shows PurchaseCar does, by pref and lock
        // flag, without spending score.
        PlayerPrefs.SetInt("Car2Purchased", 1);
        GlobalVariables.Lock1Active = false;
        Player.Click("OnPreviousButtonClick");
        Showing(true, "MyCar2", "Next", "NextCar");
        Showing(false, "Lock1", "Lock2", "Buy", "Car3Handling");
        Player.Click("OnPreviousButtonClick");
        Showing(true, "MyCar1", "Next", "Car1Braking");
        Showing(false, "MyCar2", "LastCar", "Buy");
    }

    [Fact]
    public void BuyingCarTwoFor20000LeavesTheRestSaved()
    {
        Load("Shop", ("Score", 25000));
        Player.Click("OnPlay");
        Player.Click("OnNextButtonClick");
        Player.Click("PurchaseCar");
        // 25000 less car 2's price of 20000 leaves 5000, both saved and shown.
        Assert.Equal(5000, PlayerPrefs.GetInt("Score"));
        Assert.Equal("5000", Shop.Score.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Car2Purchased"));
        Assert.False(GlobalVariables.Lock1Active);
        Showing(true, "Next");
        Showing(false, "Lock1", "Buy", "NotEnoughCashToBuy");
    }

    [Theory]
    [InlineData(19999, 1)]
    [InlineData(49999, 2)]
    public void TooLittleCashShowsTheMessageForTwoSeconds(int score, int nextClicks)
    {
        // 19999 is one short of car 2's 20000; with two clicks, 49999 is still too little for car
        // 3.
        Load("Shop", ("Score", score));
        Player.Click("OnPlay");
        for (int i = 0; i < nextClicks; i++) Player.Click("OnNextButtonClick");
        Player.Click("PurchaseCar");
        Showing(true, "NotEnoughCashToBuy", "Buy");
        // A failed buy changes neither the score nor any purchase flag.
        Assert.Equal(score, PlayerPrefs.GetInt("Score"));
        Assert.False(PlayerPrefs.HasKey("Car2Purchased") || PlayerPrefs.HasKey("Car3Purchased"));
        Engine.Run(2);
        Showing(false, "NotEnoughCashToBuy");
    }

    [Fact]
    public void GoForwardSavesTheChosenCarAndOpensTheModesOnlyForABoughtCar()
    {
        Load("Shop", ("Car2Purchased", 1));
        Player.Click("OnPlay");
        Player.Click("GoForward");
        // GoForward saves the car on show as 1 and the other two as 0.
        Assert.Equal((1, 0, 0), (PlayerPrefs.GetInt("Car1Play"), PlayerPrefs.GetInt("Car2Play"), PlayerPrefs.GetInt("Car3Play")));
        Assert.True(GlobalVariables.car1);
        Showing(true, "CanvasModes");
        Showing(false, "CanvasShop");
        Player.Click("ModesToShop");
        Player.Click("OnNextButtonClick");
        Player.Click("GoForward");
        Assert.Equal((0, 1, 0), (PlayerPrefs.GetInt("Car1Play"), PlayerPrefs.GetInt("Car2Play"), PlayerPrefs.GetInt("Car3Play")));
        Assert.True(GlobalVariables.car2 && !GlobalVariables.car1);
        Showing(true, "CanvasModes");
        Showing(false, "CanvasShop");
        Player.Click("ModesToShop");
        Player.Click("OnNextButtonClick");
        Player.Click("GoForward");
        // Only car 2 was given as bought, so for car 3 nothing is saved and the shop stays; once
        // its pref is set, the same click goes through.
        Assert.Equal(0, PlayerPrefs.GetInt("Car3Play"));
        Showing(true, "CanvasShop");
        Showing(false, "CanvasModes");
        PlayerPrefs.SetInt("Car3Purchased", 1);
        Player.Click("GoForward");
        Assert.Equal(1, PlayerPrefs.GetInt("Car3Play"));
        Showing(true, "CanvasModes");
        Showing(false, "CanvasShop");
    }

    [Theory]
    [InlineData("OnStandardMode")]
    [InlineData("SurvivalModeOne")]
    [InlineData("ChaseModeOne")]
    public void EachModeButtonLoadsTheLevelWithItsFlagBehindALoadingBar(string mode)
    {
        Load("Shop");
        Player.Click("OnPlay");
        Player.Click("GoForward");
        Player.Click(mode);
        Showing(true, "CanvasLoading", "Image_LoadingBar");
        Showing(false, "CanvasModes");
        // Kept now, because the loaded level later replaces the shop's objects.
        var bar = Shop.Image_LoadingBar;
        // Escape does not bring the shop back during the load; its frame is the load's first, so
        // the bar reads 0.25.
        Escape();
        Showing(false, "CanvasShop");
        Assert.Equal(0.25f, bar.fillAmount);
        // Run(0.1f) is 3 frames, taking progress through 0.5 and 0.75 to 1, when Standard is
        // loaded.
        Engine.Run(0.1f);
        Assert.Equal("Standard", Application.loadedLevelName);
        Assert.Equal(new[] { mode == "OnStandardMode", mode == "SurvivalModeOne", mode == "ChaseModeOne" },
            new[] { GlobalVariables.StandardMode, GlobalVariables.SurvivalMode1, GlobalVariables.ChaseMode1 });
    }

    [Fact]
    public void StartLoadingAsksForASceneNotInTheBuildAndTheShopStays()
    {
        Load("Shop");
        var errors = new StringWriter();
        var stderr = Console.Error;
        // Application prints its not-in-the-build error to standard error, so that is captured and
        // put back before the asserts.
        Console.SetError(errors);
        Player.Click("StartLoading");
        Engine.Run(1);
        Console.SetError(stderr);
        // The error names the level asked for, and with no load started the shop's menu stays.
        Assert.Contains("'TimeMode1'", errors.ToString());
        Assert.Equal("Shop", Application.loadedLevelName);
        Showing(true, "CanvasMenu");
    }

    [Fact]
    public void ShareAndMoreHandTheirAddressesOn()
    {
        Load("Shop");
        var output = new StringWriter();
        var stdout = Console.Out;
        // The share stub and OpenURL both print to standard output, so capturing it shows what
        // each button passes on.
        Console.SetOut(output);
        Player.Click("OnShare");
        Player.Click("OnMore");
        Console.SetOut(stdout);
        Assert.Contains("https://play.google.com/store/apps/details?id=com.example.turbo.traffic.racing", output.ToString());
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Developer", output.ToString());
    }

    [Theory]
    [InlineData("OnStandardMode", 1, false, true)]
    [InlineData("SurvivalModeOne", 2, true, false)]
    [InlineData("ChaseModeOne", 3, true, true)]
    public void LevelStartEnablesTheChosenCarAndTheModesSpawners(string mode, int car, bool hurdles, bool traffic)
    {
        // Each row is a mode, the car chosen, and whether hurdles and traffic should spawn in that
        // mode.
        Level(mode, car);
        Assert.Equal("PlayerCar" + car, Car.name);
        // All three cars are tagged Player; only the chosen one may be active.
        Assert.Single(Engine.objects, o => o.tag == "Player" && o.activeSelf);
        Assert.Equal(hurdles, Car.GetComponent<HurdlesInstantiate>().enabled);
        Assert.Equal(traffic, Car.GetComponent<SpawnTrafficNew>().enabled);
        // At 20 units a second for 30 frames the car goes from z 14 to 34.
        Car.rigidbody.velocity = new Vector3(0, 0, 20);
        Engine.Run(1);
        Car.rigidbody.velocity = new Vector3();
        // Motion comes after Update in a frame, so this still frame lets the camera see the final
        // spot, expected at the car's x and 10 behind it, the Distance the scene gave the camera
        // script.
        Engine.Frame();
        var camera = GameObject.Find("Main Camera").transform.position;
        Assert.Equal((8.2f, 24f), (camera.x, MathF.Round(camera.z)));
    }

    [Fact]
    public void AboveSpeed30AWaveOfFourCarsAppearsInTheFourLanesAndPast2000UnitsOneMore()
    {
        Level();
        Car.rigidbody.velocity = new Vector3(0, 0, 30);
        Engine.Run(5);
        // Five seconds at speed 30 must bring no traffic.
        Assert.Empty(Traffic());
        Wave();
        // The wave spawned in the last frame's Update, before motion moved the car 40/30 units, so
        // this is where the car was when it appeared.
        var z = Car.transform.position.z - 40f / 30;
        // One copy in each lane, x -3, 4, 12 and 20, between 150 and 300 units ahead of that spot.
        Assert.Equal(new[] { (-3f, 200f), (4f, 150f), (12f, 250f), (20f, 300f) },
            Traffic().Select(t => (t.transform.position.x, MathF.Round(t.transform.position.z - z))));
        // Jumping the car to z 2100 and running 12 s must add exactly one more wave of four, eight
        // copies in all.
        Car.transform.position = new Vector3(8.2f, 0, 2100);
        Engine.Run(12);
        Assert.Equal(8, Traffic().Length);
    }

    [Fact]
    public void InSurvivalModeHurdlesAppearAheadOfTheCar()
    {
        Level("SurvivalModeOne");
        // The hurdle timer starts with the level's first frame and fires after 4 s; the car stands
        // at z 14, so the hurdle lands at 14 + 200 = 214, and the next is not yet due.
        Engine.Run(4);
        var hurdle = Assert.Single(Engine.objects, o => o.tag == "Hurdle");
        Assert.Contains(hurdle.transform.position.x, new[] { -3f, 4f, 12f, 20f });
        Assert.Equal(214, hurdle.transform.position.z);
    }

    [Fact]
    public void EachHitCostsOneHpAndTheTenthKills()
    {
        Level();
        var car = Car;
        var life = GameObject.Find("Life").GetComponent<Image>();
        // Nine hits leave HP 1 and the bar at 0.1; at one HP a hit, HP starts at 10.
        Hit(9);
        Assert.Equal(1, car.GetComponent<PlayerHealth>().HP);
        Assert.Equal(0.1f, life.fillAmount, 3);
        Assert.Same(car, Car);
        Showing(false, "FailDialogue");
        // The tenth hit takes the car away, so no active player is found, and the fail screen
        // replaces the HUD with time and sound stopped and both ads up.
        Hit(1);
        Assert.Null(Car);
        Showing(true, "FailDialogue");
        Showing(false, "Pause", "Score", "Life", "Respawn");
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        Assert.True(AdsManager.SharedObject().BannerShowing && AdsManager.SharedObject().InterstitialShowing);
    }

    [Fact]
    public void PauseButtonAndEscapePauseAndResumeUntilTheFailScreen()
    {
        Level();
        Player.Click("OnPause");
        Paused(true);
        Player.Click("OnResume");
        Paused(false);
        Escape();
        Paused(true);
        Escape();
        Paused(false);
        Player.Click("OnPause");
        // Escape resumes after the pause button as well.
        Escape();
        Paused(false);
        Hit(10);
        // Once the fail screen is up, Escape no longer pauses.
        Escape();
        Showing(false, "PauseDialogue");
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void RespawnHopsASlowCarWithItsSpawnAnimation(int chosen)
    {
        Level("OnStandardMode", chosen);
        var car = Car;
        // Cars 1 and 2 carry their animation on a child tagged Spawn, car 3 on itself, as the
        // scene builds them.
        var animation = (chosen < 3 ? GameObject.FindWithTag("Spawn") : car).animation;
        Assert.Equal(WrapMode.PingPong, animation["SpawnCar" + chosen].wrapMode);
        Player.Click("RespawnMe");
        // Standing at z 14, the car is hopped 15 units forward; the click's frame adds no motion
        // at rest.
        Assert.Equal(29, car.transform.position.z);
        Assert.True(animation.isPlaying);
        // The animation still plays after 2.7 s but has stopped by 2.9 s.
        Engine.Run(2.7f);
        Assert.True(animation.isPlaying);
        Engine.Run(0.2f);
        Assert.False(animation.isPlaying);
        // The brake buttons show for cars 2 and 3 only.
        Showing(chosen != 1, "RightBrake", "LeftBrake");
        car.rigidbody.velocity = new Vector3(0, 0, 15);
        Player.Click("RespawnMe");
        // At 15 units a second the respawn moves nothing: the 0.5 from 29 comes only from the
        // click's frame, 15/30.
        Assert.Equal(29.5f, car.transform.position.z, 3);
        Assert.False(animation.isPlaying);
    }

    [Fact]
    public void RestartReloadsTheLevelRunningAndMenuLoadsTheShop()
    {
        Level();
        Hit(10);
        // Restart reloads the level with time running, though the fail screen had stopped it.
        Player.Click("OnRestart");
        Assert.Equal("Standard", Application.loadedLevelName);
        Assert.NotNull(Car);
        Paused(false);
        Showing(false, "FailDialogue");
        Escape();
        Paused(true);
        // Menu from a paused level loads the shop and sets time back to 1.
        Player.Click("OnMenu");
        Assert.Equal("Shop", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Showing(true, "CanvasMenu");
    }

    [Fact]
    public void TouchingTrafficAddsItsPointsOnceEveryThreeSecondsToTheScoreLeftAfterBuying()
    {
        Load("Shop", ("Score", 25000));
        // Buys car 2 from 25000, leaving 5000, then plays it.
        foreach (var button in new[] { "OnPlay", "OnNextButtonClick", "PurchaseCar", "GoForward", "OnStandardMode" }) Player.Click(button);
        Engine.Run(1);
        Wave();
        var tag = Traffic()[0].tag;
        // Meet goes to the first active copy with that tag; a counted touch adds 10.
        Player.Meet(Car, tag, "OnTriggerEnter");
        Assert.Equal(5010, PlayerPrefs.GetInt("Score"));
        // A touch 2.9 s later adds nothing, one at 3 s counts again, and the 3 s wait then starts
        // over from that touch.
        Engine.Run(2.9f);
        Player.Meet(Car, tag, "OnTriggerEnter");
        Assert.Equal(5010, PlayerPrefs.GetInt("Score"));
        Engine.Run(0.1f);
        Player.Meet(Car, tag, "OnTriggerEnter");
        Assert.Equal(5020, PlayerPrefs.GetInt("Score"));
        Engine.Run(2.9f);
        Player.Meet(Car, tag, "OnTriggerEnter");
        Assert.Equal(5020, PlayerPrefs.GetInt("Score"));
        // The score was saved on each touch, so the shop reads 5020 after the level.
        Player.Click("OnMenu");
        Assert.Equal("5020", Shop.Score.text);
    }
}
