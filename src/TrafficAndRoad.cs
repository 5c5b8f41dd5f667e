/*
 * Keeps an endless road and traffic running ahead of the player's car, which Start finds by the
 * name "Car". Update leapfrogs the two road segments of the current scenery, cycling through
 * grass, sea and sand. It respawns the eight pooled traffic cars as a new wave whenever the player
 * passes the farthest one or falls far behind it. Parked cars near the player are set moving, and
 * outside Night mode one car ahead may drift sideways while its indicator blinks.
 * traffic_cars_used, farthest and changing_way_car carry this state between frames.
 */
using UnityEngine;

public class TrafficAndRoad : MonoBehaviour {

	/// <summary>
	/// Indexed 0 to 7 throughout, so it needs at least eight entries; cs_l and cs_r are indexed the
	/// same way.
	/// </summary>
	public GameObject[] traffic_cars;
	public float cy_y = 0.01f;
	public GameObject road_grass_1;
	public GameObject road_grass_2;
	public GameObject road_sea_1;
	public GameObject road_sea_2;
	public GameObject road_sand_1;
	public GameObject road_sand_2;

	private int road_refresh = 0;
	/// <summary>
	/// 0, 1 and 2 select the grass, sea and sand segment pairs, and Update advances it in that
	/// cycle.
	/// </summary>
	public int current_world = 0;
	/// <summary>
	/// The x of each of four lanes; the blocking checks treat cy_x[0] and cy_x[3] as the outer
	/// lanes.
	/// </summary>
	public float[] cy_x;
	
	/// <summary>
	/// Per-lane spawn points for the near and far slot; the 4 lanes index cy_x.
	/// </summary>
	private Vector3[] short_spawn = new Vector3[4];
	private Vector3[] long_spawn = new Vector3[4];
	private float short_min = 0f;
	private float short_max = 20f;
	private float long_min = 16f;
	private float long_max = 35f;

	private int changing_way_car = 0;
	private bool change_way = false;
	/// <summary>
	/// 0 means no lane change, 1 moves the chosen car toward +x with cs_r blinking, and 2 moves it
	/// toward -x with cs_l blinking.
	/// </summary>
	private int way_state = 0;
	public GameObject[] cs_l;
	public GameObject[] cs_r;
	private GameObject car;
	public float farthest = 0f;
	public float traffic_far = 70f;
	private float timer_signal = 5f;
	/// <summary>
	/// Remaining sideways travel of the current lane change; it and the car's x change by one third
	/// of a unit per second, so 2.3 takes about 6.9 seconds.
	/// </summary>
	private float width_way = 2.3f;
	private float timer_signal_light = 0.3f;
	/// <summary>
	/// 1 marks a car placed in the current wave; only marked cars are set moving or picked for lane
	/// changes.
	/// </summary>
	private int[] traffic_cars_used  = new int[8];

	public static bool change_state = false;

	void Start () {
		car = GameObject.Find ("Car");
	}
	
