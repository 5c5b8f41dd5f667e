// The engine's part: runs the scripts of the loaded scene as Unity would, and sends them the
// messages that a player and the physics cause.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Host {
	private static readonly HashSet<GameObject> awoken = new HashSet<GameObject>();
	private static readonly HashSet<GameObject> started = new HashSet<GameObject>();

	/// <summary>Unloads the scene, as loading the next one does.</summary>
	public static void Unload() {
		foreach (GameObject g in GameObject.all.ToArray()) {
			UnityEngine.Object.Destroy(g);
		}
		awoken.Clear();
		started.Clear();
	}

	/// <summary>One frame: Awake and Start for newly active objects, Update, LateUpdate, physics.</summary>
	public static void Frame() {
		Send("Awake", g => awoken.Add(g));
		Send("Start", g => started.Add(g));
		Send("Update", g => true);
		Send("LateUpdate", g => true);
		Physics.Simulate(Time.deltaTime);
		Input.released.Clear();
		Input.touches = new Touch[0];
	}

	private static void Send(string message, Func<GameObject, bool> due) {
		foreach (GameObject g in GameObject.all.ToArray()) {
			if (g.activeInHierarchy && due(g)) {
				g.SendMessage(message);
			}
		}
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			Frame();
		}
	}

	public static void Click(string name) {
		GameObject.Find(name).SendMessage("OnClick");
	}

	/// <summary>A frame with the key held down, or one in which it is released.</summary>
	public static void Key(KeyCode key, bool held) {
		(held ? Input.held : Input.released).Add(key);
		Frame();
		Input.held.Remove(key);
	}

	/// <summary>One finger dragged by (x, y) pixels for a frame.</summary>
	public static void Drag(float x, float y) {
		Input.touches = new[] { new Touch { deltaPosition = new Vector2(x, y) } };
		Frame();
	}

	/// <summary>The car crosses a trigger, such as "road" or "Finish".</summary>
	public static void Trigger(GameObject car, string message, string trigger) {
		car.SendMessage(message, GameObject.Find(trigger).GetComponent<Collider>());
	}

	/// <summary>The car controller's speed for some frames: the wheels turn with it, and the car
	/// enters "Finish" when it reaches it.</summary>
	public static void Drive(SpeedAndDistanceAndScore car, float speed, int frames) {
		car.rigidbody.velocity = new Vector3(0, 0, speed);
		foreach (WheelCollider wc in new[] { car.wc1, car.wc2, car.wc3, car.wc4 }) {
			wc.rpm = speed * 60 / (2 * (float)Math.PI * 0.35f);
		}
		GameObject finish = GameObject.Find("Finish");
		for (int i = 0; i < frames; i++) {
			float before = car.transform.position.z;
			Frame();
			if (before < finish.transform.position.z && car.transform.position.z >= finish.transform.position.z) {
				Trigger(car.gameObject, "OnTriggerEnter", "Finish");
			}
		}
	}

	/// <summary>The car hits a traffic car's "col_enemy" collider.</summary>
	public static void Crash(GameObject car, GameObject enemy) {
		ContactPoint contact = new ContactPoint { point = car.transform.position, normal = new Vector3(0, 0, -1) };
		car.SendMessage("OnCollisionEnter", new Collision { gameObject = enemy, contacts = new[] { contact } });
	}
}
