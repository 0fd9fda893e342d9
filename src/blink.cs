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
	/// Turns the light off for one second, switches it on, then starts the next pass. This repeats
	/// for as long as the object lives.
	/// </summary>
	IEnumerator blinking()
	{
		light.SetActive(false);
		yield return new WaitForSeconds(1.0f);
		light.SetActive(true);
		lighteffect();
	}
	void lighteffect()
	{
		StartCoroutine(blinking());
	}
}
