/*
 * Builds a horizontal strip of flag buttons from spritelist, skipping flags whose character in the
 * saved "unlock_flags" string is '0', and stores a clicked flag's index as "mylogo". Start finds
 * the scroll container, shows the saved logo on the "edit_flag" image, then calls refresh.
 * ClickedFlag saves the choice, updates that image and asks TeamMenuButtons to close.
 */
using UnityEngine;
using UnityEngine.UI;

public class flaginitsc : MonoBehaviour {

public Sprite[] spritelist;
public GameObject mybutton;
private Transform scrollpanel;
	
	// Use this for initialization
	void Start () {
	
	    		scrollpanel=transform.FindChild("Scroller").FindChild("GreyPanel").FindChild("ScrollPanel");


		GameObject.Find("edit_flag").GetComponent<Image>().sprite=spritelist[PlayerPrefs.GetInt("mylogo",0)];

		refresh();

	}
    	
    	public void refresh()
    		{
		    	// Destroy takes effect at the end of the frame, so childCount stays fixed while
		    	// this loop runs and every old button is removed.
		    	for (int i=0;i<scrollpanel.childCount;i++)
		    		Destroy(scrollpanel.GetChild(i).gameObject);

		    	int n=spritelist.Length;


 // Default unlock string: one character per sprite, the first seven '1' and the rest '0'; with 10
 // sprites it is "1111111000".
 string vs="1";

 for (int i=0;i<n-1;i++)
 {


if(i<6)
vs=vs+"1";
else
vs=vs+"0";
 }



			// The saved string needs at least spritelist.Length characters, since s2 is indexed up
			// to n-1.
			char[] s2=PlayerPrefs.GetString("unlock_flags",vs).ToCharArray();

		    	int qq=0;

		    	for (int i=0;i<n;i++)
		    	{

		    		if (s2[i]=='0') continue;
		    		GameObject ss=Instantiate(mybutton);
		    		ss.transform.SetParent(scrollpanel.transform);
		    		ss.GetComponent<Image>().sprite=spritelist[i];
		    		ss.GetComponent<Button>().interactable=true;
		    		ss.GetComponent<RectTransform>().anchoredPosition=new Vector3(100+200*qq,0,0);
		    		ss.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
					 // Each lambda captures its own copy of the index rather than the shared loop
					 // variable.
					 int i2=i;

		    		ss.GetComponent<Button>().onClick.AddListener(() => {
                    
                    ClickedFlag(i2);

                });
		    		qq++;
		    	}	

		    	scrollpanel.GetComponent<RectTransform>().sizeDelta=new Vector2(qq*200,scrollpanel.GetComponent<RectTransform>().sizeDelta.y);

    		

    	}



public void ClickedFlag(int n)
{
PlayerPrefs.SetInt("mylogo",n);
PlayerPrefs.Save();
		GameObject.Find("edit_flag").GetComponent<Image>().sprite=spritelist[PlayerPrefs.GetInt("mylogo",0)];
	
FindObjectOfType<TeamMenuButtons>().Clicked("close");

}




	
	// Update is called once per frame
	void Update () {
	
	}
}
