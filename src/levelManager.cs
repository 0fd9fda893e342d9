/*
 * Drives the level-select screen: it seeds first-run progress, enables one button per unlocked
 * level and swaps between two selection panels. Choosing a level stores it as "Level Number",
 * shows an interstitial and loads GamePlay two seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class levelManager : MonoBehaviour {






	public Button[] levelButton;
	private bool isback;
	public AudioClip btnClickSound;
	public GameObject[] Selection_Panel;

	void Awake () {

		//Level Number
		if (PlayerPrefs.GetInt ("Level Number") == 0) {
	
			// PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts at level 1
			// with Level Completed 2, which unlocks exactly one button.
			PlayerPrefs.SetInt ("Level Number", 1);
		}
		//Level Completed
		if (PlayerPrefs.GetInt ("Level Completed") == 0) {
			
			PlayerPrefs.SetInt ("Level Completed", 2);				
		}
	}

	// Use this for initialization
	void Start () {

		if (PlayerPrefs.GetInt ("Sound") == 1) {
			gameObject.AddComponent<AudioSource> ();
			
		}
		LevelsUnlocking ();
		GameObject.Find ("Admob").SendMessage ("RequestInterstitial");
		}

	// Update is called once per frame
	void Update () {

		if (Input.GetKey (KeyCode.Escape) && !isback) {
			
			// isback stops a held Escape key from requesting the scene load again on later frames.
			Application.LoadLevel("MainMenu");
			isback = true;
		}

	}


	public void levelSetting(int levelNum){
        buttonClick();
		
		PlayerPrefs.SetInt ("Level Number", levelNum);
		GameObject.Find ("Admob").SendMessage ("ShowInterstitial");
		GameObject.Find ("Admob").SendMessage ("RequestInterstitial");
		StartCoroutine (waitForAds());
	}

	public void SceneSetting(int sceneNum){
        buttonClick();
		PlayerPrefs.SetInt ("Scene Number", sceneNum);
        Selection_Panel[1].SetActive(true);
        Selection_Panel[0].SetActive(false);

    }

	void LevelsUnlocking () {		
		// Enables buttons 0 through Level Completed - 2: with Level Completed 4, indices 0–2,
		// levels 1–3, become usable.
		for (int i = 0; i < (PlayerPrefs.GetInt ("Level Completed") - 1); i++) {
			
			levelButton [i].interactable = true;
		}		
	}

    public void buttonClick(){

        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            GetComponent<AudioSource>().clip = btnClickSound;
            GetComponent<AudioSource>().Play();
        }

    }

    public void BackToSceneSelection()
    {
        buttonClick();

        Selection_Panel[0].SetActive(true);
        Selection_Panel[1].SetActive(false);
    }

    public void BackToMainMenu(){
        buttonClick();

        Application.LoadLevel ("MainMenu");
	}

	public void Next(){

        buttonClick();
        Selection_Panel[1].SetActive(true);
        Selection_Panel[0].SetActive(false);
    }

    IEnumerator waitForAds(){
		yield return new WaitForSeconds (2f);
		Application.LoadLevel ("GamePlay");
		
	}



	

}
