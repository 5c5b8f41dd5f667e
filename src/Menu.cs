/*
 * Sets up the main menu from saved preferences. Awake reads the music flag. Start loads the
 * control mode and language, then either shows the language panel, when no language is stored, or
 * fills five labels from the matching row of lang. The static fields hold settings that other
 * scripts read, and Escape quits the app.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	/// <summary>
	/// Each row is one language and each column one label slot. Row r serves selected_lang r+1, so
	/// language 2 reads row 1.
	/// </summary>
	public static string[,] lang = {{"DIGER OYUNLAR",
		"AYARLAR",
		"SES",
		"DIL",
		"KONTROL"},
		{"MORE GAMES",
			"SETTINGS",
			"SOUND",
			"LANGUAGE",
			"CONTROLS"},
		{"MAS JUEGOS",
			"OPCIONES",
			"SONIDO",
			"IDIOMA",
			"CONTROLS"}};
	
	public GameObject[] labels;
		
	public static bool soundState = true;
	public static bool musicState = true;
	
	public static int selected_lang;
	
	public static float scrWidth=800;
	public static float scrHeight=480;

	public GameObject lang_panel;
	public GameObject mad_level;

	// Use this for initialization
	void Awake () {
		// A stored "music" value of 0, or no value at all, means music is on. Any other value
		// turns it off.
		if(PlayerPrefs.GetInt("music",0)==0){
			musicState=true;
		}else{
			musicState= false;
		}
	}
	void Start () {	
		// Keeps the screen from dimming or sleeping during play.
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		
		SelectControlMode.control_mode=PlayerPrefs.GetInt("control_mode",1);
		selected_lang=PlayerPrefs.GetInt("lang",0);
		// Zero means no language has been chosen yet, so the chooser panel replaces mad_level.
		if(selected_lang==0){
				lang_panel.SetActive(true);
				mad_level.SetActive(false);
		}
		if(selected_lang!=0){
			// labels needs at least five entries, and selected_lang must be 1 to 3 for the row
			// index to fit.
			labels[0].GetComponent<UILabel>().text=lang[selected_lang-1,0];
			labels[1].GetComponent<UILabel>().text=lang[selected_lang-1,1];
			labels[2].GetComponent<UILabel>().text=lang[selected_lang-1,2];
			labels[3].GetComponent<UILabel>().text=lang[selected_lang-1,3];
			labels[4].GetComponent<UILabel>().text=lang[selected_lang-1,4];
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKey(KeyCode.Escape)){
			Application.Quit();
		}
		
	}
	
	void OnGUI(){
	}
}
