using UnityEngine;
using System.Collections;

public class blink : MonoBehaviour {

	public GameObject light;
	// Use this for initialization
	void Start () {
		lighteffect();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Turns the light off for one second, then on for one second, then starts the next pass. This
	/// repeats for as long as the object lives.
	/// </summary>
	IEnumerator blinking()
	{
		light.SetActive(false);
		yield return new WaitForSeconds(1.0f);
		light.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		lighteffect();
	}
	void lighteffect()
	{
		StartCoroutine(blinking());
	}
}
