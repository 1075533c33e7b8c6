/*
 * Sends a GET, or a form POST when a table is given, through WWW and starts a coroutine that waits
 * for it. The coroutine passes either the response text or a JSON error object to
 * onServerResponse, which must be set before the request finishes.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.Collections;					// Required to use Hashtable

public class SendRequestScript : MonoBehaviour
{
	public delegate void OnServerResponseFunction(string json);
	
	public OnServerResponseFunction onServerResponse;
	
	public WWW POST(string url, Hashtable post = null){
		Debug.Log("url = " + url);
		
		WWW www;
		
		if(post != null)
		{
			WWWForm wwwForm = new WWWForm();
			
			foreach(DictionaryEntry de in post){
				// Every key and value must be a string, or the cast throws.
				wwwForm.AddField((string)de.Key, (string)de.Value);
			}
			
			Debug.Log ("wwwForm.data = " + System.Text.Encoding.UTF8.GetString(wwwForm.data));
			
			www = new WWW(url,wwwForm);
		
		}else{
			www = new WWW(url);
		}
		
	
		StartCoroutine(WaitForRequest(www));
		
		return www;
	}
	
	private IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
			Debug.Log ("WWW Ok!: " + www.text);
			
			onServerResponse(www.text);
			
		} else {
			Debug.Log ("WWW Error: "+ www.error);
			// On failure the handler still receives JSON: status and success are "0" and the error
			// message is included.
			onServerResponse("{ \"status\": \"0\", \"success\": \"0\", \"error\":\""+www.error+"\" }"); 
		} 
		
		www.Dispose();
        www = null;
	}    
}
