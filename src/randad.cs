/*
 * Shows one of four random ad images in the player's language and opens the matching store link
 * when clicked. Start picks the image index and fills eight link slots by platform. clickd opens
 * the link at that same index, so it must only run after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class randad : MonoBehaviour {
	/// <summary>
	/// Needs eight textures: 0 to 3 for lang 0 and 4 to 7 otherwise.
	/// </summary>
	public Texture[] ads;
	int ind;
	string[] urls;

	// Use this for initialization
	void Start () {
		// With int bounds the upper value 4 is excluded, which gives 0 to 3.
		ind = Random.Range (0, 4);
		if (PlayerPrefs.GetInt ("lang", 0) == 0) {
			GetComponent<RawImage> ().texture = ads[ind];
		}else {
			// English art (and its link) sits four slots later.
			ind += 4;
			GetComponent<RawImage> ().texture = ads [ind];
		}

		// Entries 0..3 serve Arabic and 4..7 English, matching the texture layout.
		urls = new string[8];
		// Android gets one set of links and every other platform gets another.
		if(Application.platform == RuntimePlatform.Android) {
			urls [0] = "https://play.store.example/apps/details?id=com.example.gameone.ar";
			urls [1] = "https://play.store.example/apps/details?id=com.example.gametwo.ar";
			urls [2] = "https://play.store.example/apps/details?id=com.example.gametwo.ar";
			urls [3] = "https://play.store.example/apps/details?id=com.example.gameone.ar";
		}else {
			urls [0] = "https://apps.store.example/app/id1000000001?pt=100000000&ct=ios_inhouse_one_ar&mt=8";
			urls [1] = "https://apps.store.example/app/id1000000002?pt=100000000&ct=ios_inhouse_two_ar&mt=8";
			urls [2] = "https://apps.store.example/app/id1000000002?pt=100000000&ct=ios_inhouse_two_ar&mt=8";
			urls [3] = "https://apps.store.example/app/id1000000001?pt=100000000&ct=ios_inhouse_one_ar&mt=8";
		}
			
		if(Application.platform == RuntimePlatform.Android) {
			urls [4] = "https://play.store.example/apps/details?id=com.example.gameone.en";
			urls [5] = "https://play.store.example/apps/details?id=com.example.gametwo.en";
			urls [6] = "https://play.store.example/apps/details?id=com.example.gametwo.en";
			urls [7] = "https://play.store.example/apps/details?id=com.example.gameone.en";
		}else {
			urls [4] = "https://apps.store.example/app/id1000000003?pt=100000000&ct=ios_inhouse_one_en&mt=8";
			urls [5] = "https://apps.store.example/app/id1000000004?pt=100000000&ct=ios_inhouse_two_en&mt=8";
			urls [6] = "https://apps.store.example/app/id1000000004?pt=100000000&ct=ios_inhouse_two_en&mt=8";
			urls [7] = "https://apps.store.example/app/id1000000003?pt=100000000&ct=ios_inhouse_one_en&mt=8";
		}
		
	}
	/// <summary>
	/// Opens urls[ind]; for example, English with ind 5 opens the sixth link, which goes with
	/// ads[5].
	/// </summary>
	public void clickd(){
		Debug.Log ("A");
		Application.OpenURL (urls [ind]);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
