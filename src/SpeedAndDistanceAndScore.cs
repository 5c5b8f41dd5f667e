/*
 * Runs one level on the player car. It counts down the level's time limit, shows speed and a
 * damage meter, and ends the run on timeout, zero damage, a hit on col_enemy, or reaching Finish.
 * The end state is shared through GameControlsNew.end_game_state and complete_game. On the first
 * frame of that state, Update grades the remaining time into three completion tiers or a loss,
 * adds cash in PlayerPrefs, and records stars and completion through MadLevelProfile. Start
 * localizes the labels from Menu.selected_lang.
 */
using UnityEngine;

public class SpeedAndDistanceAndScore : MonoBehaviour {
	
	public GameObject btn_try_again;
	public GameObject btn_next;
	
	public GameObject lbl_speed;
	public GameObject lbl_damage;
	public GameObject lbl_text_speed;
	public GameObject lbl_text_damage;
	public GameObject lbl_end_total;
	public GameObject pb_damage;

	public GameObject lbl_end_t1;
	public GameObject lbl_end_t2;
	public GameObject lbl_end_t3;
	
	public GameObject eg_star1;
	public GameObject eg_star2;
	public GameObject eg_star3;
	public GameObject eg_star4;
	
	public GameObject lbl_next;
	
	private UILabel uil_end_t1;
	private UILabel uil_end_t2;
	private UILabel uil_end_t3;
	
	private string end_text_total=string.Empty;
	private UISlider uis_damage;
	
	private UISlider uis_time;
	
	private UILabel uil_speed;
	private UILabel uil_damage;
	private UILabel uil_text_speed;
	private UILabel uil_text_damage;
	private UILabel uil_end_total;
	
	public GameObject lbl_text_time;
	public GameObject lbl_time;
	private UILabel uil_text_time;
	private UILabel uil_time;
	public GameObject pb_time;
	
	private float timer=0.0f;
	
	private bool add_points=false;
	private bool set_damage=false;
	
	/// <summary>
	/// Static, so it keeps its value across scene loads. It indexes both lvl_times and levels, so
	/// it must be below both lengths.
	/// </summary>
	public static int lvl_current=0;
	
	public GameObject particle;
	
	public GameObject endgame;
	
	public float way_center;
	
	public GameObject audio_crash_sound;
	public GameObject audio_wind;
	
	private bool crash_sound_played=false;
	private bool complete_mode_3=false;
	
	private float bonus_timer=7;
	private float points_timer=1.5f;
	
	private float collision_timer=1.5f;
	
	public GameObject lbl_bonus_points;
	private UILabel uil_bonus_points;
	
	private int bonus=1;
	
	/// <summary>
	/// Starts at 100. The label shows it as a percent and the slider as damage/100. The run ends
	/// when it reaches 0.
	/// </summary>
	public float damage=100;
	
	private float time=100;
	
	private float timer_bonus_points_view=2.5f;
	
	public float tp;
	
	/// <summary>
	/// The time limit in seconds for each level index. The star thresholds in Start and Update are
	/// derived from it.
	/// </summary>
	private int[] lvl_times={20
		,30
		,30
		,35
		,35
		,35
		,40
		,40,60,60,70,75,75,75,65,50,45,50,50,40,40,55,65,55,60,50,50,55,55,50,50,55,50,50,50,35,45,45,110,100,100,100,100,100,100,100,100,100,100,100,100,100,100,100
	};
	
	private bool set_cash=false;
	
	/// <summary>
	/// Guards the end-of-run grading and payout so they run once per run.
	/// </summary>
	private bool set_endg=false;
	
	public GameObject lbl_eg_gohome;
	public GameObject lbl_eg_garage;
	public GameObject lbl_eg_tryagain;
	private UILabel uil_eg_gohome;
	private UILabel uil_eg_garage;
	private UILabel uil_eg_tryagain;
	
	public GameObject[] levels;
	

