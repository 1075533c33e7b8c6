/*
 * Swaps a button's material on press and release, and calls the assigned onClick on release.
 * SetActive turns both the reaction and the collider that receives mouse events on or off.
 */
using UnityEngine;

public class BoutonScript : MonoBehaviour
{
	public delegate void OnClickFunction();
	
	public Material overMaterial;
	public Material downMaterial;
	public Material normalMaterial;
	
	private bool isActive = true;
	
	public OnClickFunction onClick;

	void Awake (){
		// Captured at Awake so OnMouseUp can restore the starting look.
		normalMaterial = renderer.sharedMaterial;
	}
	
	void OnMouseDown(){
		if(overMaterial!=null && isActive){
			renderer.material = overMaterial;
		}
	}
	
	void OnMouseUp()
	{
		if(isActive){
			if(onClick!=null)
			{
				onClick();
			}
			renderer.material = normalMaterial;
		}
	}
	
	public void SetActive(bool valActive)
	{
		isActive = valActive;
		collider.enabled = valActive;
	}
}