	void Update () {
		// The recolour request raised by the last wave has now been seen by every car once.
		RandomColorTrafficCar.change_color = false;
		if (current_world == 0) {
			// Each segment is 136.4 long. Once the player is 100 past a segment's start, it jumps
			// to just beyond the other one: with grass_1 at 0 and grass_2 at 136.4, passing z=100
			// moves grass_1 to 272.8.
			if (car.transform.position.z > 100 + road_grass_1.transform.position.z) {
				road_grass_1.transform.position = new Vector3 (0f, 0f, road_grass_2.transform.position.z + 136.4f);
				road_refresh++;
			}
			if (car.transform.position.z > 100 + road_grass_2.transform.position.z) {
				road_grass_2.transform.position = new Vector3 (0f, 0f, road_grass_1.transform.position.z + 136.4f);
				road_refresh++;
			}
			// The fourth jump switches scenery and places the next pair two and three segment
			// lengths past grass_1.
			if (road_refresh > 3) {
				current_world = 1;
				road_refresh = 0;
				road_sea_1.transform.position = new Vector3 (0f, 0f, road_grass_1.transform.position.z + 136.4f * 2f);
				road_sea_2.transform.position = new Vector3 (0f, 0f, road_grass_1.transform.position.z + 136.4f * 3f);
			}
		}
		
		if (current_world == 1) {
			if (car.transform.position.z > 100 + road_sea_1.transform.position.z) {
				road_sea_1.transform.position = new Vector3 (0f, 0f, road_sea_2.transform.position.z + 136.4f);
				road_refresh++;
			}
			if (car.transform.position.z > 100 + road_sea_2.transform.position.z) {
				road_sea_2.transform.position = new Vector3 (0f, 0f, road_sea_1.transform.position.z + 136.4f);
				road_refresh++;
			}
			// Same pattern for sea, handing over to sand.
			if (road_refresh > 3) {
				current_world = 2;
				road_refresh = 0;
				road_sand_1.transform.position = new Vector3 (0f, 0f, road_sea_1.transform.position.z + 136.4f * 2f);
				road_sand_2.transform.position = new Vector3 (0f, 0f, road_sea_1.transform.position.z + 136.4f * 3f);
			}
		}

		if (current_world == 2) {
			if (car.transform.position.z > 100 + road_sand_1.transform.position.z) {
				road_sand_1.transform.position = new Vector3 (0f, 0f, road_sand_2.transform.position.z + 136.4f);
				road_refresh++;
			}
			if (car.transform.position.z > 100 + road_sand_2.transform.position.z) {
				road_sand_2.transform.position = new Vector3 (0f, 0f, road_sand_1.transform.position.z + 136.4f);
				road_refresh++;
			}
			// Sand hands back to grass, which closes the cycle.
			if (road_refresh > 3) {
				current_world = 0;
				road_refresh = 0;
				road_grass_1.transform.position = new Vector3 (0f, 0f, road_sand_1.transform.position.z + 136.4f * 2f);
				road_grass_2.transform.position = new Vector3 (0f, 0f, road_sand_1.transform.position.z + 136.4f * 3f);
			}
		}

		// farthest is raised here to the farthest car, and set anew from the new wave below.
		for (int tcf = 0; tcf < 8; tcf++) {
			if (farthest < traffic_cars [tcf].transform.position.z) {
				farthest = traffic_cars [tcf].transform.position.z;
			}
		}


		if (!GameControlsNew.end_game_state) {
			// A new wave starts when the player is more than 5 past the farthest car, or when the
			// farthest car is more than 245 ahead; at z=1000 that means beyond 1005, or farthest
			// above 1245.
			if (car.transform.position.z > farthest + 5 || car.transform.position.z + 250 < farthest + 5) {
				// Raised for one frame only, since the next Update clears it first.
				RandomColorTrafficCar.change_color = true;
				change_way = false;
				width_way = 2.3f;
				// Turns off the indicators of any lane change in progress, because its car is
				// about to be moved.
				cs_r [changing_way_car].SetActive (false);
				cs_l [changing_way_car].SetActive (false);

				for (int tcu = 0; tcu < 8; tcu++) {
					traffic_cars_used [tcu] = 0;
				}
			
				for (int i = 0; i < 8; i++) {
					// Unplaced cars stay at the origin, which keeps them below farthest once the
					// wave is placed ahead.
					traffic_cars [i].transform.position = Vector3.zero;
				}
				
				// Difficulty grows with distance: at z=4000, difficulty=10 and spawn_nearer=4. Caps
				// are 35 and 30.
				float difficulty = car.transform.position.z / 400f;
				float spawn_nearer = car.transform.position.z / 1000f;
				if (difficulty > 35f){
					difficulty = 35f;
				}
				if (spawn_nearer > 30f) {
					spawn_nearer = 30f;
				}

				for (int i = 0; i < 4; i++) {
					bool short_placed = false;
					// Random.Range(0, 100) returns 0 to 99, so the near slot fills with a 49%
					// chance at difficulty 0 and 59% at 10; the far slot uses 55, which gives 44%
					// and 54%.
					if (Random.Range (0, 100) > 50 - difficulty) {
						short_placed = true;
						// At z=4000 the near car lands between 4066 and 4086: 70 ahead, minus a
						// spawn_nearer of 4, plus 0 to 20.
						short_spawn [i] = new Vector3 (cy_x [i], cy_y, car.transform.position.z + traffic_far - spawn_nearer + Random.Range (short_min, short_max));
						int g = Random.Range (0, 8);
						// A free car always exists, because a wave places at most two cars in each
						// of four lanes, eight in all, and the flags were cleared above.
						while (traffic_cars_used [g] != 0) {
							g = Random.Range (0, 8);
						}
						traffic_cars [g].transform.position = short_spawn [i];
						// In Night mode, lanes 0 and 1 carry oncoming cars moving along -z at
						// 400/60 to (1000+3*difficulty)/60, about 6.7 to 17.2 at difficulty 10.
						// All other cars start parked and turned 180 degrees.
						if (GameModes.game_mode == GameModes.GameMode.NightMode) {
							if (i == 0 || i == 1) {
								traffic_cars [g].rigidbody.velocity = new Vector3 (0f, 0f, -Random.Range (400f, 1000f + difficulty * 3) / 60f);
								traffic_cars [g].transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, 0f));
							}else{
								traffic_cars [g].rigidbody.velocity = new Vector3 (0f, 0f, 0f);
								traffic_cars [g].transform.rotation = Quaternion.Euler (new Vector3 (0f, -180f, 0f));
							}
						}else{
							traffic_cars [g].rigidbody.velocity = new Vector3 (0f, 0f, 0f);
							traffic_cars [g].transform.rotation = Quaternion.Euler (new Vector3 (0f, -180f, 0f));
						}
						traffic_cars_used [g] = 1;
					}
					if (Random.Range (0, 100) > 55 - difficulty) {
						if (short_placed) {
							// The far car goes 16 to 35 past the near car in its lane, or past the
							// near base when the lane has no near car.
							long_spawn [i] = new Vector3 (cy_x [i], cy_y, short_spawn [i].z + Random.Range (long_min, long_max));
						} else {
							long_spawn [i] = new Vector3 (cy_x [i], cy_y, car.transform.position.z + traffic_far - spawn_nearer + Random.Range (long_min, long_max));
						}
						int g = Random.Range (0, 8);
						while (traffic_cars_used [g] != 0) {
							g = Random.Range (0, 8);
						}
						traffic_cars [g].transform.position = long_spawn [i];

						if (GameModes.game_mode == GameModes.GameMode.NightMode) {
							if (i == 0 || i == 1) {
								traffic_cars [g].rigidbody.velocity = new Vector3 (0f, 0f, -Random.Range (400f, 1000f + difficulty * 3) / 60f);
								traffic_cars [g].transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, 0f));
							}else{
								traffic_cars [g].rigidbody.velocity = new Vector3 (0f, 0f, 0f);
								traffic_cars [g].transform.rotation = Quaternion.Euler (new Vector3 (0f, -180f, 0f));
							}
						}else{
							traffic_cars [g].rigidbody.velocity = new Vector3 (0f, 0f, 0f);
							traffic_cars [g].transform.rotation = Quaternion.Euler (new Vector3 (0f, -180f, 0f));
						}
						traffic_cars_used [g] = 1;
					}
				}

				// Rebuilt from the new wave alone, because the max-only scan above can never lower
				// it.
				farthest = 0f;
				for (int tcf = 0; tcf < 8; tcf++) {
					if (farthest < traffic_cars [tcf].transform.position.z) {
						farthest = traffic_cars [tcf].transform.position.z;
					}
				}
			}
		}

		for (int tca = 0; tca < 8; tca++) {
			// Parked cars of this wave that are less than 45 ahead, or anywhere behind, start
			// forward at 700/60 to 1199/60, about 11.7 to 20. Oncoming night cars fail the
			// velocity test.
			if (car.transform.position.z + 45 > traffic_cars[tca].transform.position.z) {
				if (traffic_cars [tca].rigidbody.velocity.z >= -1) {
					if (traffic_cars [tca].rigidbody.velocity.z <= 1) {
						if (traffic_cars_used [tca] == 1) {
							traffic_cars [tca].rigidbody.velocity = new Vector3 (traffic_cars [tca].rigidbody.velocity.x, 0, Random.Range (700, 1200) / 60f);
						}
					}
				}
			}
		}

		// Integer division: z=2600 gives 5, which raises the lane-change chance below from 49% to
		// 54%.
		int change_bonus = (int)car.transform.position.z / 500;
		if (change_bonus > 35) {
			change_bonus = 35;
		}

		timer_signal -= Time.deltaTime;
		if (GameModes.game_mode != GameModes.GameMode.NightMode) {
			// A failed chance roll leaves the timer negative, so the roll repeats every frame
			// until it passes.
			if (!change_way && timer_signal < 0) {
				if (Random.Range (0, 100) > 50 - change_bonus) {
					bool search_done = false;
					int tries = 0;
					// tries limits the search to 9, so the loop ends even if no car qualifies.
					while (!search_done) {
						int f = Random.Range (0, 8);
						// A candidate must differ from the previous lane changer, belong to this
						// wave and be ahead of the player.
						if (f != changing_way_car && traffic_cars_used [f] == 1) {
							if (traffic_cars [f].transform.position.z > car.transform.position.z) {
								changing_way_car = f;
								bool left_blocked = false;
								bool right_blocked = false;
								// Across this loop the blocked flags only ever turn true, while
								// way_state is reset on each pass, so the value left after the
								// last car reflects every neighbour. A side counts as blocked at
								// an outer lane, or when a car on that side is within 3.5 sideways
								// and 18 along the road.
								for (int j = 0; j < 8; j++) {
									if (j == f) {
										continue;
									} else {
										way_state = 0;
										if ((traffic_cars [f].transform.position.x >= cy_x [3] - 1f) || (traffic_cars [f].transform.position.x < traffic_cars [j].transform.position.x && Mathf.Abs (traffic_cars [f].transform.position.x - traffic_cars [j].transform.position.x) < 3.5f && Mathf.Abs (traffic_cars [f].transform.position.z - traffic_cars [j].transform.position.z) < 18f)) {
											left_blocked = true;
										}
										if ((traffic_cars [f].transform.position.x <= cy_x [0] + 1f) || (traffic_cars [f].transform.position.x > traffic_cars [j].transform.position.x && Mathf.Abs (traffic_cars [f].transform.position.x - traffic_cars [j].transform.position.x) < 3.5f && Mathf.Abs (traffic_cars [f].transform.position.z - traffic_cars [j].transform.position.z) < 18f)) {
											right_blocked = true;
										}
										if (!left_blocked) {
											way_state = 1;
											search_done = true;
											change_way = true;
										}
										if (!right_blocked) {
											// With both sides open, a roll of 51 to 99 keeps the
											// +x move, a chance of about 49%.
											if (way_state == 1) {
												if (Random.Range (0, 100) > 50) {
													way_state = 1;
												} else {
													way_state = 2;
												}
											} else {
												way_state = 2;
											}
											search_done = true;
											change_way = true;
										}
									}
								}
							}
						}
						tries++;
						if (tries > 8) {
							search_done = true;
						}
					}
					// Reset whether or not a car was found, so the next attempt waits four
					// seconds.
					timer_signal = 4;
				}
			}
		}

		if (change_way) {
			width_way -= Time.deltaTime / 3f;
			timer_signal_light -= Time.deltaTime;
			// Every 0.3 seconds the indicator on the side of travel is toggled, which makes it
			// blink.
			if (timer_signal_light < 0) {
				if (way_state == 1) {
					if (cs_r [changing_way_car].activeInHierarchy) {
						cs_r [changing_way_car].SetActive (false);
					} else {
						cs_r [changing_way_car].SetActive (true);
					}
				}
				if (way_state == 2) {
					if (cs_l [changing_way_car].activeInHierarchy) {
						cs_l [changing_way_car].SetActive (false);
					} else {
						cs_l [changing_way_car].SetActive (true);
					}
				}
				timer_signal_light = 0.3f;
			}
			if (way_state == 1) {
				traffic_cars [changing_way_car].transform.position = new Vector3 (traffic_cars [changing_way_car].transform.position.x + Time.deltaTime / 3f, traffic_cars [changing_way_car].transform.position.y, traffic_cars [changing_way_car].transform.position.z);
			}
			if (way_state == 2) {
				traffic_cars [changing_way_car].transform.position = new Vector3 (traffic_cars [changing_way_car].transform.position.x - Time.deltaTime / 3f, traffic_cars [changing_way_car].transform.position.y, traffic_cars [changing_way_car].transform.position.z);
			}
			// Ends after about 6.9 seconds and 2.3 units of sideways travel; the indicators are
			// turned off so a new change can begin.
			if (width_way <= 0f) {
				change_way = false;
				width_way = 2.3f;
				cs_r [changing_way_car].SetActive (false);
				cs_l [changing_way_car].SetActive (false);
			}
		}
		
	}
}
