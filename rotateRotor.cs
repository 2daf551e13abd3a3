/*
 * Yaw follows world height: y 2 with speed 45 gives 90 degrees.
 */
using System;
using UnityEngine;

[Serializable]
public class rotateRotor : MonoBehaviour {
	public int speed;
	
	public rotateRotor() {
	}
	
	public virtual void Update() {
		transform.localRotation = Quaternion.Euler(0, transform.position.y * speed, 0);
	}
	
	public virtual void Main() {
	}
}
