/*
 * Shows the unlocked special powers as buttons in a scroll panel and stores the player's pick
 * under myspecial. Start fills the descriptions, finds the panel, shows the saved sprite and calls
 * Refresh. Refresh tints the slot images and rebuilds the buttons through refresh. A click runs
 * ClickedFlag, which records the choice and enables Save, and ClickedFlag2, which marks the
 * button; SavedSp persists the choice and closes the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class specialSc : MonoBehaviour {

	public Sprite[] spritelist;
	
	private Transform scrollpanel;
	private int sen;
	
	public String[] exps;
	
	public GameObject mybutton;
	
	/// <summary>
	/// Each set flag makes its inp image opaque white; images with a clear flag keep their current
	/// color.
	/// </summary>
	public void Refresh(){
	
		if(PlayerPrefs.GetInt("unlock_active_k",0)==1){
			transform.FindChild("inp1").GetComponent<RawImage>().color=new Color(1,1,1,1);
		}
		if(PlayerPrefs.GetInt("unlock_active_sp1",0)==1){
			transform.FindChild("inp2").GetComponent<RawImage>().color=new Color(1,1,1,1);
		}
		
		if(PlayerPrefs.GetInt("unlock_active_sp2",0)==1){
			transform.FindChild("inp3").GetComponent<RawImage>().color=new Color(1,1,1,1);
		}
		if(PlayerPrefs.GetInt("unlock_active_sp3",0)==1){
			transform.FindChild("inp4").GetComponent<RawImage>().color=new Color(1,1,1,1);
		}
		
		if(PlayerPrefs.GetInt("unlock_active_c",0)==1){
			transform.FindChild("inp5").GetComponent<RawImage>().color=new Color(1,1,1,1);
		}
		
		if(PlayerPrefs.GetInt("unlock_active_s",0)==1){
			transform.FindChild("inp6").GetComponent<RawImage>().color=new Color(1,1,1,1);
		}
		refresh();
	}
	
	void Start () {
	
		// Fills an array sized in the Inspector, so exps needs at least six entries, indexed like
		// spritelist.
		exps[0]="<b>Fire Shot:</b> Shoot the ball with the power of volcanic fire.";
		exps[1]="<b>Recharge:</b> Fill the stamina of every team member.";
		exps[2]="<b>Lighning Strike:</b> Hit every opponent with a bolt of lightning.";
		exps[3]="<b>Force Field:</b> Erect a force field protecting your goal.";
		exps[4]="<b>Cake:</b> Make every opponent team member move slower.";
		exps[5]="<b>Chili:</b> Make every team member move faster.";
		
	
		// refresh uses scrollpanel, so Refresh must not run before this lookup.
		scrollpanel=GameObject.Find("Panel_Special").transform.FindChild("Scroller").FindChild("GreyPanel").FindChild("ScrollPanel");
		
		
		if(PlayerPrefs.HasKey("myspecial")){
			GameObject.Find("SpecPow").GetComponent<Image>().sprite=spritelist[PlayerPrefs.GetInt("myspecial")];
		}
		
		Refresh();
	}
	
	public void refresh(){
	
		for(int i=0;i<scrollpanel.childCount;i++){
			UnityEngine.Object.Destroy(scrollpanel.GetChild(i).gameObject);
		}

			int fl=spritelist.Length;
			string mystring="";
			
			for(int i=0;i<fl;i++){
				mystring+="0";
			}
			
			
			// The default is one '0' per sprite, so with nothing saved no buttons are built.
			char[] mychars=PlayerPrefs.GetString("unlock_special",mystring).ToCharArray();
			
			int next=0;
			
			for(int i=0;i<fl;i++){

				if(mychars[i]=='0'){
					continue;
				}
				
			    GameObject go=(GameObject)UnityEngine.Object.Instantiate(mybutton);
				go.transform.SetParent (scrollpanel.transform);
				go.GetComponent<Image>().sprite=spritelist[i];
				
				   go.GetComponent<Button>().interactable=true;
				
				// The n-th shown button sits at x = 100 + 200*n, so the third is at 500; the panel
				// width later becomes 200 per button.
				go.GetComponent<RectTransform>().anchoredPosition=new Vector3(100+200*next,0,0);
				go.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
				
				// A C# for-loop variable is shared by every iteration, so these copies give each
				// lambda its own index.
				int my2=i;
				go.GetComponent<Button>().onClick.AddListener(()=>this.ClickedFlag(my2));
				
				int my=next;
				go.GetComponent<Button>().onClick.AddListener(()=>this.ClickedFlag2(my));
				
				next++;
			}
			
			scrollpanel.GetComponent<RectTransform>().sizeDelta=new Vector2(next*200,scrollpanel.GetComponent<RectTransform>().sizeDelta.y);
			
			GameObject.Find("Panel_Special").transform.FindChild("Button_Save").GetComponent<Button>().interactable=false;
			
			GameObject.Find("Panel_Special").transform.FindChild("Exp").GetComponent<Text>().text=string.Empty;
	}
	
	public void SavedSp(){
	
					PlayerPrefs.SetInt("myspecial",sen);
					PlayerPrefs.Save();
			
			GameObject.Find("SpecPow").GetComponent<Image>().sprite=spritelist[PlayerPrefs.GetInt("myspecial")];
		
		Refresh();
		GameObject.FindObjectOfType<TeamMenuButtons>().Clicked("close");
	}
		
		/// <summary>
		/// Copies child n's ColorBlock with a white highlight onto every button, then gives child n
		/// a grey one; ColorBlock is a struct, so each copy must be assigned back.
		/// </summary>
		public void ClickedFlag2(int n){
			ColorBlock cb;
			
			for(int i=0;i<scrollpanel.childCount;i++){
				cb=scrollpanel.GetChild(n).GetComponent<Button>().colors;
				cb.highlightedColor=Color.white;
				scrollpanel.GetChild(i).GetComponent<Button>().colors=cb;
			}
			
			cb=scrollpanel.GetChild(n).GetComponent<Button>().colors;
				cb.highlightedColor=Color.grey;
				scrollpanel.GetChild(n).GetComponent<Button>().colors=cb;
				
		}
		
		//Panel_Special/Scroller/GreyPanel/ScrollPanel
		
		public void ClickedFlag(int n){
			// sen is the sprite index that SavedSp writes to myspecial.
			sen=n;
			
			GameObject.Find("Panel_Special").transform.FindChild("Exp").GetComponent<Text>().text=exps[n];
			GameObject.Find("Panel_Special").transform.FindChild("Button_Save").GetComponent<Button>().interactable=true;
			
		}
}
