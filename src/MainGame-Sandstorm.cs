/*
 * Moves the main camera to z 800, then shows the yellow sandstorm for field resource types 2 and
 * 5, or the white one otherwise, and hides the other.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MainGame : MonoBehaviour
{
	private void setSandstorm()
	{
		Vector3 position = Camera.main.transform.position;
		position.z = 800f;
		Camera.main.transform.position = position;
		if (GBSettings.fieldResourceType == 2 || GBSettings.fieldResourceType == 5)
		{
			// GameObject.Find sees only active objects, so this check skips one that is already
			// hidden.
			if (GameObject.Find("sandstorm_white"))
			{
				GameObject.Find("sandstorm_white").SetActive(false);
			}
			GameObject.Find("sandstorm_yellow").SetActive(true);
		}
		else
		{
			GameObject.Find("sandstorm_white").SetActive(true);
			if (GameObject.Find("sandstorm_yellow"))
			{
				GameObject.Find("sandstorm_yellow").SetActive(false);
			}
		}
	}
}
