/*
 * Reveals an objective message on a UI Text one character at a time. Start looks up a passenger
 * count from the saved "Level Number", builds the message from it when scriptedText is set, and
 * starts TypeText, which plays a click per letter when sound is on and a clip is assigned.
 * AssignedText makes it retype whatever the Text already holds instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextTyper : MonoBehaviour
{
    public int civilian;
    private string objective_text = string.Empty;
    public float letterPause;
    private string message;
    private Text textComp;
    public bool scriptedText;
    public bool AssignedText;
    public AudioClip typingSound;
    void Start()
    {
        // The AudioSource exists only under this condition, and TypeText repeats the same check
        // before using it.
        if ((PlayerPrefs.GetInt("Sound") == 1) && (typingSound))
        {
            gameObject.AddComponent<AudioSource>();
            GetComponent<AudioSource>().clip = typingSound;
        }

        // SettingObjective must run first so civilian holds the level's count when
        // SetObjectiveText builds the string.
        SettingObjective();
        SetObjectiveText();
    }
    IEnumerator TypeText()
    {
        textComp = GetComponent<Text>();
        if (AssignedText)
        {
            message = textComp.text;   
        }
        else
        {
            message = objective_text;   
        }
        textComp.text = string.Empty;
        foreach (char letter in message.ToCharArray())
        {
            textComp.text += letter;
            if ((PlayerPrefs.GetInt("Sound") == 1) && (typingSound))
            {
                GetComponent<AudioSource>().Play();
            }
            yield return new WaitForSeconds(letterPause);
        }
    }
    public void SetObjectiveText()
    {
        if (scriptedText)
        {
            // For example, level 4 sets civilian to 5, giving "You Have to Pick 5 Passengers" and
            // the drop-off line. Without scriptedText, objective_text stays empty.
            objective_text = "You Have to Pick " + civilian.ToString() + " Passengers \n \n and drop them at their destination";
        }
        StartCoroutine(TypeText());
    }
    void SettingObjective()
    {
        // Levels outside 1–10 match no branch, leaving civilian at its Inspector value.
        if (PlayerPrefs.GetInt("Level Number") == 1)
        {
            civilian = 1;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 2)
        {
            civilian = 3;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 3)
        {
            civilian = 4;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 4)
        {
            civilian = 5;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 5)
        {
            civilian = 5;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 6)
        {
            civilian = 5;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 7)
        {
            civilian = 6;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 8)
        {
            civilian = 6;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 9)
        {
            civilian = 6;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 10)
        {
            civilian = 6;
        }
    }
}
