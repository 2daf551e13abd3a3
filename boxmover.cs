/*
 * Moves the object to the single touch's world position, projected at depth 70, and pins its z to
 * 70 as well.
 */
using System;
using UnityEngine;

[Serializable]
public class boxmover : MonoBehaviour {
	public boxmover() {
	}
	
	public virtual void Update() {
		if (Input.touchCount == 1) {
			Vector3 touchVector = Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 70));
			transform.position = new Vector3(touchVector.x, touchVector.y, 70);
		}
	}
	
	public virtual void Main() {
	}
}
