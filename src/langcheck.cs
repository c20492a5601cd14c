/*
 * Shows this object's Image only when the saved "lang" (default 0) equals arEQ0. With is5 set, the
 * first child's Text follows the same test.
 */
using UnityEngine;
using UnityEngine.UI;

public class langcheck : MonoBehaviour {
public bool is5;
public int arEQ0;



public void Start () {


if(PlayerPrefs.GetInt("lang",0)==arEQ0){
				GetComponent<Image>().enabled=true;
		}
		else
		{
GetComponent<Image>().enabled=false;
		}
		


		if(is5)
		{

				if(PlayerPrefs.GetInt("lang",0)!=arEQ0){
				transform.GetChild(0).GetComponent<Text>().enabled=false;
		}
		else
		{

				transform.GetChild(0).GetComponent<Text>().enabled=true;

		}
		}

	}
	// Update is called once per frame
	void Update () {
	
	}
}
