using UnityEngine;
using System.Collections;

public class LoadFileScript : MonoBehaviour
{
	public delegate void OnFileLoadedFunction(WWW file);
	
	public OnFileLoadedFunction onFileLoaded;
	
	public WWW LOAD(string url, bool flag){
		Debug.Log("url = " + url);
		
		WWW www = new WWW(url);
		
		StartCoroutine(WaitForFile(www));
		
		return www;
	}
	
	private IEnumerator WaitForFile(WWW www)
	{
		yield return www;
		
		// check for errors
		if (www.error != null)
		{
			Debug.Log ("WWW Error: "+ www.error);
		}
		
		// le fichier (ou son erreur) est donné au script qui l'a demandé
		onFileLoaded(www);
		
		www.Dispose();
		www = null;
	}
}
