/*
 * On a left click, casts a ray from GUICam through the mouse position and calls ButtonPres on the
 * GameOverButton of the first collider hit, if it has one. MakeAvaliable shows the child meshes at
 * the given render queue and turns on their box colliders, which is what lets those rays hit them.
 */
using UnityEngine;

public class GameOverButtonsController : MonoBehaviour {

	public Camera GUICam;

	// Update is called once per frame
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;
	
			if (Physics.Raycast(GUICam.ScreenPointToRay(Input.mousePosition), out hit))
			{
				GameOverButton hitButton = hit.collider.gameObject.GetComponent<GameOverButton>();
				if (hitButton != null)
				{
					hitButton.ButtonPres();
				}
			}
		}
	}

	internal void MakeAvaliable(int RenderDepth) 
	{
		MeshRenderer[] meshRenderers = this.gameObject.GetComponentsInChildren<MeshRenderer>();

		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			meshRenderer.material.renderQueue = RenderDepth;
			meshRenderer.enabled = true;
		}

		BoxCollider[] boxCol = this.gameObject.GetComponentsInChildren<BoxCollider>();

		foreach (BoxCollider collider in boxCol)
		{
			collider.enabled = true;
		}
	}
}
