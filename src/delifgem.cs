/*
 * Hides this object's Image at start when "gem_no" is stored as 0. The default of 1 keeps it
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class delifgem : MonoBehaviour
{
    public void Start()
    {
        if (PlayerPrefs.GetInt("gem_no", 1) == 0)
        {
            GetComponent<Image>().enabled = false;
        }
    }

    void Update()
    {

    }
}
