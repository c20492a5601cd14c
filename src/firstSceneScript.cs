/*
 * Splash scene. On first run it stores language 0 for Arabic systems and 1 otherwise, then resets
 * skipblink, saves, and loads scene 1 after three seconds.
 */
using UnityEngine;

public class firstSceneScript : MonoBehaviour
{
	void Start()
	{

        if (!PlayerPrefs.HasKey("lang"))
        {
            if (Application.systemLanguage == SystemLanguage.Arabic)
            {
                PlayerPrefs.SetInt("lang", 0);
            }
            else
            {
                PlayerPrefs.SetInt("lang", 1);
            }
        }

        PlayerPrefs.SetInt("skipblink", 0);
        PlayerPrefs.Save();
		Invoke("loadMainMenu",3);
	}
	void loadMainMenu()
	{
        Application.LoadLevel(1);
	}
	void Update()
	{
	
	}

}
