// Stand-in for the iTween tweening library: MoveTo eases x to its target over "time" seconds,
// frame by frame, with the "transition" curves that the scripts name; Stop ends the running tweens.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	private float from;
	private float to;
	private float duration;
	private float elapsed;
	private string transition;

	public static void MoveTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.position.x;
		tween.to = Convert.ToSingle(args["x"]);
		tween.duration = Convert.ToSingle(args["time"]);
		tween.transition = (string)args["transition"];
	}

	public static void Stop() {
		foreach (iTween tween in Engine.Components().OfType<iTween>()) {
			tween.enabled = false;
		}
	}

	void Update() {
		elapsed += Time.deltaTime;
		float t = Math.Min(1, elapsed / duration);
		float eased = transition == "easeOutExpo" ? 1 - (float)Math.Pow(2, -10 * t) : 1 - (1 - t) * (1 - t) * (1 - t);
		Vector3 pos = transform.position;
		pos.x = t < 1 ? from + (to - from) * eased : to;
		transform.position = pos;
		enabled = t < 1;
	}
}
