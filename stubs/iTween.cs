// Stand-in for the iTween library: MoveTo, RotateBy and Stop, with iTween's default easing (out, exponential).
// A new tween of the same kind replaces the one running on the object; the player loop drives it.
using System;
using UnityEngine;

public class iTween : MonoBehaviour {
	class Tween {
		public Vector3 from, to;
		public float time, elapsed, done;
	}
	Tween move, rotate;

	public static void MoveTo(GameObject target, Vector3 position, float time) {
		On(target).move = new Tween { from = target.transform.position, to = position, time = time };
	}

	// The amount is in whole turns on each axis.
	public static void RotateBy(GameObject target, Vector3 amount, float time) {
		On(target).rotate = new Tween { to = amount * 360f, time = time };
	}

	public static void Stop(GameObject target) {
		iTween t = target.GetComponent<iTween>();
		if (t)
			t.move = t.rotate = null;
	}

	static iTween On(GameObject target) {
		return target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
	}

	// Advances the tween and gives the eased share of the way now reached.
	static float Advance(Tween t) {
		t.elapsed = Math.Min(t.time, t.elapsed + Time.deltaTime);
		return t.elapsed >= t.time ? 1f : 1f - (float)Math.Pow(2, -10 * t.elapsed / t.time);
	}

	void Update() {
		if (move != null) {
			transform.position = move.from + (move.to - move.from) * Advance(move);
			if (move.elapsed >= move.time)
				move = null;
		}
		if (rotate != null) {
			float share = Advance(rotate);
			transform.Rotate(rotate.to * (share - rotate.done));
			rotate.done = share;
			if (rotate.elapsed >= rotate.time)
				rotate = null;
		}
	}
}
