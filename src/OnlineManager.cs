using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class OnlineManager
{
	private const string urlPrefix = "http://graph.facebook.com/";
	private const string urlPostfix = "/picture?width=71&height=71";
	private static LoadFileScript loadFBPictureScript; // Script pour charger une image
	public static CallbackResponseFunction onLoadFBPictureResponse; // Delegate qui est call quanf on a la réponse de la requête pour charger une image
	
	private static int idGeneral = 1; // Id du joueur dans le ranking général (commence à 1 pour ne pas télécharger le sien)
	private static SendRequestScript sendIPhoneInfosScript; // Script pour envoyer les infos d'iphone au serveur
	private static SendRequestScript sendIPhoneTokenScript; // Script pour envoyer le token au serveur
	private static SendRequestScript loginScript; // Script pour la connexion
	public static CallbackResponseFunction onLoginResponse; // Delegate qui est call quand on a la réponse de la requête de connexion
	private static SendRequestScript getQuestionsScript; // Script pour récupérer les quetsions
	public static CallbackResponseFunction onGetQuestionsResponse; // Delegate qui est call quand on a la réponse de la requête pour récupérer les questions de la BDD
	public static CallbackResponseFunction onGetQuestionsErrorResponse; // Delegate qui est call quand on n'a pas la réponse de la requête pour récupérer les questions de la BDD
	private static SendRequestScript sendStatsScript; // Script pour sauvegarder les stats du joueur sur le serveur
	public static CallbackResponseFunction onSendStatsResponse; // Delegate qui est call quand on a la réponse de la requête pour sauvegarder les stats du joueur sur le serveur
	private static SendRequestScript sendFBInfosScript; // Script pour envoyer les infos de Facebook au serveur
	private static SendRequestScript getRankingGeneralScript; // Script pour récupérer le classement général
	public static CallbackResponseFunction onGetRankingGeneralResponse; // Delegate qui est call quand on a la réponse de la requête pour récupérer le classement général
	private static SendRequestScript getRankingAmisScript; // Script pour récupérer le classement des amis
	public static CallbackResponseFunction onGetRankingAmisResponse; // Delegate qui est call quand on a la réponse de la requête pour récupérer le classement des amis
	private static LoadFileScript loadFBPictureGeneralScript; // Script pour charger les images Facebook des joueurs du classement général
	private static bool loadFBPictureGeneralActive; // Script pour charger les images Facebook des joueurs du ranking général actif ou non
	public static CallbackResponseFunction onLoadFBPictureGeneralResponse; // Delegate qui est call quanf on a la réponse de la requête pour charger les images général
	private static int idFriend = 1; // Id du joueur dans le ranking des amis (commence à 1 pour ne pas télécharger le sien)
	private static LoadFileScript loadFBPictureFriendScript; // Script pour charger les images Facebook des joueurs du classement des amis
	private static bool loadFBPictureFriendActive; // Script pour charger les images Facebook des joueurs du ranking des amis actif ou non
	public static CallbackResponseFunction onLoadFBPictureFriendsResponse; // Delegate qui est call quanf on a la réponse de la requête pour charger les images amis
	private static SendRequestScript getAmisScript; // Script pour récupérer ses amis
	public static CallbackResponseFunction onGetAmisResponse; // Delegate qui est call quand on a la réponse de la requête pour récupérer ses amis
	private static LoadFileScript loadFBPictureAmiScript; // Script pour charger les images Facebook des amis
	private static int idAmi; // Id de l'ami du joueur (commence à 0)
	private static bool loadFBPictureAmiActive; // Script pour charger les images Facebook des amis actif ou non
	public static CallbackResponseFunction onLoadFBPictureAmiResponse; // Delegate qui est call quanf on a la réponse de la requête pour charger les images amis
	private static SendRequestScript createChallengeScript; // Script pour créer un challenge
	public static CallbackResponseFunction onCreateChallengeResponse; // Delegate qui est call quand on a la réponse de la requête pour créer un challenge
	private static SendRequestScript sendStatsChallengeScript; // Script pour envoyer les résultats du challenge
	public static CallbackResponseFunction onSendStatsChallengeResponse; // Delegate qui est call quand on a la réponse de la requête pour envoyer les résultats du challenge
	private static SendRequestScript getChallengesScript; // Script pour récupérer les challenges
	public static CallbackResponseFunction onGetChallengesResponse; // Delegate qui est call quand on a la réponse de la requête pour récupérer les challengs
	private static LoadFileScript loadFBPictureChallengeScript; // Script pour charger les images Facebook des joueurs des challenges
	private static int idChallenge; // Id du challenge (commence à 0)
	private static bool loadFBPictureChallengeActive; // Script pour charger les images Facebook des joueurs des challenges actif ou non
	public static CallbackResponseFunction onLoadFBPictureChallengeResponse; // Delegate qui est call quanf on a la réponse de la requête pour charger les images de challenges
	private static SendRequestScript cancelChallengeScript; // Script pour annuler un challenge
	public static CallbackResponseFunction onCancelChallengeResponse; // Delegate qui est call quand on a la réponse de la requête pour annuler un challenge
	private static Hashtable picturesLoaded; // Hashtable des joueurs dont on a déjà téléchargé l'image
	
	// Menus
	public static GameObject mainMenu;
	public static GameObject connectFBMenu;
	public static GameObject connectFBDefiMenu;
	public static GameObject multiMainMenu;
	public static GameObject classementGeneralMenu;
	public static GameObject classementAmisMenu;
	public static GameObject listeAmisDefiMenu;
	public static GameObject splashMenu;
	
	public delegate void CallbackErrorFunction(string errorMessage); // Delegate appelé en cas d'erreur
	public delegate void CallbackResponseFunction(); // Delegate appelé quand on a la réponse de la requête
	
	public static void Initialize() // Fonction pour initialiser toutes les variables
	{
		picturesLoaded = new Hashtable();
		
		GameObject onlineManagerGO = GameObject.Find("OnlineManager");
		sendIPhoneInfosScript = onlineManagerGO.AddComponent<SendRequestScript>();
		sendIPhoneInfosScript.onServerResponse = onSendIPhoneInfos;
		sendIPhoneInfosScript.enabled = false;
		sendIPhoneTokenScript = onlineManagerGO.AddComponent<SendRequestScript>();
		sendIPhoneTokenScript.onServerResponse = onSendIPhoneToken;
		sendIPhoneTokenScript.enabled = false;
		loginScript = onlineManagerGO.AddComponent<SendRequestScript>();
		loginScript.onServerResponse = onLogin;
		loginScript.enabled = false;
		getQuestionsScript = onlineManagerGO.AddComponent<SendRequestScript>();
		getQuestionsScript.onServerResponse = onGetQuestions;
		getQuestionsScript.enabled = false;
		sendStatsScript = onlineManagerGO.AddComponent<SendRequestScript>();
		sendStatsScript.onServerResponse = onSendStats;
		sendStatsScript.enabled = false;
		sendFBInfosScript = onlineManagerGO.AddComponent<SendRequestScript>();
		sendFBInfosScript.onServerResponse = onSendFBInfos;
		sendFBInfosScript.enabled = false;
		loadFBPictureScript = onlineManagerGO.AddComponent<LoadFileScript>();
		loadFBPictureScript.onFileLoaded = onLoadFBPicture;
		loadFBPictureScript.enabled = false;
		loadFBPictureGeneralScript = onlineManagerGO.AddComponent<LoadFileScript>();
		loadFBPictureGeneralScript.onFileLoaded = onLoadFBPicturePlayers;
		loadFBPictureGeneralScript.enabled = false;
		loadFBPictureFriendScript = onlineManagerGO.AddComponent<LoadFileScript>();
		loadFBPictureFriendScript.onFileLoaded = onLoadFBPictureAmis;
		loadFBPictureFriendScript.enabled = false;
		getRankingGeneralScript = onlineManagerGO.AddComponent<SendRequestScript>();
		getRankingGeneralScript.onServerResponse = onGetRankingGeneral;
		getRankingGeneralScript.enabled = false;
		getRankingAmisScript = onlineManagerGO.AddComponent<SendRequestScript>();
		getRankingAmisScript.onServerResponse = onGetRankingAmis;
		getRankingAmisScript.enabled = false;
		getAmisScript = onlineManagerGO.AddComponent<SendRequestScript>();
		getAmisScript.onServerResponse = onGetAmis;
		getAmisScript.enabled = false;
		loadFBPictureAmiScript = onlineManagerGO.AddComponent<LoadFileScript>();
		loadFBPictureAmiScript.onFileLoaded = onLoadFBPictureAmi;
		loadFBPictureAmiScript.enabled = false;
		createChallengeScript = onlineManagerGO.AddComponent<SendRequestScript>();
		createChallengeScript.onServerResponse = onCreateChallenge;
		createChallengeScript.enabled = false;
		sendStatsChallengeScript = onlineManagerGO.AddComponent<SendRequestScript>();
		sendStatsChallengeScript.onServerResponse = onSendStatsChallenge;
		sendStatsChallengeScript.enabled = false;
		getChallengesScript = onlineManagerGO.AddComponent<SendRequestScript>();
		getChallengesScript.onServerResponse = onGetChallenges;
		getChallengesScript.enabled = false;
		loadFBPictureChallengeScript = onlineManagerGO.AddComponent<LoadFileScript>();
		loadFBPictureChallengeScript.onFileLoaded = onLoadFBPictureChallenge;
		loadFBPictureChallengeScript.enabled = false;
		cancelChallengeScript = onlineManagerGO.AddComponent<SendRequestScript>();
		cancelChallengeScript.onServerResponse = onCancelChallenge;
		cancelChallengeScript.enabled = false;
		
		// Abonnement aux event liés à Facebook
		FacebookManager.sessionOpenedEvent += OnEventFacebookLogin;
		FacebookManager.loginFailedEvent += OnEventFacebookLoginFailed;
		FacebookManager.graphRequestCompletedEvent += OnEventFacebookGraphRequest;
		FacebookManager.graphRequestFailedEvent += OnEventFacebookGraphRequestFailed;
		FacebookManager.dialogCompletedWithUrlEvent += OnRequestSend;
	}
	
	// ------------- Envoi des infos d'iphone -------------
	public static void SendIPhoneInfos()
	{
		sendIPhoneInfosScript.enabled = true;
		sendIPhoneInfosScript.POST(Config.URL_SERVER+"appiphone/",
		                           new Hashtable()
		                           {
			{"data", MiniJSON.JsonEncode(new Hashtable(){{"udid", Player.udid},{"platform", Player.platform},{"os_version", Player.os_version},{"processor_type", Player.processor_type},{"token", Player.PUSH_TOKEN},{"lang", Player.langue}})}
		                           }
		);
	}
	
	private static void onSendIPhoneInfos(string json)
	{
		sendIPhoneInfosScript.enabled = false;
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["status"].ToString() != "1")
		{
			Debug.Log("SendIPhoneInfos ERROR : status = "+response["status"]+" payload = "+response["payload"]);
		}
		Login();
	}
	
	// ------------- Envoi du token -------------
	public static void SendIPhoneToken(string token)
	{
		sendIPhoneTokenScript.enabled = true;
		sendIPhoneTokenScript.POST(Config.URL_SERVER+"appiphone/iphone/registerToken",
		                           new Hashtable()
		                           {
			{"data", MiniJSON.JsonEncode(new Hashtable(){{"udid", Player.udid},{"token", token}})}
		                           }
		);
	}
	
	private static void onSendIPhoneToken(string json)
	{
		sendIPhoneTokenScript.enabled = false;
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["status"].ToString() != "1")
		{
			Debug.Log("SendIPhoneToken ERROR : status = "+response["status"]);
			Debug.Log("SendIPhoneToken ERROR : message = "+response["message"]);
		}
	}
	
	// ------------- Login -------------
	public static void Login()
	{
		loginScript.enabled = true;
		loginScript.POST(Config.URL_SERVER+"appfacebook/facebook/getukey", null);
	}
	
	private static void onLogin(string json)
	{
		loginScript.enabled = false;
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["error"] != null && response["success"].ToString() != "1")
		{
			Debug.Log("Login ERROR : success = "+response["success"]+" error = "+response["error"]);
			Datas.MAJQuestions = false;
		}
		else
		{
			Hashtable payload = (Hashtable)response["payload"];
			Debug.Log("Login OK payloadType : "+response["payloadType"]);
			
			Player.ukey = payload["ukey"].ToString();
			Datas.MAJQuestions = true;
		}
		OnlineManager.onLoginResponse();
	}
	
	// ------------- Récupération de questions -------------
	public static void GetQuestions()
	{
		getQuestionsScript.enabled = true;
		if(Player.langue == "fr")
		{
			getQuestionsScript.POST(Config.URL_SERVER+"question/1/"+Player.ukey, null);
		}
		else
		{
			getQuestionsScript.POST(Config.URL_SERVER+"question/2/"+Player.ukey, null);
		}
	}
	
	private static void onGetQuestions(string json)
	{
		getQuestionsScript.enabled = false;
		
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["success"].ToString() == "1" && response["error"].ToString() == "0")
		{
			PlayerPrefs.SetString("Questions", RC4.Encrypt("RC4_KEY_PLACEHOLDER", json));
			Utils.SetQuestions(response);
			OnlineManager.onGetQuestionsResponse();
		}
		else
		{
			Debug.Log("GetQuestions ERROR : success = "+response["success"]+" error = "+response["error"]);
			OnlineManager.onGetQuestionsErrorResponse();
		}
	}
	
	// ------------- Envoi des stats -------------
	public static void SendStats()
	{
		if(Player.statsToSend.Count > 0)
		{
			sendStatsScript.enabled = true;
			sendStatsScript.POST(Config.URL_SERVER + "appiphone/iphone/sendStats", (Hashtable)MiniJSON.JsonDecode(Player.statsToSend[0].ToString()));
		}
		else
		{
			if(PlayerPrefs.HasKey("statsToSend"))
			{
				PlayerPrefs.DeleteKey("statsToSend");
			}
		}
	}
	
	private static void onSendStats(string json)
	{
		sendStatsScript.enabled = false;
		
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["success"].ToString() == "1" && response["error"].ToString() == "0")
		{
			Debug.Log("Stats envoyées !");
			
			Player.statsToSend.RemoveAt(0);
			SendStats();
		}
		else
		{
			Debug.Log("SendStats ERROR : success = "+response["success"]+" error = "+response["error"]);
		}
	}
	
	// ------------- Envoi des infos de FB -------------
	public static void SendFBInfos()
	{
		sendFBInfosScript.enabled = true;
		sendFBInfosScript.POST(Config.URL_SERVER+"appiphone/iphone/fbconnect",
		                       new Hashtable {
			{"udid",Player.udid},
			{"id_fb",Player.id_fb},
			{"first_name",Player.prenom},
			{"last_name",Player.nom},
			{"email",Player.email},
			{"birthdate",Player.birthday}
		}
		);
	}
	
	private static void onSendFBInfos(string json)
	{
		sendFBInfosScript.enabled = false;
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["status"].ToString() != "1")
		{
			Debug.Log("SendFBInfos ERROR : status = "+response["status"]+" payload = "+response["payload"]);
		}
		else if(response["status"].ToString() == "1")
		{
			Debug.Log("SendFBInfos OK : status = "+response["status"]+" payload = "+response["payload"]);
		}
		LoadFBPicture(Player.id_fb);
	}
	
	// ------------- Chargement de l'image perso Facebook -------------
	public static void LoadFBPicture(string id_fb)
	{
		loadFBPictureScript.enabled = true;
		loadFBPictureScript.LOAD(urlPrefix+id_fb+urlPostfix, false);
	}
	
	private static void onLoadFBPicture(WWW file)
	{
		loadFBPictureScript.enabled = false;
		if(file.error == null)
		{
			Player.picture = file.texture; 
			onLoadFBPictureResponse();
		}
	}
	
	// ------------- Récupération des données du classement général -------------
	public static void GetRankingGeneral()
	{
		if(!loadFBPictureGeneralActive)
		{
			loadFBPictureGeneralActive = true;
			
			getRankingGeneralScript.enabled = true;
			getRankingGeneralScript.POST(Config.URL_SERVER+"appiphone/ranking/"+Player.udid+"/"+Player.id_fb+"/", null);
		}
	}
	
	private static void onGetRankingGeneral(string json)
	{
		getRankingGeneralScript.enabled = false;
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["status"].ToString() == "1")
		{
			Datas.RankingGeneral = ((ArrayList)response["payload"]);
			
			if(!Application.isEditor)
			{
				idGeneral = 1;
				GetUrlPicturePlayers();
			}
			else
			{
				loadFBPictureGeneralActive = false;
			}
			onGetRankingGeneralResponse();
		}
		else
		{
			Debug.Log("GetRankingGeneral ERROR : success  = 0");
			
			loadFBPictureGeneralActive = false;
		}
	}
	
	private static void GetUrlPicturePlayers() // Fonction pour télécharger les avatars des joueurs du classement des joueurs
	{
		if(classementGeneralMenu.activeInHierarchy)
		{
			if(idGeneral < Datas.RankingGeneral.Count)
			{
				string id_fb = ((Hashtable)Datas.RankingGeneral[idGeneral])["id_fb"].ToString();
				if(picturesLoaded.ContainsKey(id_fb))
				{
					((Hashtable)Datas.RankingGeneral[idGeneral]).Add("picture",picturesLoaded[id_fb]);
					LoadFBPicturePlayers(string.Empty);
				}
				else
				{
					string url = urlPrefix+id_fb+urlPostfix;
					LoadFBPicturePlayers(url);
				}
			}
			else
			{
				loadFBPictureGeneralActive = false;
			}
			 
			if(idGeneral == 9 || idGeneral >= Datas.RankingGeneral.Count)
			{
				onLoadFBPictureGeneralResponse();
			}
		}
		else
		{
			loadFBPictureGeneralActive = false;
		}
	}
	
	private static void LoadFBPicturePlayers(string url) // URL de l'avatar Facebook du joueur idGeneral du classement des joueurs
	{
		if(url.Length > 0)
		{
			loadFBPictureGeneralScript.enabled = true;
			loadFBPictureGeneralScript.LOAD(url, false);
		}
		else
		{
			idGeneral++;
			GetUrlPicturePlayers();
		}
	}
	
	private static void onLoadFBPicturePlayers(WWW file) // Fonction pour sauvegarder les avatars des joueurs du classement des joueurs
	{
		loadFBPictureGeneralScript.enabled = false;
		if(file.error == null)
		{
			picturesLoaded[((Hashtable)Datas.RankingGeneral[idGeneral])["id_fb"].ToString()] = file.texture;
			((Hashtable)Datas.RankingGeneral[idGeneral]).Add("picture", file.texture);
		}
		idGeneral++;
		GetUrlPicturePlayers();
	}
	
	// ------------- Récupération des données du classement des amis -------------
	public static void GetRankingAmis()
	{
		if(!loadFBPictureFriendActive)
		{
			loadFBPictureFriendActive = true;
			
			getRankingAmisScript.enabled = true;
			getRankingAmisScript.POST(Config.URL_SERVER+"appiphone/friendRanking/"+Player.udid+"/"+Player.id_fb+"/"+Player.FB_ACCESS_TOKEN+"/", null);
		}
	}
	
	private static void onGetRankingAmis(string json)
	{
		getRankingAmisScript.enabled = false;
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["status"].ToString() == "1")
		{
			Datas.RankingAmis = ((ArrayList)response["payload"]);
			
			if(!Application.isEditor)
			{
				idFriend = 1;
				GetUrlPictureAmis();
			}
			else
			{
				loadFBPictureFriendActive = false;
			}
			onGetRankingAmisResponse();
		}
		else
		{
			Debug.Log("GetRankingAmis ERROR : success  = 0");
			
			loadFBPictureFriendActive = false;
		}
	}
	
	private static void GetUrlPictureAmis() // Fonction pour télécharger les avatars des amis
	{
		if(classementAmisMenu.activeInHierarchy)
		{
			if(idFriend < Datas.RankingAmis.Count)
			{
				string id_fb = ((Hashtable)Datas.RankingAmis[idFriend])["id_fb"].ToString();
				if(picturesLoaded.ContainsKey(id_fb))
				{
					((Hashtable)Datas.RankingAmis[idFriend]).Add("picture",picturesLoaded[id_fb]);
					LoadFBPictureAmis(string.Empty);
				}
				else
				{
					string url = urlPrefix+id_fb+urlPostfix;
					LoadFBPictureAmis(url);
				}
			}
			else
			{
				loadFBPictureFriendActive = false;
			}
			if(idFriend == 6 || idFriend >= Datas.RankingAmis.Count)
			{
				onLoadFBPictureFriendsResponse();
			}
		}
		else
		{
			loadFBPictureFriendActive = false;
		}
	}
	
	private static void LoadFBPictureAmis(string url) // URL de l'avatar Facebook du joueur idFriend du classement des amis
	{
		if(url.Length > 0)
		{
			loadFBPictureFriendScript.enabled = true;
			loadFBPictureFriendScript.LOAD(url, false);
		}
		else
		{
			idFriend++;
			GetUrlPictureAmis();
		}
	}
	
	private static void onLoadFBPictureAmis(WWW file) // Fonction pour sauvegarder les avatars des amis
	{
		loadFBPictureFriendScript.enabled = false;
		if(file.error == null)
		{
			picturesLoaded[((Hashtable)Datas.RankingAmis[idFriend])["id_fb"].ToString()] = file.texture;
			((Hashtable)Datas.RankingAmis[idFriend]).Add("picture", file.texture);
		}
		idFriend++;
		GetUrlPictureAmis();
	}
	
	// ------------- Récupération de l'access token -------------
	private static void GetAccessToken()
	{
		Debug.Log("GetAccessToken!!");
		
		if(FacebookAndroid.isSessionValid()) // Si session valide
		{
			Debug.Log("Session valid");
			
			Player.FB_ACCESS_TOKEN = FacebookAndroid.getAccessToken();
			Facebook.instance.graphRequest("me", Prime31.HTTPVerb.GET, (string error, object obj) => {
				Debug.Log("/me");
				
				if(error != null) // Si erreur
				{
					Debug.Log("error = "+error);
					
					Player.CONNECTED_TO_FB = false;
					Player.LAUNCH_FB_CONNECT = false;
					Player.GET_FB_ACCESS_TOKEN = false;
					
					if(connectFBMenu.activeInHierarchy || mainMenu.activeInHierarchy) // Si on est dans le menu de connexion à Facebook du classement ou dans le menu principal
					{
						MenuManager.ChangeMenu("OFFLINE_CLASSEMENT_MENU");
					}
					else if(connectFBDefiMenu.activeInHierarchy || multiMainMenu.activeInHierarchy) // Si on est dans le menu de connexion à Facebook du défi ou dans le menu du multi défi
					{
						MenuManager.ChangeMenu("OFFLINE_DEFI_MENU");
					}
					else if(splashMenu.activeInHierarchy) // Si on est dans le splash
					{
						MenuManager.ChangeMenu("MULTI_MAIN_MENU");
					}
				}
				else if(obj == null)
				{
					Debug.Log("obj = null");
					
					Player.CONNECTED_TO_FB = false;
					Player.LAUNCH_FB_CONNECT = false;
					Player.GET_FB_ACCESS_TOKEN = false;
					
					if(connectFBMenu.activeInHierarchy || mainMenu.activeInHierarchy) // Si on est dans le menu de connexion à Facebook du classement ou dans le menu principal
					{
						MenuManager.ChangeMenu("OFFLINE_CLASSEMENT_MENU");
					}
					else if(connectFBDefiMenu.activeInHierarchy || multiMainMenu.activeInHierarchy) // Si on est dans le menu de connexion à Facebook du défi ou dans le menu du multi défi
					{
						MenuManager.ChangeMenu("OFFLINE_DEFI_MENU");
					}
					else if(splashMenu.activeInHierarchy) // Si on est dans le splash
					{
						MenuManager.ChangeMenu("MULTI_MAIN_MENU");
					}
				}
				else // Sinon, on récupère les infos de facebook
				{
					IDictionary dict = obj as IDictionary;
					Player.id_fb = dict["id"].ToString();
					Player.prenom = dict["first_name"].ToString();
					Player.nom = dict["last_name"].ToString();
					Player.email = dict["email"].ToString();
					Player.birthday = dict["birthday"].ToString();

					Debug.Log("Player.id_fb = "+Player.id_fb);
					Debug.Log("Player.prenom = "+Player.prenom);
					Debug.Log("Player.nom = "+Player.nom);
					Debug.Log("Player.email = "+Player.email);
					Debug.Log("Player.birthday = "+Player.birthday);
					
					SendFBInfos();
				}
			});
		}
		else
		{
			if(connectFBMenu.activeInHierarchy || mainMenu.activeInHierarchy) // Si on est dans le menu de connexion à Facebook du classement ou dans le menu principal
			{
				MenuManager.ChangeMenu("OFFLINE_CLASSEMENT_MENU");
			}
			else if(connectFBDefiMenu.activeInHierarchy || multiMainMenu.activeInHierarchy) // Si on est dans le menu de connexion à Facebook du défi ou dans le menu du multi défi
			{
				MenuManager.ChangeMenu("OFFLINE_DEFI_MENU");
			}
			else if(splashMenu.activeInHierarchy) // Si on est dans le splash
			{
				MenuManager.ChangeMenu("MULTI_MAIN_MENU");
			}
		}
	}
	
	// ------------- EVENTS FACEBOOK -------------
	private static void OnEventFacebookLogin()
	{
		if(!Player.GET_FB_ACCESS_TOKEN)
		{
			Player.GET_FB_ACCESS_TOKEN = true;
			GetAccessToken();
			Debug.Log("Successfully logged in to Facebook");
		}
	}
	
	private static void OnEventFacebookLoginFailed(Prime31.P31Error error)
	{
		Player.CONNECTED_TO_FB = false;
		Player.LAUNCH_FB_CONNECT = false;
		Player.GET_FB_ACCESS_TOKEN = false;
		Debug.Log("Facebook login failed: " + error.message);
		GetAccessToken(); // sans session valide : écran hors ligne selon le menu courant
	}
	
	private static void OnEventFacebookGraphRequest(object obj)
	{
		Debug.Log("Successfull graph request");
	}
	
	private static void OnEventFacebookGraphRequestFailed(Prime31.P31Error error)
	{
		Player.CONNECTED_TO_FB = false;
		Player.LAUNCH_FB_CONNECT = false;
		Player.GET_FB_ACCESS_TOKEN = false;
		Debug.Log("Facebook graph request failed: " + error.message);
	}
	
	// ------------- Récupération des amis -------------
	public static void GetAmis()
	{
		if(!loadFBPictureAmiActive)
		{
			loadFBPictureAmiActive = true;
			
			getAmisScript.enabled = true;
			getAmisScript.POST(Config.URL_SERVER+"appiphone/getFriends/"+Player.udid+"/"+Player.id_fb+"/"+Player.FB_ACCESS_TOKEN, null);
		}
	}

	private static void onGetAmis(string json)
	{
		getAmisScript.enabled = false;
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["status"].ToString() == "1")
		{
			Hashtable payload = (Hashtable)response["payload"];
			Player.amisJoue = (ArrayList)payload["app_friends"];
			Player.amisExt = (ArrayList)payload["ext_friends"];
			
			if(!Application.isEditor)
			{
				idAmi = 0;
				GetUrlPictureAmi();
			}
			else
			{
				loadFBPictureAmiActive = false;
			}
		}
		else
		{
			Debug.Log("GetAmis ERROR : status = "+response["status"]);
			loadFBPictureAmiActive = false;
		}
		onGetAmisResponse();
	}
	
	private static void GetUrlPictureAmi() // Fonction pour télécharger les avatars des amis
	{
		if(listeAmisDefiMenu.activeInHierarchy)
		{
			if(idAmi < Player.amisJoue.Count)
			{
				string id_fb = ((Hashtable)Player.amisJoue[idAmi])["id_fb"].ToString();
				if(picturesLoaded.ContainsKey(id_fb))
				{
					((Hashtable)Player.amisJoue[idAmi]).Add("picture",picturesLoaded[id_fb]);
					LoadFBPictureAmi(string.Empty);
				}
				else
				{
					string url = urlPrefix+id_fb+urlPostfix;
					LoadFBPictureAmi(url);
				}
			}
			else if(idAmi < Player.amisJoue.Count+Player.amisExt.Count)
			{
				string id_fb = ((Hashtable)Player.amisExt[idAmi - Player.amisJoue.Count])["id_fb"].ToString();
				if(picturesLoaded.ContainsKey(id_fb))
				{
					((Hashtable)Player.amisExt[idAmi - Player.amisJoue.Count]).Add("picture",picturesLoaded[id_fb]);
					LoadFBPictureAmi(string.Empty);
				}
				else
				{
					string url = urlPrefix+id_fb+urlPostfix;
					LoadFBPictureAmi(url);
				}
			}
			else
			{
				loadFBPictureAmiActive = false;
			}
			if(idAmi == 12 || idAmi >= (Player.amisJoue.Count+Player.amisExt.Count))
			{
				onLoadFBPictureAmiResponse();
			}
		}
		else
		{
			loadFBPictureAmiActive = false;
		}
	}
	
	private static void LoadFBPictureAmi(string url) // URL de l'avatar Facebook de l'ami idAmi
	{
		if(url.Length > 0)
		{
			loadFBPictureAmiScript.enabled = true;
			loadFBPictureAmiScript.LOAD(url, false);
		}
		else
		{
			idAmi++;
			GetUrlPictureAmi();
		}
	}
	
	private static void onLoadFBPictureAmi(WWW file) // Fonction pour sauvegarder les avatars des amis
	{
		loadFBPictureAmiScript.enabled = false;
		if(file.error == null)
		{
			if(idAmi < Player.amisJoue.Count)
			{
				picturesLoaded[((Hashtable)Player.amisJoue[idAmi])["id_fb"].ToString()] = file.texture;
				((Hashtable)Player.amisJoue[idAmi]).Add("picture", file.texture);
			}
			else if(idAmi < Player.amisJoue.Count+Player.amisExt.Count)
			{
				picturesLoaded[((Hashtable)Player.amisExt[idAmi - Player.amisJoue.Count])["id_fb"].ToString()] = file.texture;
				((Hashtable)Player.amisExt[idAmi - Player.amisJoue.Count]).Add("picture", file.texture);
			}
		}
		idAmi++;
		GetUrlPictureAmi();
	}
	
	// ------------- Publication d'un message Facebook -------------
	private static void OnRequestSend(string url) 
	{
		Debug.Log("onrequestsend"+url);
		
		if(multiMainMenu.activeInHierarchy || listeAmisDefiMenu.activeInHierarchy) // Si on est dans le menu du multi défi ou dans la liste des amis
		{
			Dictionary<string,string> queryDicts = Utils.ParseQueryString(url);
			
			string id_friend = string.Empty;
			string id_request = string.Empty;
			foreach(var queryDict in queryDicts)
			{
				Debug.Log(queryDict.Key+" = "+queryDict.Value);
				if(queryDict.Key == "request")
				{
					id_request = queryDict.Value;
				}
				else
				{
					id_friend = queryDict.Value;
				}
				Player.SendInvite(id_friend);
			}
			
			Debug.Log("OnRequestSend : url = "+url);
			if(!Player.inviteNewFriends)
			{
				OnlineManager.CreateChallenge(id_friend, id_request);
			}
			if(Player.inviteNewFriends)
			{
				Player.inviteNewFriends = false;
			}
		}
	}
	
	// ------------- Création d'un challenge -------------
	public static void CreateChallenge(string id_friend, string id_request)
	{
		createChallengeScript.enabled = true;
		Player.id_requestDefi = id_request;
		createChallengeScript.POST(Config.URL_SERVER + "appiphone/iphone/createChallenge",
		                           new Hashtable()
		                           {
			{"fname", Player.prenomAdversaire},
			{"lname", Player.nomAdversaire},
			{"fb_id", Player.id_fb},
			{"udid",Player.udid},
			{"id_friend",id_friend},
			{"request",id_request}
		                           }
		);
	}
	
	private static void onCreateChallenge(string json)
	{
		createChallengeScript.enabled = false;
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["status"].ToString() == "1")
		{
			Player.newDefi = (response["payload"].ToString() == "new");
			if(Player.newDefi)
			{
				Player.IncrementNbDefisLances();
			}
			onCreateChallengeResponse();
		}
		else
		{
			Debug.Log("CreateChallenge ERROR : status = "+response["status"]);
		}
	}
	
	// ------------- Envoi des stats -------------
	public static void SendStatsChallenge()
	{
		if(Player.statsChallengeToSend.Count > 0)
		{
			sendStatsChallengeScript.enabled = true;
			sendStatsChallengeScript.POST(Config.URL_SERVER + "appiphone/iphone/sendStatsChallenge", (Hashtable)MiniJSON.JsonDecode(Player.statsChallengeToSend[0].ToString()));
		}
		else
		{
			if(PlayerPrefs.HasKey("statsChallengeToSend"))
			{
				PlayerPrefs.DeleteKey("statsChallengeToSend");
			}
		}
	}
	
	private static void onSendStatsChallenge(string json)
	{
		sendStatsChallengeScript.enabled = false;
		
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["success"].ToString() == "1" && response["error"].ToString() == "0")
		{
			Debug.Log("Stats Challenge envoyées !");
			
			Player.statsChallengeToSend.RemoveAt(0);
			SendStatsChallenge();
		}
		else
		{
			Debug.Log("SendStatsChallenge ERROR : success = "+response["success"]+" error = "+response["error"]);
		}
	}
	
	// ------------- Récupération des données du classement des challenges -------------
	public static void GetChallenges()
	{
		if(!loadFBPictureChallengeActive)
		{
			loadFBPictureChallengeActive = true;
			
			getChallengesScript.enabled = true;
			if(Player.sentChallenges.Count+Player.waitingChallenges.Count > 0)
			{
				ArrayList listChallenges = new ArrayList(Player.sentChallenges);
				listChallenges.AddRange(Player.waitingChallenges);
				string requests = string.Empty;
				bool needComma = false;
				foreach(Hashtable challenge in listChallenges)
				{
					if(needComma)
					{
						requests += ",";
					}
					requests += challenge["request"].ToString();
					needComma = true;
				}
				Debug.Log(requests);
				getChallengesScript.POST(Config.URL_SERVER+"appiphone/getChallenges/"+Player.udid+"/"+Player.id_fb+"/"+requests, null);
			}
			else
			{
				getChallengesScript.POST(Config.URL_SERVER+"appiphone/getChallenges/"+Player.udid+"/"+Player.id_fb+"/"+Player.FB_ACCESS_TOKEN, null);
			}
		}
	}
	
	private static void onGetChallenges(string json)
	{
		getChallengesScript.enabled = false;
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["status"].ToString() == "1")
		{
			Hashtable payload = (Hashtable)response["payload"];
			Player.sentChallenges = (ArrayList)payload["sentChallenges"];
			Player.waitingChallenges = (ArrayList)payload["waitingChallenges"];
			
			foreach(Hashtable challenge in Player.endChallenges)
			{
				if(challenge.ContainsKey("active"))
				{
					challenge.Remove("active");
				}
				if(challenge.ContainsKey("victory"))
				{
					challenge.Remove("victory");
				}
				if(challenge.ContainsKey("picture"))
				{
					challenge.Remove("picture");
				}
			}
			
			Player.endChallenges.InsertRange(0,(ArrayList)payload["endChallenges"]);
			
			//sauvegarde des infos
			if(Player.CONNECTED_TO_FB)
			{
				Hashtable data = new Hashtable();
				data.Add("sentChallenges",Player.sentChallenges);
				data.Add("waitingChallenges",Player.waitingChallenges);
				data.Add("endChallenges",Player.endChallenges);
				
				PlayerPrefs.SetString("challenges", RC4.Encrypt("RC4_KEY_PLACEHOLDER", MiniJSON.JsonEncode(data)));
			}
			
			if(!Application.isEditor)
			{
				idChallenge = 0;
				GetUrlPictureChallenge();
			}
			else
			{
				loadFBPictureChallengeActive = false;
			}
		}
		else
		{
			Debug.Log("GetChallenges ERROR : success = "+response["success"]+" error = "+response["error"]);
			loadFBPictureChallengeActive = false;
		}
		onGetChallengesResponse();
	}
	
	private static void GetUrlPictureChallenge() // Fonction pour télécharger les avatars des joueurs des challenges
	{
		if(multiMainMenu.activeInHierarchy)
		{
			if(idChallenge < Player.sentChallenges.Count)
			{
				string id_fb = ((Hashtable)Player.sentChallenges[idChallenge])["opponent_id_fb"].ToString();
				if(picturesLoaded.ContainsKey(id_fb))
				{
					((Hashtable)Player.sentChallenges[idChallenge]).Add("picture",picturesLoaded[id_fb]);
					LoadFBPictureChallenge(string.Empty);
				}
				else
				{
					string url = urlPrefix+id_fb+urlPostfix;
					LoadFBPictureChallenge(url);
				}
			}
			else if(idChallenge < Player.sentChallenges.Count+Player.waitingChallenges.Count)
			{
				string id_fb = ((Hashtable)Player.waitingChallenges[idChallenge - Player.sentChallenges.Count])["opponent_id_fb"].ToString();
				if(picturesLoaded.ContainsKey(id_fb))
				{
					((Hashtable)Player.waitingChallenges[idChallenge - Player.sentChallenges.Count]).Add("picture",picturesLoaded[id_fb]);
					LoadFBPictureChallenge(string.Empty);
				}
				else
				{
					string url = urlPrefix+id_fb+urlPostfix;
					LoadFBPictureChallenge(url);
				}
			}
			else if(idChallenge < Player.sentChallenges.Count+Player.waitingChallenges.Count+Player.endChallenges.Count)
			{
				string id_fb = ((Hashtable)Player.endChallenges[idChallenge - Player.sentChallenges.Count - Player.waitingChallenges.Count])["opponent_id_fb"].ToString();
				if(picturesLoaded.ContainsKey(id_fb))
				{
					((Hashtable)Player.endChallenges[idChallenge - Player.sentChallenges.Count - Player.waitingChallenges.Count]).Add("picture",picturesLoaded[id_fb]);
					LoadFBPictureChallenge(string.Empty);
				}
				else
				{
					string url = urlPrefix+id_fb+urlPostfix;
					LoadFBPictureChallenge(url);
				}
			}
			else
			{
				loadFBPictureChallengeActive = false;
			}
			
			if(idChallenge == 16 || idChallenge >= Player.sentChallenges.Count+Player.waitingChallenges.Count+Player.endChallenges.Count)
			{
				onLoadFBPictureChallengeResponse();
			}
		}
		else
		{
			loadFBPictureChallengeActive = false;
		}
	}
	
	private static void LoadFBPictureChallenge(string url) // URL de l'avatar Facebook du joueur idChallenge des challenges
	{
		if(url.Length > 0)
		{
			loadFBPictureChallengeScript.enabled = true;
			loadFBPictureChallengeScript.LOAD(url, false);
		}
		else
		{
			idChallenge++;
			GetUrlPictureChallenge();
		}
	}
	
	private static void onLoadFBPictureChallenge(WWW file) // Fonction pour sauvegarder les avatars des joueurs des challenges
	{
		loadFBPictureChallengeScript.enabled = false;
		if(file.error == null)
		{
			if(idChallenge < Player.sentChallenges.Count)
			{
				picturesLoaded[((Hashtable)Player.sentChallenges[idChallenge])["opponent_id_fb"].ToString()] = file.texture;
				((Hashtable)Player.sentChallenges[idChallenge]).Add("picture", file.texture);
			}
			else if(idChallenge < Player.sentChallenges.Count+Player.waitingChallenges.Count)
			{
				picturesLoaded[((Hashtable)Player.waitingChallenges[idChallenge - Player.sentChallenges.Count])["opponent_id_fb"].ToString()] = file.texture;
				((Hashtable)Player.waitingChallenges[idChallenge - Player.sentChallenges.Count]).Add("picture", file.texture);
			}
			else if(idChallenge < Player.sentChallenges.Count+Player.waitingChallenges.Count+Player.endChallenges.Count)
			{
				picturesLoaded[((Hashtable)Player.endChallenges[idChallenge - Player.sentChallenges.Count - Player.waitingChallenges.Count])["opponent_id_fb"].ToString()] = file.texture;
				((Hashtable)Player.endChallenges[idChallenge - Player.sentChallenges.Count - Player.waitingChallenges.Count]).Add("picture", file.texture);
			}
		}
		idChallenge++;
		GetUrlPictureChallenge();
	}
	
	// ------------- Annulation d'un challenge -------------
	public static void CancelChallenge(string id_request)
	{
		cancelChallengeScript.enabled = true;
		cancelChallengeScript.POST(Config.URL_SERVER + "appiphone/iphone/cancelChallenge",
		                           new Hashtable()
		                           {
			{"fb_id", Player.id_fb},
			{"udid",Player.udid},
			{"request",id_request}
		                           }
		);
	}
	
	private static void onCancelChallenge(string json)
	{
		cancelChallengeScript.enabled = false;
		Hashtable response = (Hashtable)MiniJSON.JsonDecode(json);
		if(response["status"].ToString() == "1")
		{
			onCancelChallengeResponse();
		}
		else
		{
			Debug.Log("CancelChallenge ERROR : status = "+response["status"]);
		}
	}
}