	// Use this for initialization
	void Start () {
		
		
		// On the very first game, the control chooser is shown and time is nearly frozen until
		// SelectControlMode.OnClick sets timeScale back to 1. The flag is saved at once, so this
		// happens only once.
		if(PlayerPrefs.GetInt("first_select_control",0)==0){
			control_board.SetActive(true);
			Time.timeScale=0.0002f;
			PlayerPrefs.SetInt("first_select_control",1);
		}
		
		if(Menu.musicState){
			GameObject.Find("Audio_Game_Loop").audio.Play();
		}
		
		// The countdown starts at the level's full limit.
		time=lvl_times[lvl_current];
		
		levels[lvl_current].SetActive(true);
		
		// These statics keep their values from the previous run, so they are cleared before play
		// starts.
		GameControlsNew.end_game_state=false;
		GameControlsNew.complete_game=false;
		
		uil_speed=lbl_speed.GetComponent<UILabel>();
		uil_damage=lbl_damage.GetComponent<UILabel>();
		uil_text_speed=lbl_text_speed.GetComponent<UILabel>();
		uil_text_damage=lbl_text_damage.GetComponent<UILabel>();
		
		uis_damage=pb_damage.GetComponent<UISlider>();
		
		uis_time=pb_time.GetComponent<UISlider>();
		
		uil_end_total=lbl_end_total.GetComponent<UILabel>();
		
		uil_bonus_points=lbl_bonus_points.GetComponent<UILabel>();
		
		uil_text_time=lbl_text_time.GetComponent<UILabel>();
		uil_time=lbl_time.GetComponent<UILabel>();
		
		// Integer division sets the elapsed-time marks. For a 20 s level they are 20-4 = 16 S,
		// 20-2 = 18 S and 20 S. For 35 s, 35/10 truncates to 3, giving 32 S.
		lbl_end_t1.GetComponent<UILabel>().text=(lvl_times[lvl_current]-(lvl_times[lvl_current]/5))+" S";
		lbl_end_t2.GetComponent<UILabel>().text=(lvl_times[lvl_current]-(lvl_times[lvl_current]/10))+" S";
		lbl_end_t3.GetComponent<UILabel>().text=(lvl_times[lvl_current])+" S";
		
		uil_eg_gohome=lbl_eg_gohome.GetComponent<UILabel>();
		uil_eg_garage=lbl_eg_garage.GetComponent<UILabel>();
		uil_eg_tryagain=lbl_eg_tryagain.GetComponent<UILabel>();
		
		// The default "TIME" stays for any language other than 1 to 3.
		uil_text_time.text="TIME";
		
		if(Menu.selected_lang==1){
			uil_text_speed.text="HIZ";
			uil_text_damage.text="CEZA";
			end_text_total="KAZANILAN PARA : ";
			uil_text_time.text="SURE";
			uil_eg_gohome.text="SEVIYELER";
			uil_eg_garage.text="GARAJ";
			uil_eg_tryagain.text="TEKRAR DENE";
			lbl_next.GetComponent<UILabel>().text="SONRAKI";
			lbl_select_control.GetComponent<UILabel>().text = "KONTROL MODU SEC";
		}
		if(Menu.selected_lang==2){
			uil_text_speed.text="SPEED";
			uil_text_damage.text="PENALTY";
			end_text_total="TOTAL CASH : ";
			uil_text_time.text="TIME";
			uil_eg_gohome.text="LEVELS";
			uil_eg_garage.text="GARAGE";
			uil_eg_tryagain.text="TRY AGAIN";
			lbl_next.GetComponent<UILabel>().text="NEXT";
			lbl_select_control.GetComponent<UILabel>().text = "SELECT CONTROL MODE";
		}
		if(Menu.selected_lang==3){
			uil_text_speed.text="VELOCIDAD";
			uil_text_damage.text="PENA";
			end_text_total="TOTAL DINERO : ";
			uil_text_time.text="TIEMPO";
			uil_eg_gohome.text="NIVELES";
			uil_eg_garage.text="GARAGE";
			uil_eg_tryagain.text="REINICIAR";
			lbl_next.GetComponent<UILabel>().text="SIGUIENTE";
			lbl_select_control.GetComponent<UILabel>().text = "MODO DE CONTROL DE SELECTION";
		}
		
		pb_time.SetActive(true);
		StartApp.StartAppWrapper.loadAd();
	}
	
