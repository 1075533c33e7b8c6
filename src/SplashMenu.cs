/*
 * Connection screen: Open sets the login callback and then sends the device information, and when
 * the login answer arrives the game moves on to the question-loading screen.
 */
using UnityEngine;

public class SplashMenu : Menu
{
	void Awake()
	{
		transform.Find("ConnectText").GetComponent<TextMesh>().text = "Connexion...";
	}
	
	public override void SetLocalisationEN()
	{
		transform.Find("ConnectText").GetComponent<TextMesh>().text = "Connecting...";
	}
	
	public override void Open()
	{
		OnlineManager.onLoginResponse = new OnlineManager.CallbackResponseFunction(OnLoginResponse);
		OnlineManager.SendIPhoneInfos();
	}
	
	public override void Close()
	{
	}
	
	private void OnLoginResponse()
	{
		MenuManager.ChangeMenu("LOAD_QUESTIONS_MENU");
	}
}
