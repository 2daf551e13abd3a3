using UnityEngine;

/* 
 * AR SCENE -> switches between the static view and the AR view
 *  -> stores the original camera and target transforms and restores them for the static view
 *  -> starts the sound sequencer when the scene starts
*/

public class ARScene : MonoBehaviour {
	/*AR Stuff*/
	public Camera ARCam;
	public Camera StaticCam;
	private Vector3 camOrigPos;
	private Quaternion camOrigRot;
	public GameObject ARRenderObject;
	private Vector3 targetOrigPos;
	private Quaternion targetOrigRot;
	private Vector3 targetOrigScale;

	private QCARBehaviour myQCARBehaviour;

	[HideInInspector]
	public static SwithARStatic.ARState CurrentARState;
	private float camFOV;
	private Rect camViewportRect;

	void Awake() {
		camOrigPos   = ARCam.transform.position;
		camOrigRot	 = ARCam.transform.rotation;
		camFOV		 = ARCam.fieldOfView;
		camViewportRect = ARCam.rect;
		targetOrigPos= ARRenderObject.transform.position;
		targetOrigRot= ARRenderObject.transform.rotation;
		targetOrigScale = ARRenderObject.transform.localScale;

		myQCARBehaviour = ARCam.GetComponent<QCARBehaviour>();
	}

	void Start() {
		PersistentAudioController audioController = PersistentAudioController.Instance;
		audioController.PopulateSequencerFromOutsideAndPlay();
	}

	/* 
	 * disables and changes all the relevant components to set the whole AR mode up
	 */
	internal void SetState(SwithARStatic.ARState newARState) {
		// Static field, so every ARScene instance shares this one state.
		CurrentARState = newARState;
		if (CurrentARState == SwithARStatic.ARState.STATIC) {
			// The saved Awake values undo whatever tracking moved.
			ARCam.transform.position = camOrigPos;
			ARCam.transform.rotation = camOrigRot;
			ARRenderObject.transform.position = targetOrigPos;
			ARRenderObject.transform.rotation = targetOrigRot;
			ARRenderObject.transform.localScale = targetOrigScale;

			activateAR(false);
			setRender(true);
			StaticCam.enabled = true;
			ARCam.enabled=false;
		}else{
			// Renderers are hidden before tracking starts, so the model shows only once the
			// tracking event handler re-enables it on a marker.
			setRender(false);
			activateAR(true);
			StaticCam.enabled = false;
			ARCam.enabled=true;
		}
	}

	private void activateAR(bool value) {
		myQCARBehaviour.enabled = value;
		// Assumes the handler is on ARRenderObject itself, or this throws.
		DefaultTrackableEventHandler eventHandler = ARRenderObject.GetComponent<DefaultTrackableEventHandler>();
		eventHandler.enabled = value;
	}
	
	private void setRender(bool value) {
		// Inactive children are skipped and keep their renderer state.
		Renderer[] renderers = ARRenderObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers) {
			r.enabled = value;
		}
	}
}
