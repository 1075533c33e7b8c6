using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Datas {
	
	public static ArrayList questions = new ArrayList(); // Questions reçues du serveur (Hashtable par question)
	public static bool MAJQuestions = false; // Vrai quand on a une clé de session pour mettre à jour les questions
	public static ArrayList RankingGeneral = new ArrayList(); // Classement général (le joueur en premier)
	public static ArrayList RankingAmis = new ArrayList(); // Classement des amis (le joueur en premier)
	
	// Bonus série : points gagnés selon le nombre de bonnes réponses consécutives
	public static Dictionary<int,int> series = new Dictionary<int,int>() {
		{ 0, 0 },
		{ 3, 5 },
		{ 5, 10 },
		{ 10, 25 },
		{ 15, 40 },
		{ 20, 60 },
		{ 30, 100 },
		{ 40, 150 },
		{ 50, 200 },
		{ 60, 250 },
		{ 70, 300 },
		{ 80, 400 }
	};
	
	public static Hashtable GetQuestion(int i)
	{
		return (Hashtable)questions[i];
	}
	
	public static int GetCountQuestions()
	{
		return questions.Count;
	}
	
	// Retrouve une question par son id réel, quel que soit l'ordre des questions
	public static Hashtable GetQuestionInit(int id)
	{
		foreach(Hashtable question in questions)
		{
			if(int.Parse(question["id_question_reelle"].ToString()) == id)
			{
				return question;
			}
		}
		return null;
	}
}
