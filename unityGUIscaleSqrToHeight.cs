/*
 * Once at start, sizes the GUI texture to a screen-height square centred on its position: height
 * 600 gives (-300,-300,600,600).
 */
using System;
using UnityEngine;

[Serializable]
public class unityGUIscaleSqrToHeight : MonoBehaviour {
	public unityGUIscaleSqrToHeight() {
	}
	
	public virtual void Start() {
		guiTexture.pixelInset = new Rect(- Screen.height / 2f, - Screen.height / 2f, Screen.height, Screen.height);
	}
	
	public virtual void Update() {
	}
	
	public virtual void Main() {
	}
}
