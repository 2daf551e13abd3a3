using UnityEngine;

/// <summary>
/// The switch button: each press toggles the AR scene between the static view and the AR view.
/// </summary>
public class SwithARStatic : MonoBehaviour
{
	public enum ARState
	{
		STATIC,
		AR
	}

	public ARScene MyARScene;

	public void OnMouseDown()
	{
		if (ARScene.CurrentARState == ARState.STATIC)
		{
			MyARScene.SetState(ARState.AR);
		}
		else
		{
			MyARScene.SetState(ARState.STATIC);
		}
	}
}