	public GameObject lbl_select_control;
	/// <summary>
	/// True while the car is outside the road trigger. Update then drains damage while the car is
	/// low.
	/// </summary>
	private bool damage_down_state=false;
	
	/// <summary>
	/// ambient_level and start_screen_black drive a three-second light fade after Finish.
	/// </summary>
	private float ambient_level=3f;
	private float start_screen_black=0;
	
	public WheelCollider wc1;public WheelCollider wc2;public WheelCollider wc3;public WheelCollider wc4;
	
	public GameObject control_board;
	
	private int coin_count=0;
	private float coin_factor=20f;

	void Update () {

		// The countdown runs only before the end state, so the remaining time freezes at the
		// moment the run ends. The grading below uses that frozen value.
		if(!GameControlsNew.end_game_state){
		
		time-=Time.deltaTime;
		
		uil_time.text=((int)time)+" S";
		
		// Fraction of the limit left. For example, 10 s left of 40 shows 0.25.
		uis_time.value=time/lvl_times[lvl_current];
		
		if(time<=0){
			GameControlsNew.end_game_state=true;
			GameControlsNew.complete_game=false;
		}
		}
		
		uil_speed.text=((int)(rigidbody.velocity.magnitude*8))+" KMH";
		
		
		// Clamped at 0 so the meter never shows a negative value.
		if(damage<=0){
			GameControlsNew.end_game_state=true;
			GameControlsNew.complete_game=false;	
			damage=0;
			
			if(!crash_sound_played){
				crash_sound_played=true;
			}
		}
		
		// The end panel is activated on every frame while the run is ended. The reward block below
		// is guarded by set_endg.
		if(GameControlsNew.end_game_state){
			
			endgame.gameObject.SetActive(true);
			GameObject.Find("v_end_game").transform.position=new Vector3(1,0,0);
			
			if(!set_endg){
				
				int cash=0;
				// Every tier needs complete_game, so timeouts, crashes and zero damage fall to the
				// last branch. On a 40 s level, 8 s or more left earns tier one with three stars,
				// 4 to 8 s earns tier two, and any time left earns tier three.
				if(time>=lvl_times[lvl_current]/5 && GameControlsNew.complete_game){
					// Base cash is lvl²·(lvl/2)+200 with integer halving. At level 4 that is
					// 16·2+200 = 232, which is halved to 116 and quartered to 58 for the lower
					// tiers. Level 0 pays 200.
					cash=(lvl_current*lvl_current*(lvl_current/2)+200);
					eg_star1.SetActive(true);
					btn_try_again.SetActive(false);
					btn_next.SetActive(true);
					EarnStar("star_1");
					EarnStar("star_2");
					EarnStar("star_3");
					MarkLevelCompleted();
				}else if(time>=lvl_times[lvl_current]/10 && GameControlsNew.complete_game){
					cash=(lvl_current*lvl_current*(lvl_current/2)+200)/2;
					eg_star2.SetActive(true);
					btn_try_again.SetActive(false);
					btn_next.SetActive(true);
					EarnStar("star_1");
					EarnStar("star_2");
					MarkLevelCompleted();
				}else if(time>=0 && GameControlsNew.complete_game){
					cash=(lvl_current*lvl_current*(lvl_current/2)+200)/4;
					eg_star3.SetActive(true);
					btn_try_again.SetActive(false);
					btn_next.SetActive(true);
					EarnStar("star_1");
					MarkLevelCompleted();
				}else{
					cash=0;
					eg_star4.SetActive(true);
					btn_try_again.SetActive(true);
					btn_next.SetActive(false);
				}
				
				// Added to the saved total. Because set_endg guards this block, each run pays
				// once.
				PlayerPrefs.SetInt("cash",PlayerPrefs.GetInt("cash",0) + cash);
				
				uil_end_total.text=end_text_total+cash+"$";
				StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, StartApp.StartAppWrapper.BannerPosition.TOP);
				// The integer Random.Range excludes its max, so it yields 10 to 89. Values of 66
				// to 89 are 24 of the 80, so about 30% of runs show an interstitial and then load
				// the next one.
				if(Random.Range(10,90)>65){
					StartApp.StartAppWrapper.showAd();
					StartApp.StartAppWrapper.loadAd();
				}
				set_endg=true;
			}
		}
		
