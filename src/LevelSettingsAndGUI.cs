/*
 * Runs the race scene's HUD, pause and fail screens. Start unfreezes time, clears the shared dead
 * and fail flags, applies the stored sound flag, and finds the respawn animation object for the
 * chosen car and the car tagged Player. Escape toggles IsbackClick and calls OnPause or OnResume,
 * which swap the HUD for the pause dialogue, set time and volume, and show or hide ads. Once
 * IsPlayerDead is set, Update shows the fail dialogue.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelSettingsAndGUI : MonoBehaviour
{
	GameObject TargetCar;
	GameObject SportCoupe;
	public AnimationClip SpawnCar1;
	public AnimationClip SpawnCar2;
	public AnimationClip SpawnCar3;
	bool PlayAnimation = false;
	bool IsbackClick = false;
	public GameObject RightBrake;
	public GameObject LeftBrake;
	public GameObject Pause;
	public GameObject Score;
	public GameObject Life;
	public GameObject Respawn;
	public GameObject PauseDialogue;
	public GameObject FailDialogue;
	ShopUIController ShopObject;

	void Start()
	{
		Time.timeScale = 1;
		GlobalVariables.IsPlayerDead = false;
		GlobalVariables.IsFailOrCompleteShow = false;
		// The Sound flag is 0 or 1, so it serves directly as the listener volume, and a missing
		// key reads as 0.
		AudioListener.volume = PlayerPrefs.GetInt("Sound");
		if (GlobalVariables.car1)
		{
			SportCoupe = GameObject.FindWithTag("Spawn");
			// PingPong plays the spawn clip back and forth until StopAnimation stops it.
			SportCoupe.animation[SpawnCar1.name].wrapMode = WrapMode.PingPong;
		}
		if (GlobalVariables.car2)
		{
			SportCoupe = GameObject.FindWithTag("Spawn");
			SportCoupe.animation[SpawnCar2.name].wrapMode = WrapMode.PingPong;
		}
		if (GlobalVariables.car3)
		{
			SportCoupe = GameObject.Find("PlayerCar3");
			SportCoupe.animation[SpawnCar3.name].wrapMode = WrapMode.PingPong;
		}
		TargetCar = GameObject.FindWithTag("Player");
	}



	void Update()
	{
		// Escape is ignored once PlayerHealth.Die has set this flag along with IsPlayerDead.
		if (GlobalVariables.IsFailOrCompleteShow == false)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				print(IsbackClick);
				IsbackClick = !IsbackClick;
				print(IsbackClick);
				if (IsbackClick == true)
				{
					OnPause();
				}
				if (IsbackClick == false)
				{
					OnResume();
				}
			}
		}
		// This runs every frame while dead, so the HUD stays hidden and time and sound stay at
		// zero until a scene loads.
		if (GlobalVariables.IsPlayerDead)
		{

			FailDialogue.SetActive(true);
			Pause.SetActive(false);
			Score.SetActive(false);
			Life.SetActive(false);
			Respawn.SetActive(false);
			Time.timeScale = 0;
			AudioListener.volume = 0;

		}
	}

	public void RespawnMe()
	{
		// Only a live car slower than 15 along z respawns: the clip plays, the car jumps 15 units
		// ahead, and StopAnimation follows 2.8 s of scaled time later, so a pause in that window
		// delays it.
		if (TargetCar.transform.rigidbody.velocity.z < 15 && GlobalVariables.IsPlayerDead == false)
		{
			if (GlobalVariables.car1)
			{
				SportCoupe.animation.CrossFade(SpawnCar1.name, 0.5f);
			}
			else if (GlobalVariables.car2)
			{
				SportCoupe.animation.CrossFade(SpawnCar2.name, 0.5f);
			}
			else if (GlobalVariables.car3)
			{
				SportCoupe.animation.CrossFade(SpawnCar3.name, 0.5f);
			}
			TargetCar.transform.position = new Vector3(TargetCar.transform.position.x, TargetCar.transform.position.y, TargetCar.transform.position.z + 15);
			Invoke("StopAnimation", 2.8f);
		}
	}
	public void StopAnimation()
	{
		SportCoupe.animation.Stop();
		if (GlobalVariables.car1)
		{
			RightBrake.SetActive(false);
			LeftBrake.SetActive(false);
		}
	}
	public void OnRestart()
	{
		Time.timeScale = 1;
		AdsManager.SharedObject().HideBanner();
		// Reloads the current scene. Start then resets timeScale and the dead and fail flags.
		Application.LoadLevel(Application.loadedLevel);
	}
	public void OnMenu()
	{
		Time.timeScale = 1;
		Application.LoadLevel("Shop");
	}
	public void OnResume()
	{
		// Clearing IsbackClick keeps Escape in step after a button resume, so the next Escape
		// pauses again.
		if (IsbackClick)
		{
			IsbackClick = false;
		}
		AudioListener.volume = PlayerPrefs.GetInt("Sound");
		Time.timeScale = 1;
		Pause.SetActive(true);
		Score.SetActive(true);
		Life.SetActive(true);
		Respawn.SetActive(true);
		PauseDialogue.SetActive(false);
		AdsManager.SharedObject().HideBanner();
		AdsManager.SharedObject().HideAdmobInterstitial();


	}
	public void OnPause()
	{
		// Setting IsbackClick lets the next Escape resume after a button pause.
		if (!IsbackClick)
		{
			IsbackClick = true;
		}
		Time.timeScale = 0;
		AudioListener.volume = 0;
		Pause.SetActive(false);
		Score.SetActive(false);
		Life.SetActive(false);
		Respawn.SetActive(false);
		PauseDialogue.SetActive(true);
		print(IsbackClick);
		AdsManager.SharedObject().ShowBanner();
		AdsManager.SharedObject().ShowAdmobInterstitial();
	}


}
