/*
 * Handles the in-game pause dialog and the buttons that resume, retry, advance or return to the
 * menu, with ads around them. Pausing sets the static gameManager.isgamePause and a time scale of
 * 0; each button that leaves the pause or the scene restores a scale of 1, except Next.
 * Interstitials go through SendMessage to a scene object named "Admob", while the pause button
 * prefers a Unity Ads video when one is ready.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
public class gameplayUIController: MonoBehaviour {

	private bool isPause;
	public menuManager dialogManager;
	public AudioClip btnClickSound;
	
	void Start () {
		isPause = false;
		
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			gameObject.AddComponent<AudioSource> ();
		}

        GameObject.Find("Admob").SendMessage("RequestInterstitial");
        Advertisement.Initialize("YOUR_GAME_ID", false);

    }
	
	// Update is called once per frame
	void Update () {


		
		// isPause keeps a held Escape key from reopening the dialog every frame; Resume clears it.
		if (Input.GetKey (KeyCode.Escape) && !isPause) {
			
			dialogManager.LoadDialogBox (0);
			isPause = true;
			gameManager.isgamePause = true;
			Time.timeScale = 0f;
		}

	}

	public void Next(){
        buttonClick();
        // Advances the saved level by one, so gameManager picks up the following level once
        // gameplay loads.
        PlayerPrefs.SetInt ("Level Number", PlayerPrefs.GetInt ("Level Number") + 1);
		Application.LoadLevel ("Loading");
	}
	
	public void Retry(){
        buttonClick();
        Time.timeScale = 1f;
        // Shows the loaded interstitial and at once requests the next one.
        GameObject.Find("Admob").SendMessage("ShowInterstitial");
        GameObject.Find("Admob").SendMessage("RequestInterstitial");
        Application.LoadLevel ("GamePlay");
	}
	
	public void Resume(){
        buttonClick();
        Time.timeScale = 1f;
		gameManager.isgamePause = false;
		isPause = false;
		dialogManager.UnLoadDialogBox (0);	

	}
	
	public void Menu(){
        buttonClick();
        Time.timeScale = 1f;
        GameObject.Find("Admob").SendMessage("ShowInterstitial");
        GameObject.Find("Admob").SendMessage("RequestInterstitial");
        Application.LoadLevel ("MainMenu");
	}
	
	public void Pause (){
        buttonClick();

        // When no Unity ad is ready, the Admob interstitial is used instead.
        if (Advertisement.IsReady())
        {
            StartCoroutine(ShowAdWhenReady());

        }
        else
        {
            GameObject.Find("Admob").SendMessage("ShowInterstitial");
            GameObject.Find("Admob").SendMessage("RequestInterstitial");
        }
        gameManager.isgamePause = true;
		dialogManager.LoadDialogBox (0);
		Time.timeScale = 0f;
		}

    public void buttonClick()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            GetComponent<AudioSource>().clip = btnClickSound;
            GetComponent<AudioSource>().Play();
        }

    }

    IEnumerator ShowAdWhenReady()
    {
        while (!Advertisement.IsReady())
        {
            yield return null;
        }

        Advertisement.Show();


    }
}
