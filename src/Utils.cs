using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public static class Utils {
	
	private static PartageMenu partageTwitter; // Menu de partage à prévenir quand le tweet est envoyé
	private static bool abonneTwitter = false; // Abonnement à l'event de Twitter déjà fait ou non
	
	// ------------- Questions -------------
	public static void SetQuestions(Hashtable response) // Remplit Datas.questions avec la réponse du serveur
	{
		Datas.questions = (ArrayList)response["payload"];
	}
	
	public static ArrayList ReorderQuestions(ArrayList list) // Renvoie les questions dans un nouvel ordre aléatoire
	{
		ArrayList source = new ArrayList(list);
		ArrayList resultat = new ArrayList();
		while(source.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, source.Count);
			resultat.Add(source[index]);
			source.RemoveAt(index);
		}
		return resultat;
	}
	
	public static string GetNomTheme(string th_id) // Nom du thème d'après son id
	{
		foreach(Hashtable question in Datas.questions)
		{
			if(question["id_theme"].ToString() == th_id)
			{
				return question["nom_theme"].ToString();
			}
		}
		return string.Empty;
	}
	
	// ------------- Objets -------------
	public static GameObject GetChild(Transform parent, string name) // Descendant de ce nom, les enfants directs d'abord
	{
		Transform enfant = parent.Find(name);
		if(enfant != null)
		{
			return enfant.gameObject;
		}
		for(int i = 0; i < parent.childCount; i++)
		{
			GameObject trouve = GetChild(parent.GetChild(i), name);
			if(trouve != null)
			{
				return trouve;
			}
		}
		return null;
	}
	
	// ------------- Textes -------------
	public static string ResizeText(string text, int n) // Coupe le texte en lignes d'au plus n caractères, aux espaces
	{
		StringBuilder resultat = new StringBuilder();
		string ligne = string.Empty;
		foreach(string mot in text.Split(' '))
		{
			if(ligne.Length == 0)
			{
				ligne = mot;
			}
			else if(ligne.Length + 1 + mot.Length <= n)
			{
				ligne += " " + mot;
			}
			else
			{
				resultat.Append(ligne).Append("\n");
				ligne = mot;
			}
		}
		resultat.Append(ligne);
		return resultat.ToString();
	}
	
	public static string ResizeNomPrenom(string prenom, string nom) // Prénom et nom sur une ligne, raccourcis si trop longs
	{
		const int tailleMax = 18;
		string nomPrenom = prenom + " " + nom;
		if(nomPrenom.Length <= tailleMax || nom.Length == 0)
		{
			return nomPrenom.Length <= tailleMax ? nomPrenom : nomPrenom.Substring(0, tailleMax - 1) + ".";
		}
		// Initiale du nom seulement
		nomPrenom = prenom + " " + nom.Substring(0, 1) + ".";
		if(nomPrenom.Length > tailleMax)
		{
			nomPrenom = prenom.Substring(0, tailleMax - 4) + ". " + nom.Substring(0, 1) + ".";
		}
		return nomPrenom;
	}
	
	public static string RemoveDiacritics(string text) // Enlève les accents
	{
		string decompose = text.Normalize(NormalizationForm.FormD);
		StringBuilder resultat = new StringBuilder();
		foreach(char c in decompose)
		{
			if(CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
			{
				resultat.Append(c);
			}
		}
		return resultat.ToString().Normalize(NormalizationForm.FormC);
	}
	
	public static bool CompareAnswers(string typed, string expected) // Compare sans accents, casse, espaces ni ponctuation
	{
		return Simplifier(typed) == Simplifier(expected);
	}
	
	private static string Simplifier(string text)
	{
		StringBuilder resultat = new StringBuilder();
		foreach(char c in RemoveDiacritics(text).ToLower())
		{
			if(char.IsLetterOrDigit(c))
			{
				resultat.Append(c);
			}
		}
		return resultat.ToString();
	}
	
	// ------------- Défis -------------
	public static bool DansDefiEnCours(string id_fb) // Vrai si un défi envoyé ou en attente existe avec cet ami
	{
		foreach(Hashtable defi in Player.sentChallenges)
		{
			if(defi["opponent_id_fb"].ToString() == id_fb)
			{
				return true;
			}
		}
		foreach(Hashtable defi in Player.waitingChallenges)
		{
			if(defi["opponent_id_fb"].ToString() == id_fb)
			{
				return true;
			}
		}
		return false;
	}
	
	public static Dictionary<string,string> ParseQueryString(string url) // Paramètres décodés de l'url
	{
		Dictionary<string,string> parametres = new Dictionary<string,string>();
		int debut = url.IndexOf('?');
		if(debut < 0)
		{
			return parametres;
		}
		foreach(string paire in url.Substring(debut + 1).Split('&'))
		{
			if(paire.Length == 0)
			{
				continue;
			}
			string[] cleValeur = paire.Split(new char[] { '=' }, 2);
			string cle = Uri.UnescapeDataString(cleValeur[0].Replace('+', ' '));
			string valeur = cleValeur.Length > 1 ? Uri.UnescapeDataString(cleValeur[1].Replace('+', ' ')) : string.Empty;
			parametres[cle] = valeur;
		}
		return parametres;
	}
	
	// ------------- Réseaux sociaux -------------
	public static void InviteFriends(string title, string message) // Invitation Facebook sans destinataire
	{
		Dictionary<string,string> data = new Dictionary<string,string>() {
			{ "title", title },
			{ "message", message }
		};
		FacebookAndroid.showDialog("apprequests", data);
	}
	
	public static void ShareFB(string message, string description) // Publication sur le mur Facebook
	{
		Dictionary<string,string> data = new Dictionary<string,string>() {
			{ "link", Config.URL_REDIRECTION },
			{ "name", message },
			{ "description", description }
		};
		FacebookAndroid.showDialog("feed", data);
	}
	
	public static void ShareTwitter(string text, PartageMenu partage) // Tweet du texte avec le lien du jeu
	{
		if(!abonneTwitter)
		{
			TwitterManager.requestDidFinishEvent += OnTweetEnvoye;
			abonneTwitter = true;
		}
		partageTwitter = partage;
		TwitterAndroid.postStatusUpdate(text + " " + Config.URL_REDIRECTION);
	}
	
	private static void OnTweetEnvoye(object reponse)
	{
		if(partageTwitter != null)
		{
			partageTwitter.TweetSuccess();
			partageTwitter = null;
		}
	}
}
