/*
 * Places the player's head marker on the story map at the current stage and scrolls the map to
 * that stage. Start reads "storyStage" (default 1) and calls statest. Setting aa to true makes
 * Update run statest once more on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class headersc : MonoBehaviour {
	public Sprite[] myheads;
	public bool aa;
	public int currStage;
	void statest()
	{
		
		
		// The head sprite index is the home kit index, offset by 9 when gender is not 0.
		if(PlayerPrefs.GetInt("gender",0)==0)
			transform.GetChild(0).GetChild(0).FindChild("hatter").GetComponent<Image>().sprite=myheads[PlayerPrefs.GetInt("myhomekit")];
		else
			transform.GetChild(0).GetChild(0).FindChild("hatter").GetComponent<Image>().sprite=myheads[PlayerPrefs.GetInt("myhomekit")+9];
		

		// Marker positions for stages 1 to 20. currStage must be in 1..20, or pos1[currStage-1] is
		// out of range.
		Vector2[] pos1=new Vector2[20];
		pos1[0]=new Vector2(-161,-1700);//1
		pos1[1]=new Vector2(-285,-1515);//2
		pos1[2]=new Vector2(-251,-1311);//3
		pos1[3]=new Vector2(-127,-1140); //4
		pos1[4]=new Vector2(-184,-832);//5
		pos1[5]=new Vector2(24,-669);//6
		pos1[6]=new Vector2(460,-611);//7
		pos1[7]=new Vector2(539,-343);//8
		pos1[8]=new Vector2(323,-135); //9
		pos1[9]=new Vector2(139,44);//10
		pos1[10]=new Vector2(-57,164);//11
		pos1[11]=new Vector2(-238,378); //12
		pos1[12]=new Vector2(-275,590);//13
		pos1[13]=new Vector2(-160,777);//14
		pos1[14]=new Vector2(55,922);//15
		pos1[15]=new Vector2(274,1124);//16
		pos1[16]=new Vector2(463,1350);//17
		pos1[17]=new Vector2(413,1587);//18
		pos1[18]=new Vector2(-37,1712);//19
		pos1[19]=new Vector2(-242,1858);//20

	


		// The Sign term is multiplied by 0, so the stage's x is used unchanged.
		Vector2 ss=new Vector2(pos1[currStage-1].x+Mathf.Sign(pos1[currStage-1].x)*0,pos1[currStage-1].y);

		transform.GetChild(0).GetChild(0).FindChild("hatter").GetComponent<RectTransform>().anchoredPosition=ss;


		// Map y is 175-175*currStage, clamped to [-3016.008, 0]. Stage 1 gives 0, stage 5 gives
		// -700, and from stage 19 (-3150) it stays at -3016.008.
		GameObject.Find("Imagebb").GetComponent<RectTransform>().anchoredPosition=new Vector2(GameObject.Find("Imagebb").GetComponent<RectTransform>().anchoredPosition.x,
		                                                                                      Mathf.Max(-3016.008f,Mathf.Min(0,0-currStage*175+175)));
		            
	}
	// Use this for initialization
	void Start () {
		currStage=PlayerPrefs.GetInt("storyStage",1);
		statest();
	}
	
	// Update is called once per frame
	void Update () {
		if(aa)
		{
			aa=false;
			statest();
		}
	}
}
