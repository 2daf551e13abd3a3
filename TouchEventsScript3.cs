/*
 * Gives the same sideways drag and grid snap as the mouse version, driven by the first touch.
 * LateUpdate acts only while exactly one finger is down and routes its phase to TouchBegan,
 * TouchMoved or TouchEnded. The snap tween starts directly in TouchEnded, taking 0.8 seconds with
 * cubic easing, and a touch that never passed tapThreshold is logged as a tap instead.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class TouchEventsScript3 : MonoBehaviour {
	private Vector3 screenSpace;
	
	private Vector3 offset;
	
	private Vector2 touchStartPos;
	
	private float velocity;
	
	private bool isTap;
	
	public float tapThreshold;
	
	public float gridSpace;
	
	public int gridCount;
	
	public TouchEventsScript3() {
		tapThreshold = 3;
		gridSpace = 17;
		gridCount = 4;
	}
	
	public virtual void TouchBegan() {
		iTween.Stop();
		screenSpace = Camera.main.WorldToScreenPoint(transform.position);
		// Grab offset at the object's screen depth, so the object keeps its grabbed point under
		// the finger.
		offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, screenSpace.z));
		touchStartPos = new Vector2(Input.touches[0].position.x, Input.touches[0].position.y);
		isTap = true;
	}
	
	public virtual void TouchMoved() {
		if (isTap) {
			float touchDist = Vector2.Distance(touchStartPos, new Vector2(Input.touches[0].position.x, Input.touches[0].position.y));
			if (touchDist > tapThreshold) {
				isTap = false;
			}
		} else {
			Vector3 curScreenSpace = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, screenSpace.z);
			Vector3 curPos = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
			// Old x minus new x: positive means the drag is heading toward negative x.
			velocity = gameObject.transform.position.x - curPos.x;
			if (curPos.x > 0) {
				velocity = -1;
				curPos.x = Mathf.Pow(curPos.x, 0.5f);
			}
			// The left end is -gridSpace*(gridCount-1), -51 with defaults; beyond it the overshoot
			// is square-rooted like past 0 above, and velocity forced to -1 makes the snap head
			// toward 0.
			if (curPos.x < -(gridSpace * (gridCount - 1))) {
				velocity = -1;
				float dx = -(gridSpace * (gridCount - 1)) - curPos.x;
				curPos.x = -Mathf.Pow(dx, 0.5f) - gridSpace * (gridCount - 1);
			}
			if (curPos.x != 0) {
				gameObject.transform.position = new Vector3(curPos.x, transform.position.y, transform.position.z);
			}
		}
	}
	
	public virtual void TouchEnded() {
		if (isTap) {
			Debug.Log("Tap!");
			isTap = false;
		} else {
			// With x -20 and gridSpace 17, cur is -3: positive velocity targets -34, otherwise
			// -17.
			float cur = transform.position.x % gridSpace;
			if (cur != 0) {
				float next;
				if (velocity > 0) {
					next = transform.position.x - (cur + gridSpace);
					System.Collections.Hashtable tweenArgs = new Hash();
					tweenArgs.Add("x", next);
					tweenArgs.Add("time", 0.8f);
					tweenArgs.Add("transition", "easeOutCubic");
					iTween.MoveTo(gameObject, tweenArgs);
				} else {
					next = transform.position.x - (cur);
					System.Collections.Hashtable tweenArgs = new Hash();
					tweenArgs.Add("x", next);
					tweenArgs.Add("time", 0.8f);
					tweenArgs.Add("transition", "easeOutCubic");
					iTween.MoveTo(gameObject, tweenArgs);
				}
			}
		}
	}
	
	public virtual void LateUpdate() {
		if (Input.touchCount == 1) {
			if (Input.touches[0].phase == TouchPhase.Began) {
				TouchBegan();
			} else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) {
				TouchEnded();
			} else if (Input.touches[0].phase == TouchPhase.Moved) {
				TouchMoved();
			}
		}
	}
	
	public virtual void Main() {
	}
}