		// For three seconds after Finish, the ambient light fades from white toward black as
		// ambient_level drops from 3, and the directional light is kept at zero.
		if(start_screen_black > 0){
			RenderSettings.ambientLight=new Color(ambient_level/3,ambient_level/3,ambient_level/3,1f);
			ambient_level-=Time.deltaTime;
			start_screen_black-=Time.deltaTime;
			GameObject.Find("Directional light").light.intensity=0;
		}
			
		// Off the road and below y 0.1, damage drains by 50 per second, so from full the run ends
		// after about 2 s. Otherwise it regains 70 per second, and recovery stops once it passes
		// 99.7.
		if(damage_down_state && transform.position.y<0.1f){
			damage -= Time.deltaTime*50 ;
			uil_damage.text=((int)damage)+"%";
			uis_damage.value=damage/100;
		}else{
			if(damage<=99.7f){
				damage += Time.deltaTime*70 ;
			}
			uil_damage.text=((int)damage)+"%";
			uis_damage.value=damage/100;
		}
		
	}
	
	void OnTriggerEnter (Collider trigger){
		if(trigger.gameObject.name=="Finish"){
			// finish_trigger_run makes the finish audio and the completion flags fire only on the
			// first Finish contact. The light fade restarts on every contact.
			if(finish_trigger_run){
			
				GameObject.Find("Audio_End_Game").audio.Play();	
				GameObject.Find("Audio_Game_Loop").audio.loop=false;
				GameObject.Find("Audio_Game_Loop").audio.Stop();
				GameControlsNew.end_game_state=true;
				GameControlsNew.complete_game=true;
				finish_trigger_run=false;
			}
			
			ambient_level=3f;
			start_screen_black=3f;
		}
		if(trigger.gameObject.name=="E_5_Seconds"){
			coin_count++;
			// The pickup is destroyed so that it is counted only once.
			Destroy(trigger.gameObject);
		}
		// Returning to the road stops the drain and silences the looping warning.
		if(trigger.gameObject.name=="road"){
			damage_down_state=false;
			if(GameObject.Find("Audio_Warning").audio.isPlaying){
				GameObject.Find("Audio_Warning").audio.loop=false;
				GameObject.Find("Audio_Warning").audio.Stop();	
			}
		}
	}
	
	void OnTriggerExit (Collider trigger){
		if(trigger.gameObject.name=="road"){
			damage_down_state=true;
			if(!GameObject.Find("Audio_Warning").audio.isPlaying){
				// The warning starts only when the car leaves the road while low, at y below 0.1.
				if(transform.position.y<0.1f){
					GameObject.Find("Audio_Warning").audio.loop=true;
					GameObject.Find("Audio_Warning").audio.Play();	
				}
			}
		}
	}
	
	private bool finish_trigger_run=true;
	
	void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "col_enemy")
        {
            GameControlsNew.end_game_state = true;
            GameControlsNew.complete_game = false;
            // Sets the camera shake flag, alongside marking the run as ended and failed.
            CarDirectFollow.do_shake = true;

            if (collision.contacts.Length > 0)
            {
                // Picks a contact index from 0 to Length-2; with a single contact, Range(0,0)
                // gives 0.
                ContactPoint contact = collision.contacts[Random.Range(0, collision.contacts.Length - 1)];
                Vector3 pos = contact.point;
                Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                GameObject clone = Instantiate(particle, pos, rot) as GameObject;
                // Parented to the car so the effect moves with it.
                clone.transform.parent = this.transform;
            }
            GameObject.Find("Audio_Crash").audio.Play();
        }
    }
	
	/// <summary>
	/// Stars are stored as named booleans, star_1 to star_3, on the current MadLevel level.
	/// </summary>
	void EarnStar(string name) {
		MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, name, true);
	}
	void MarkLevelCompleted() {
		MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
	}
	
}
