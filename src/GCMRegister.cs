/*
 * Registers the device for Google Cloud Messaging and, on success, passes the returned token to
 * OnlineManager; failures are only logged.
 */
using UnityEngine;

public class GCMRegister
{
	public GCMRegister ()
	{
	}
	public static void RegisterToken ()
	{
		// Handlers are added on each call, so calling RegisterToken twice runs each of them twice.
		GoogleCloudMessagingManager.registrationSucceededEvent += RegisterSuccess;
		GoogleCloudMessagingManager.registrationFailedEvent += RegisterFail;
		GoogleCloudMessaging.register (Config.GCM_SENDER_ID);
		
	}
	
	public static void RegisterSuccess(string reponse){
		Debug.Log("register success::"+reponse);
		OnlineManager.SendIPhoneToken(reponse);
	}
	
	public static void RegisterFail(string reponse){
		Debug.Log ("register fail::"+reponse);
	}
}
