/*
 * Central settings read by the other scripts: the language codes compared with Player.langue, the
 * server switch and addresses, and the social-network account identifiers and Twitter keys used at
 * startup and by the sharing menu.
 */
using UnityEngine;

public static class Config {

	public const string LOC_FR = "fr";
	public const string LOC_EN = "en";

	public const bool SERVER_ACTIVE = true;

	public static string URL_SERVER = "https://quiz-server.example/";
	public static string URL_REDIRECTION = "http://bit.ly/1cbql6E";

	public static string ID_PAGE_FACEBOOK = "YOUR_FACEBOOK_PAGE_ID";
	public static string URL_PAGE_FACEBOOK = "https://www.facebook.com/ExampleRacingPage";

	public static string ID_ACCOUNT_TWITTER_FR = "YOUR_TWITTER_ACCOUNT_ID_FR";
	public static string ID_ACCOUNT_TWITTER_EN = "YOUR_TWITTER_ACCOUNT_ID_EN";
	public static string URL_ACCOUNT_TWITTER_FR = "https://twitter.com/ExampleRacingFr";
	public static string URL_ACCOUNT_TWITTER_EN = "https://twitter.com/ExampleRacingEn";

	public static string TWITTER_CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	public static string TWITTER_CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";

	public static string GCM_SENDER_ID = "YOUR_GCM_SENDER_ID";
}
