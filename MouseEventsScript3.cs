/*
 * Drags the object sideways with the mouse and snaps it to a grid step on release. OnMouseDown
 * stores the grab offset. OnMouseDrag ignores moves within tapThreshold pixels and then follows
 * the cursor. OnMouseUp flags the next Update to start the snap.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class MouseEventsScript3 : MonoBehaviour {
	private Vector3 screenSpace;
	
	private Vector3 offset;
	
	private Vector2 mouseStartPos;
	
	private bool dragEnded;
	
	private float velocity;
	
	private bool isTap;
	
	public float tapThreshold;
	
	public float gridSpace;
	
	public int gridCount;
	
	public MouseEventsScript3() {
		tapThreshold = 3;
		gridSpace = 17;
		gridCount = 4;
	}
	
	public virtual void OnMouseDown() {
		iTween.Stop();
		screenSpace = Camera.main.WorldToScreenPoint(transform.position);
		// Keeps the grab point under the cursor instead of jumping the object to it.
		offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
		mouseStartPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		isTap = true;
	}
	
	public virtual void OnMouseDrag() {
		if (isTap) {
			float mouseDist = Vector2.Distance(mouseStartPos, new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			if (mouseDist > tapThreshold) {
				isTap = false;
			}
		} else {
			Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
			Vector3 curPos = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
			// Positive when this move went toward negative x; Update uses its sign to pick the
			// snap direction.
			velocity = transform.position.x - curPos.x;
			if (curPos.x > 0) {
				velocity = -1;
				// Past 0 the position is square-rooted for a rubber-band feel: dragging to 9 shows
				// 3.
				curPos.x = Mathf.Pow(curPos.x, 0.5f);
			}
			if (curPos.x < -(gridSpace * (gridCount - 1))) {
				velocity = -1;
				float dx = -(gridSpace * (gridCount - 1)) - curPos.x;
				// With defaults the left end is -51, so dragging to -60 gives dx 9 and x -54.
				curPos.x = -Mathf.Pow(dx, 0.5f) - gridSpace * (gridCount - 1);
			}
			if (curPos.x != 0) {
				gameObject.transform.position = new Vector3(curPos.x, transform.position.y, transform.position.z);
			}
		}
	}
	
	public virtual void OnMouseUp() {
		dragEnded = true;
		if (isTap) {
			Debug.Log("Tap!");
			isTap = false;
		}
	}
	
	public virtual void Update() {
		if (dragEnded) {
			// The remainder keeps x's sign: at x -20, cur is -3, so positive velocity snaps to
			// -34, otherwise to -17.
			float cur = transform.position.x % gridSpace;
			Debug.Log(velocity);
			if (cur != 0) {
				float next;
				if (velocity > 0) {
					next = transform.position.x - (cur + gridSpace);
					System.Collections.Hashtable tweenArgs = new Hash();
					tweenArgs.Add("x", next);
					tweenArgs.Add("time", 1);
					tweenArgs.Add("transition", "easeOutExpo");
					iTween.MoveTo(gameObject, tweenArgs);
				} else {
					next = transform.position.x - (cur);
					System.Collections.Hashtable tweenArgs = new Hash();
					tweenArgs.Add("x", next);
					tweenArgs.Add("time", 1);
					tweenArgs.Add("transition", "easeOutExpo");
					iTween.MoveTo(gameObject, tweenArgs);
				}
				dragEnded = false;
			} else {
				dragEnded = false;
			}
		}
	}
	
	public virtual void Main() {
	}
}
