/*
 * Runs one boat level: a hint appears, then LetsPlay activates the HUD and controls and loads the
 * saved level's pickup count, time limit and parking and passenger objects. Parking,
 * DestinationParking, PlayerHealth and ScoreManager update the counters. Each frame Update
 * compares them: all pickups plus the final stop after unboarding wins, reaching the final stop
 * early loses, and the countdown running out loses. Both outcomes show a dialog through
 * dialogManager and then freeze time, and the gameOver and missionCompleted flags keep each from
 * firing twice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class gameManager : MonoBehaviour {

	/// <summary>
	/// Static so gameplayUIController can set it when pausing; while true, Update stops the
	/// countdown.
	/// </summary>
	public static bool isgamePause;
	public bool unBoardingDone;
	public bool destinationParking;
	
	public int maleCount;
	public int femaleCount;
	public int gameplayScore;
	public int parkingCounter;
	public int totalParkings;
    public int pickupParking;
    public int finalParking;
    public int lastPointParking;
	public int civilian;
	public GameObject[] LevelWiseParkingPoints;
	public GameObject[] Civilians;
	public GameObject[] captain;
	public GameObject[] unboardingCivils;
	public Slider BoatHealth;
	public Text scoreAnim;
	public Text gameScore;
	public Text gamePlayTime;
	public Text reason;
	public Text TotalParkings;
	public GameObject FollowCam;
	public GameObject MainCam;
	public GameObject hud;
	public GameObject BoatControl;
	public GameObject boatControls;
	public GameObject hintObj;
	public Text hintText;
	public GameObject Steering;
	public GameObject player;
	public GameObject skipBtn;
	public AudioClip complimentSound;
	public AudioClip moveSound;
	public AudioClip btnClickSound;

	public float gameTime;
	public float miliseconds;
	public float seconds;
	public float minutes;
	public bool stopTimer;
	public bool shouldStart;
	public bool isParked;
	public bool gameOver;
	public bool missionCompleted;
	public menuManager dialogManager;
	public int playerHealth = 100;

	void Start () {

	
		unBoardingDone = false;
		gameOver = false;
		isgamePause = false;
		shouldStart = false;
		playerHealth = 100;
		// Time.timeScale persists across scene loads, and a finished level leaves it at 0, so it
		// is reset here.
		Time.timeScale = 1f;
		stopTimer = false;

		StartCoroutine (play ());

		if (PlayerPrefs.GetInt ("Sound") == 1) {
			gameObject.AddComponent<AudioSource> ();
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Winning needs pickups equal to pickupParking, the final stop reached and unBoardingDone
		// from unboarding or Skip; missionCompleted is set first so the coroutine starts once.
		if (((parkingCounter == pickupParking) && (lastPointParking == finalParking)) && (!gameOver) && (!missionCompleted) && (shouldStart) && (unBoardingDone)) {
		missionCompleted = true;
		// Unlocks the next level only when the played level is the newest unlocked one: with Level
		// Number 3 and Level Completed 4 the difference is 1, so Level Completed becomes 5;
		// replaying an older level changes nothing.
		if (PlayerPrefs.GetInt ("Level Number") < PlayerPrefs.GetInt ("Level Completed")){
			if((PlayerPrefs.GetInt ("Level Completed") - PlayerPrefs.GetInt ("Level Number"))==1){
				PlayerPrefs.SetInt("Level Completed",PlayerPrefs.GetInt ("Level Completed") +1);
			}
		}
		StartCoroutine(MissionCompleted());


	}


	// Reaching the final stop before collecting every pickup ends the level as a failure.
	if (((parkingCounter != pickupParking) && (lastPointParking == finalParking)) && (!gameOver) && (!missionCompleted) && (shouldStart)) {
		gameOver = true;
		reason.text = "Objective not Achieved";
		StartCoroutine (MissionFailed ());


	}
		
		if (!gameOver && !isgamePause && shouldStart && !stopTimer) {

			//  Game Timer		
			gameTime -= Time.deltaTime;
			// gameTime counts down in seconds; 200 gives minutes 3 and seconds 20. miliseconds is
			// a separate counter that climbs 100 per second and wraps past 99.
			minutes = Mathf.Floor(gameTime / 60);
			seconds = Mathf.Floor(gameTime - minutes * 60);
			miliseconds += Time.deltaTime * 100f; 
			
			if (miliseconds > 99) {
				miliseconds = 0;
			}

			gamePlayTime.text = string.Format ("{00:00}:{01:00}:{02:00}", minutes, seconds, miliseconds);
			}

			//  Game Timer
			if (gameTime <= 0 && !gameOver && shouldStart) {
				if (gameOver) {
					return;
				}
				// Setting gameOver stops this branch, the countdown and the other outcome checks.
				gamePlayTime.text = string.Format ("{00:00}:{01:00}:{02:00}", 0, 0, 0);
				gameOver = true;
				reason.text = "Time Up";
				StartCoroutine (MissionFailed ());
		}
		}


	//Objective Management
	void Parking(int counter){
		// Each counted stop lowers the remaining total, which SettingsOfLevels set to
		// pickupParking + finalParking.
		parkingCounter += counter;
		totalParkings -= counter;
		TotalParkings.text = totalParkings.ToString ();
	}

    //Last Parking point
    void DestinationParking(int counter)
    {
        lastPointParking += counter;
        totalParkings -= counter;
        TotalParkings.text = totalParkings.ToString();
    }
    //Boat Health Management
    void PlayerHealth(){
		// The check runs before the 10-point deduction, so failure fires on the call after health
		// reaches 0: from 100, the eleventh call ends the game.
		if (playerHealth <= 0 && !gameOver && !missionCompleted) {
			gameOver=true;
			reason.text="Boat Damaged";
			StartCoroutine (MissionFailed ());
		}
		playerHealth -= 10;
		BoatHealth.value = playerHealth;
	}

	void ScoreManager(int score){ 
		gameplayScore += score;
		gameScore.text = gameplayScore.ToString ();
		scoreAnim.gameObject.SetActive (true);
		scoreAnim.text = "+" + score.ToString ();
		StartCoroutine (scorePopUp ());


	}

	//Audio Controls
	public void PlaymoveSound(){
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			GetComponent<AudioSource> ().clip = moveSound;
			GetComponent<AudioSource>().Play ();
		}
	}

	public void CivilianStatus(string name){
		if (name == "Male") {
			maleCount ++;
		} 
		else if(name == "Female") {
			femaleCount ++;
		}

	}

	IEnumerator MissionFailed(){
		
		dialogManager.LoadDialogBox (2);
		// WaitForSeconds uses scaled time, so the freeze must come after the wait; setting
		// timeScale to 0 first would stall the coroutine.
		yield return new WaitForSeconds (1.05f);
		Time.timeScale  =0f;

	}

	IEnumerator MissionCompleted(){
		yield return new WaitForSeconds (1.0f);
		dialogManager.LoadDialogBox (1);
		yield return new WaitForSeconds (2.0f);

		Time.timeScale = 0f;
		
	}

	IEnumerator scorePopUp(){
		yield return new WaitForSeconds (0.65f);
		scoreAnim.gameObject.SetActive (false);
	}

	void SettingsOfLevels(){

		// Level N enables element N-1 of LevelWiseParkingPoints and Civilians, so both arrays need
		// ten entries; an unmatched level keeps the Inspector values.
		if (PlayerPrefs.GetInt ("Level Number") == 1) {

			pickupParking = 1;
			finalParking = 1;
			gameTime = 200;
			LevelWiseParkingPoints[0].SetActive(true);
			Civilians[0].SetActive(true);

		} else if (PlayerPrefs.GetInt ("Level Number") == 2) {
			pickupParking = 2;
			finalParking = 1;
			gameTime = 360;
			LevelWiseParkingPoints[1].SetActive(true);
			Civilians[1].SetActive(true);

		} else if (PlayerPrefs.GetInt ("Level Number") == 3) {
			pickupParking = 3;
			finalParking = 1;
			gameTime = 360;
			LevelWiseParkingPoints[2].SetActive(true);
			Civilians[2].SetActive(true);
		}

		else if (PlayerPrefs.GetInt ("Level Number") == 4) {
			pickupParking = 3;
			finalParking = 1;
			gameTime = 400;
			LevelWiseParkingPoints[3].SetActive(true);
			Civilians[3].SetActive(true);
		
		} else  if (PlayerPrefs.GetInt ("Level Number") == 5) {
			pickupParking = 4;
			finalParking = 1;
			gameTime = 420;
			LevelWiseParkingPoints[4].SetActive(true);	
			Civilians[4].SetActive(true);

		} else if (PlayerPrefs.GetInt ("Level Number") == 6) {
			pickupParking = 5;
			finalParking = 1;
			gameTime = 500;
			LevelWiseParkingPoints[5].SetActive(true);
			Civilians[5].SetActive(true);
		
		} else if (PlayerPrefs.GetInt ("Level Number") == 7) {
			pickupParking = 5;
			finalParking = 1;
			gameTime = 500;
			LevelWiseParkingPoints[6].SetActive(true);	
			Civilians[6].SetActive(true);
		}
		
		else if (PlayerPrefs.GetInt ("Level Number") == 8) {
			pickupParking = 5;
			finalParking = 1;
			gameTime = 560;
			LevelWiseParkingPoints[7].SetActive(true);
			Civilians[7].SetActive(true);
			
		} else if (PlayerPrefs.GetInt ("Level Number") == 9) {
			pickupParking = 5;
			finalParking = 1;
			gameTime = 560;
			LevelWiseParkingPoints[8].SetActive(true);
			Civilians[8].SetActive(true);

		} 
		else if (PlayerPrefs.GetInt ("Level Number") == 10){
			pickupParking = 5;
			finalParking = 1;
			gameTime = 560;
			LevelWiseParkingPoints[9].SetActive(true);	
			Civilians[9].SetActive(true);
			
		} 
		gamePlayTime.text = gameTime.ToString ();


		// Level 3, for example, gives 3 pickups plus 1 final stop, so 4 is shown.
		totalParkings = pickupParking+finalParking;
		TotalParkings.text = totalParkings.ToString ();

		
	}

	public void LetsPlay(){
        buttonClick();
        hintObj.SetActive (false);
		BoatControl.SetActive (true);
		hud.SetActive (true);
		// The countdown and outcome checks in Update wait for shouldStart, so nothing runs until
		// the player dismisses the hint.
		shouldStart = true;
		player.SetActive (true);
		boatControls.SetActive (true);
		SettingsOfLevels ();

		if (PlayerPrefs.GetInt ("Steering") == 1) {
			Steering.SetActive(true);
		}
	}

	IEnumerator play(){
		yield return new WaitForSeconds (0.5f);
		hintObj.SetActive (true);
		}

	public void UnboardingCivilians(){
		StartCoroutine (unboarding ());
		}

	IEnumerator unboarding(){
		
		// stopTimer freezes the countdown so time cannot run out while the win waits for
		// unBoardingDone.
		stopTimer = true;
        destinationParking = true;
        // Uses the same Level Number - 1 index as SettingsOfLevels to swap seated passengers for
        // unboarding ones.
        Civilians [PlayerPrefs.GetInt ("Level Number")-1].SetActive(false);
		unboardingCivils [PlayerPrefs.GetInt ("Level Number")-1].SetActive(true);
		BoatControl.SetActive(false);
		hud.SetActive(false);
		FollowCam.SetActive (true);
		MainCam.SetActive (false);
		if(GameObject.Find("Steering")){
			Steering.SetActive(false);
			}
		yield return new WaitForSeconds (1.5f);
		unBoardingDone = true;
		
	}

    public void buttonClick(){
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            GetComponent<AudioSource>().clip = btnClickSound;
            GetComponent<AudioSource>().Play();
        }

    }

	public void Skip(){
		unBoardingDone = true;
		}
		

}
