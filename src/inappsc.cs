/*
 * Shows a scrollable row of coin pack buttons and credits coins for the chosen pack. Start fills
 * exps with Arabic or English labels by "lang", finds the scroll panel under Panel_inapp and
 * builds the row. Each button has two listeners: ClickedFlag records the pack in sen, shows its
 * label and enables Button_Save, and ClickedFlag2 greys that button's highlight. SavedSp rebuilds
 * the row, which disables Button_Save and clears the label, then adds the coins for sen.
 */
using UnityEngine;
using UnityEngine.UI;

public class inappsc : MonoBehaviour {
public Sprite[] spritelist;
private Transform scrollpanel;
	public string[] exps;
	private int sen;

	public GameObject mybutton;
	public void Refresh () {

	refresh();

	}
    	

	// Use this for initialization
	void Start () {
		
		if(PlayerPrefs.GetInt("lang",0)==0)
		{

			exps[0]="١٠٠ نقطة مقابل ١$";
			exps[1]="٢٥٠ نقطة مقابل ٢$";
			exps[2]="٥٠٠ نقطة مقابل ٥$";
			exps[3]="١٠٠٠ نقطة مقابل ١٠$";
			exps[4]="٢٠٠٠ نقطة مقابل ٢٠$";
			exps[5]="٥٠٠٠ نقطة مقابل ٥٠$";

		}
		else{

			exps[0]="100 for 1$";
			exps[1]="250 for 2$";
			exps[2]="500 for 5$";
			exps[3]="1000 for 10$";
			exps[4]="2000 for 20$";
			exps[5]="5000 for 50$";
		}

	    	scrollpanel=GameObject.Find("Panel_inapp").transform.FindChild("Scroller").FindChild("GreyPanel").FindChild("ScrollPanel");
			

		Refresh();

	}
    public void refresh()
    		{
		    	for (int i=0;i<scrollpanel.childCount;i++)
		    		Destroy(scrollpanel.GetChild(i).gameObject);

		    	int n=spritelist.Length;


			// With nothing saved, the default is one '0' per sprite.
			string vs=string.Empty;

			for (int i=0;i<n;i++)
			{
			vs=vs+"0";
			}
			
			char[] s2=PlayerPrefs.GetString("unlock_special",vs).ToCharArray();
				
				

				// The first six entries become '1' whatever was saved, so packs 0 to 5 always
				// show. The string needs at least six characters and at least spritelist.Length.
				s2[0]='1';
				s2[1]='1';
				s2[2]='1';
				s2[3]='1';
				s2[4]='1';
				s2[5]='1';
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
					 int i2=i;
					 // i2 is the sprite index, used with exps; j2 is the position in the row, used
					 // to pick the scroll panel child.
					 int j2=qq;
		    		ss.GetComponent<Button>().onClick.AddListener(() => {
                    
                    ClickedFlag(i2);

                });
					ss.GetComponent<Button>().onClick.AddListener(() => {
                    
                    ClickedFlag2(j2);

                });
		    		qq++;
		    	}	

		    	scrollpanel.GetComponent<RectTransform>().sizeDelta=new Vector2(qq*200,scrollpanel.GetComponent<RectTransform>().sizeDelta.y);

    		GameObject.Find("Panel_inapp").transform.FindChild("Button_Save").GetComponent<Button>().interactable=false;
			GameObject.Find("Panel_inapp").transform.FindChild("Exp").GetComponent<Text>().text=string.Empty;


    	}

public void SavedSp()
{
SoundManager.PlaySFX("Event 5", false, 0.0f,  float.MaxValue,  float.MaxValue, new Vector3(), null, SoundDuckingSetting.DoNotDuck, 0.0f, 1.0f);
		PlayerPrefs.Save();

Refresh();


int k=0;

// sen selects the coins: 0→100, 1→250, 2→500, 3→1000, 4→2000, 5→5000, matching the exps labels.
// Any other value adds 0.
if(sen==0)k=100;
		if(sen==1)k=250;
		if(sen==2)k=500;
		if(sen==3)k=1000;
		if(sen==4)k=2000;
		if(sen==5)k=5000;


	PlayerPrefs.SetInt("coins",PlayerPrefs.GetInt("coins",0)+k);
		PlayerPrefs.Save();
		GameObject.Find("Coins Panel").transform.GetChild(0).GetComponent<Text>().text=string.Empty+PlayerPrefs.GetInt("coins",0).ToString();
		                                                      GameObject.Find("CoinsText").GetComponent<Text>().text=string.Empty+PlayerPrefs.GetInt("coins",0);



}
public void ClickedFlag2(int n)
{
SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"), false, 0.0f,  float.MaxValue,  float.MaxValue, new Vector3(), null, SoundDuckingSetting.DoNotDuck, 0.0f, 1.0f);
ColorBlock cb;



				for (int i=0;i<scrollpanel.childCount;i++)
				{
					 // First every child gets the clicked button's colors with a white highlight,
					 // which resets them all. Then only the clicked one is set to grey.
					 cb=scrollpanel.GetChild(n).GetComponent<Button>().colors;
					cb.highlightedColor=Color.white;
					scrollpanel.GetChild(i).GetComponent<Button>().colors=cb;
				}


				 cb=scrollpanel.GetChild(n).GetComponent<Button>().colors;
					cb.highlightedColor=Color.grey;
					scrollpanel.GetChild(n).GetComponent<Button>().colors=cb;




}
public void ClickedFlag(int n)
{
SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"), false, 0.0f,  float.MaxValue,  float.MaxValue, new Vector3(), null, SoundDuckingSetting.DoNotDuck, 0.0f, 1.0f);
sen=n;
GameObject.Find("Panel_inapp").transform.FindChild("Exp").GetComponent<Text>().text=exps[n];
		
		GameObject.Find("Panel_inapp").transform.FindChild("Exp").GetComponent<arabicSet>().s=exps[n];
		// Start2 on arabicSet runs only when lang is 0, the case that filled exps with Arabic
		// labels.
		if(PlayerPrefs.GetInt("lang",0)==0) GameObject.Find("Panel_inapp").transform.FindChild("Exp").GetComponent<arabicSet>().Start2();

		GameObject.Find("Panel_inapp").transform.FindChild("Button_Save").GetComponent<Button>().interactable=true;
	
	}
}
