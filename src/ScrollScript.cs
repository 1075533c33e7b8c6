using UnityEngine;

public class ScrollScript : MonoBehaviour
{
	public delegate void UpdateScrollFunction(float position);
	
	public UpdateScrollFunction updateScroll; // Appelé avec la position du scroll à chaque déplacement du curseur
	
	private float postionMin = 0; // Position minimale du scroll (curseur en bas)
	private float postionMax = 0; // Position maximale du scroll (curseur en haut)
	private float position = 0; // Position courante du scroll, entre min et max
	private float sourisY; // Dernière position de la souris
	
	void OnMouseDown(){
		sourisY = Input.mousePosition.y;
		// Le menu a pu replacer le curseur : on repart de sa position (en haut = début du scroll)
		position = Mathf.Clamp(postionMax + postionMin - transform.position.y, postionMin, postionMax);
		UpdatePosition();
	}
	
	void OnMouseDrag(){
		float deplacement = Input.mousePosition.y - sourisY;
		sourisY = Input.mousePosition.y;
		// Descendre le curseur fait avancer le scroll
		position = Mathf.Clamp(position - deplacement, postionMin, postionMax);
		UpdatePosition();
	}
	
	private void UpdatePosition(){
		if(updateScroll != null)
		{
			updateScroll(position);
		}
		// Le menu peut avoir changé les bornes pendant l'appel
		position = Mathf.Clamp(position, postionMin, postionMax);
		PlaceCursor();
	}
	
	private void PlaceCursor(){
		transform.position = new Vector3(transform.position.x, postionMax + postionMin - position, transform.position.z);
	}
	
	public void SetPostionMin(float min){
		postionMin = min;
	}
	
	public void SetPostionMax(float max){
		postionMax = max;
	}
	
	public float GetPostionMin(){
		return postionMin;
	}
	
	public float GetPostionMax(){
		return postionMax;
	}
	
	public void SetCursorPositionMax(){
		position = postionMax;
		PlaceCursor();
	}
}
