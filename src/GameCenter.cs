/*
 * Static helpers for achievements and leaderboards. Authentication and achievements go through
 * Play Game Services: progress is routed by id either to an increment or to an unlock once a
 * threshold is reached. Score reporting and the leaderboard UI go through Unity's Social API. The
 * string constants are the achievement ids that callers such as Player pass to ReportProgress.
 */
using UnityEngine;

public class GameCenter : MonoBehaviour {
	
	public const string amateur = "ACHIEVEMENT_ID_AMATEUR";
	public const string accro = "ACHIEVEMENT_ID_ACCRO";
	public const string fanatique = "ACHIEVEMENT_ID_FANATIQUE";
	public const string equipier = "ACHIEVEMENT_ID_EQUIPIER";
	public const string manager = "ACHIEVEMENT_ID_MANAGER";
	public const string patron = "ACHIEVEMENT_ID_PATRON";
	public const string rookie = "ACHIEVEMENT_ID_ROOKIE";
	public const string competiteur = "ACHIEVEMENT_ID_COMPETITEUR";
	public const string challenger = "ACHIEVEMENT_ID_CHALLENGER";
	public const string podium = "ACHIEVEMENT_ID_PODIUM";
	public const string vainqueur = "ACHIEVEMENT_ID_VAINQUEUR";
	public const string champion = "ACHIEVEMENT_ID_CHAMPION";
	
	// Use this for initialization
	void Start () {
	}
	
	public static void Authenticate () {
		
		// hook into the Authentication event so we know when the authentication has succeeded
		GPGManager.authenticationSucceededEvent += AuthCallback;
		// One logging callback serves both success and failure, and each call to Authenticate adds
		// both handlers again.
		GPGManager.authenticationFailedEvent += AuthCallback;
		
		PlayGameServices.authenticate ();
	}
	
	/// <summary>
	/// Once signed in, loads the local user's friends; ConfirmFriendsLoaded ignores the outcome.
	/// </summary>
	private static void ConfirmAuthenticated(bool success)
	{
		if (success == true)
		{
			Social.localUser.LoadFriends(ConfirmFriendsLoaded);
		} 
	}
	
	private static void ConfirmFriendsLoaded(bool success)
	{

	}
	
	/// <summary>
	/// Counter achievements get the score added as an increment, truncated to int. The last three
	/// ids unlock only once the score reaches their threshold. An id matching none of the constants
	/// does nothing.
	/// </summary>
	public static void ReportProgress(string achievementId,double score) {
		
		Debug.Log ("ReportProgress :"+achievementId+" "+score);
		
		// The four chains are separate ifs, but any id matches at most one branch in all of them
		// because the constants differ.
		if(string.Compare(achievementId,GameCenter.amateur)==0)
		{
			PlayGameServices.incrementAchievement(GameCenter.amateur,(int)score);
		}else if(string.Compare(achievementId,GameCenter.accro)==0){
			PlayGameServices.incrementAchievement(GameCenter.accro,(int)score);
		}else if(string.Compare(achievementId,GameCenter.fanatique)==0){
			PlayGameServices.incrementAchievement(GameCenter.fanatique,(int)score);
		}
		
		if(string.Compare(achievementId,GameCenter.equipier)==0){
			PlayGameServices.incrementAchievement(GameCenter.equipier,(int)score);
		}else if(string.Compare(achievementId,GameCenter.manager)==0){
			PlayGameServices.incrementAchievement(GameCenter.manager,(int)score);
		}else if(string.Compare(achievementId,GameCenter.patron)==0){
			PlayGameServices.incrementAchievement(GameCenter.patron,(int)score);
		}
		
		if(string.Compare(achievementId,GameCenter.rookie)==0){
			PlayGameServices.incrementAchievement(GameCenter.rookie,(int)score);
			
		}else if(string.Compare(achievementId,GameCenter.competiteur)==0){
			PlayGameServices.incrementAchievement(GameCenter.competiteur,(int)score);
			
		}else if(string.Compare(achievementId,GameCenter.challenger)==0){
			PlayGameServices.incrementAchievement(GameCenter.challenger,(int)score);
			
		}
		
		if(string.Compare(achievementId,GameCenter.podium)==0){
			// Player.SetBestScore reports one best score to all three ids, so a best of 78 unlocks
			// podium and vainqueur but not champion, which needs 200.
			if(score>=20)
				PlayGameServices.unlockAchievement(GameCenter.podium,true);
		}else if(string.Compare(achievementId,GameCenter.vainqueur)==0){
			if(score>=78)
				PlayGameServices.unlockAchievement(GameCenter.vainqueur,true);
		}else if(string.Compare(achievementId,GameCenter.champion)==0){
			if(score>=200)
				PlayGameServices.unlockAchievement(GameCenter.champion,true);
		}
	}
	
	private static void ConfirmProgressReported (bool success)
	{
	}
	
	public static void ReportScore(string leaderboardId, long score) {
		// Goes through Unity's Social API rather than Play Game Services, and the result goes to
		// an empty callback.
		Social.ReportScore (score, leaderboardId, ConfirmScoreReported);
	}
	
	private static void ConfirmScoreReported (bool success)
	{
	}
	
	public static void ShowAchievements()
	{
		Debug.Log("signedIn::"+PlayGameServices.isSignedIn());
		// When not signed in, this call starts authentication instead and shows nothing; the list
		// appears only on a later call.
		if(PlayGameServices.isSignedIn())
		{
			PlayGameServices.showAchievements();
		}else{
			PlayGameServices.authenticate();
		}
		Debug.Log("showachievements");
	}
	
	public static void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI ();
	}
	
	public static void AuthCallback(string response) {
		Debug.Log("Authenticate Response: " + response);
	}
}
