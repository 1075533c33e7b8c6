/*
 * Shows a looping loader animation while questions are fetched online, then moves to the
 * multiplayer main menu. Awake registers two static callbacks on OnlineManager, Open starts the
 * request and resets the animation clock, and Update advances the loader frames. Success leads to
 * MULTI_MAIN_MENU, sometimes through a Facebook login. Failure takes the same route when
 * PlayerPrefs holds an encrypted cached copy of the questions; without that cache the menu stays
 * open and shows a localised connection message.
 */
using System.Collections;
using UnityEngine;

public class LoadQuestionsMenu : Menu
{
	public MeshRenderer loaderRenderer;
	public Material[] mats;
	
	private float currentTime;
	private int animationId;
	/// <summary>
	/// Static so the static error callback can write to it; it holds the child found by the most
	/// recent Awake.
	/// </summary>
	private static Transform connectText;
	
	void Awake()
	{
		connectText = transform.Find("ConnectText");
		
		OnlineManager.onGetQuestionsResponse = new OnlineManager.CallbackResponseFunction(OnQuestionLoadedCallback);
		OnlineManager.onGetQuestionsErrorResponse = new OnlineManager.CallbackResponseFunction(OnQuestionLoadedErrorCallback);
	}
	
	public override void SetLocalisationEN ()
	{
		connectText.GetComponent<TextMesh>().text = "Loading questions...";
	}

	public override void Open()
	{
		OnlineManager.GetQuestions();
		
		animationId = 0;
		currentTime = Time.time;
	}
	
	public override void Close()
	{
	}
	
	void Update()
	{
		// Advances one material every 1/12 s, catching up after slow frames. For example, if 0.2 s
		// have elapsed, the loop runs twice, moves currentTime on by about 0.167 and carries the
		// 0.033 s remainder.
		while((Time.time - currentTime) >= 0.083333336f)
		{
			loaderRenderer.material = mats[animationId];
			animationId++;
			// Wraps to the first material after the last, so 4 materials play as 0,1,2,3,0; mats
			// needs at least one entry.
			if (animationId > mats.GetLength(0)-1)
			{
				animationId = 0;
			}
			currentTime += 0.083333336f;
		}
	}
	
	private static void OnQuestionLoadedCallback()
	{
		Debug.Log("Questions Loaded OK");
		
		// The editor skips Facebook. On device, a valid session plus Player.CONNECTED_TO_FB counts
		// as logged in; otherwise a stored CONNECTED_TO_FB of 1 starts a login.
		if(!Application.isEditor)
		{
			if(FacebookAndroid.isSessionValid() && Player.CONNECTED_TO_FB) //Deja loggé
			{
				Debug.Log("FacebookAndroid.isSessionValid() && Player.CONNECTED_TO_FB");
				MenuManager.ChangeMenu("MULTI_MAIN_MENU");
			}
			else //On s'authentifie
			{
				if(PlayerPrefs.HasKey("CONNECTED_TO_FB"))
				{
					if(PlayerPrefs.GetInt("CONNECTED_TO_FB") == 1)
					{	
						// LAUNCH_FB_CONNECT stops a later callback from starting a second login
						// while the flag stays true.
						if(!Player.LAUNCH_FB_CONNECT)
						{
							Player.LAUNCH_FB_CONNECT = true;
							Debug.Log("LAUNCH_FB_CONNECT LoadQuestionsMenu OnQuestionLoadedCallback");
							// OnFBPictureLoaded runs when OnlineManager delivers the Facebook
							// picture response.
							OnlineManager.onLoadFBPictureResponse = new OnlineManager.CallbackResponseFunction(OnFBPictureLoaded);
							FacebookAndroid.init(true);
							string[] perms = new string[] {"email", "user_birthday"};
							FacebookAndroid.loginWithReadPermissions(perms);
						}
					}
					else
					{
						MenuManager.ChangeMenu("MULTI_MAIN_MENU");
					}
				}
				else
				{
					MenuManager.ChangeMenu("MULTI_MAIN_MENU");
				}
			}
			MenuManager.ChangeMenu("MULTI_MAIN_MENU");
		}
		else
		{
			MenuManager.ChangeMenu("MULTI_MAIN_MENU");
		}
	}
	
	private static void OnQuestionLoadedErrorCallback()
	{
		if(PlayerPrefs.HasKey("Questions"))
		{
			// The cache is RC4-encrypted JSON stored under "Questions". It is decrypted, decoded
			// to a Hashtable and installed before the same routing as the success path.
			Hashtable questions = (Hashtable)MiniJSON.JsonDecode(RC4.Decrypt("RC4_KEY_PLACEHOLDER",PlayerPrefs.GetString("Questions")));
			Utils.SetQuestions(questions);
			
			if(!Application.isEditor)
			{
				if(FacebookAndroid.isSessionValid() && Player.CONNECTED_TO_FB) //Deja loggé
				{
					MenuManager.ChangeMenu("MULTI_MAIN_MENU");
				}
				else //On s'authentifie
				{
					if(PlayerPrefs.HasKey("CONNECTED_TO_FB"))
					{
						if(PlayerPrefs.GetInt("CONNECTED_TO_FB") == 1)
						{
							if(!Player.LAUNCH_FB_CONNECT)
							{
								Player.LAUNCH_FB_CONNECT = true;
								Debug.Log("LAUNCH_FB_CONNECT LoadQuestionsMenu OnQuestionLoadedErrorCallback");
								OnlineManager.onLoadFBPictureResponse = new OnlineManager.CallbackResponseFunction(OnFBPictureLoaded);
								FacebookAndroid.init(true);
								string[] perms = new string[] {"email", "user_birthday"};
								FacebookAndroid.loginWithReadPermissions(perms);
							}
						}
						else
						{
							MenuManager.ChangeMenu("MULTI_MAIN_MENU");
						}
					}
					else
					{
						MenuManager.ChangeMenu("MULTI_MAIN_MENU");
					}
				}
				MenuManager.ChangeMenu("MULTI_MAIN_MENU");
			}
			else
			{
				MenuManager.ChangeMenu("MULTI_MAIN_MENU");
			}
		}
		else
		{
			Debug.Log("Questions ERROR");
			// Shows French text when Player.langue is "fr" and English otherwise.
			if(Player.langue == "fr")
			{
				connectText.GetComponent<TextMesh>().text = "Vous devez avoir une connexion internet\npour télécharger les questions.\nVeuillez réessayer ulterieurement,\ns'il vous plait.";
			}
			else
			{
				connectText.GetComponent<TextMesh>().text = "You must be connected to download the questions.\nPlease try again later.";
			}
		}
	}
	
	private static void OnFBPictureLoaded()
	{	
		Debug.Log("LoadQuestionsMenu OnFBPictureLoaded");
		
		// Stores 1 in PlayerPrefs, the value the callbacks above read to start a login on later
		// launches.
		Player.CONNECTED_TO_FB = true;
		PlayerPrefs.SetInt("CONNECTED_TO_FB", 1);
		Player.GetChallenges();
		
		MenuManager.ChangeMenu("MULTI_MAIN_MENU");
	}
}
