using ArabicSupport;
using UnityEngine;

public class SetArabicTextExample : MonoBehaviour 
{
	public string text;

	// Use this for initialization
	void Start () 
	{
		// Shows the raw and fixed text together, with tashkeel and Hindu digits both off.
		GetComponent<GUIText>().text = "This sentence (wrong display):\n" + text + "\n\nWill appear correctly as:\n" + ArabicFixer.Fix(text, false, false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
