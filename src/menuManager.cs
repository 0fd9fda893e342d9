using UnityEngine;
using System.Collections;

/// <summary>
/// Shows and hides the gameplay dialogs: 0 pause, 1 level complete, 2 level failed.
/// </summary>
public class menuManager : MonoBehaviour {

	public GameObject[] dialogBoxes;

	public void LoadDialogBox(int index){
		dialogBoxes [index].SetActive (true);
	}

	public void UnLoadDialogBox(int index){
		dialogBoxes [index].SetActive (false);
	}
}
