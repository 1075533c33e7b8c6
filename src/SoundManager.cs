using UnityEngine;
using System.Collections.Generic;

public static class SoundManager {
	
	public static bool sonActive; // Effets sonores actifs ou non (gardé dans les PlayerPrefs)
	public static bool musiqueActive; // Musique active ou non (gardé dans les PlayerPrefs)
	
	private const int ID_PREMIERE_MUSIQUE = 200; // Les ids à partir de 200 sont des musiques
	private static GameObject soundManagerGO; // Objet qui porte les AudioSource
	private static Dictionary<int, AudioSource> sources = new Dictionary<int, AudioSource>(); // Une AudioSource par son
	private static int musiqueCourante = -1; // Musique à jouer (ou qui joue), -1 si aucune
	
	static SoundManager() // Relit les choix du joueur (actifs par défaut)
	{
		sonActive = !PlayerPrefs.HasKey("SonActive") || PlayerPrefs.GetInt("SonActive") == 1;
		musiqueActive = !PlayerPrefs.HasKey("MusiqueActive") || PlayerPrefs.GetInt("MusiqueActive") == 1;
	}
	
	public static void PlaySound(int id)
	{
		if(id >= ID_PREMIERE_MUSIQUE)
		{
			musiqueCourante = id;
			if(musiqueActive && !GetSource(id).isPlaying)
			{
				GetSource(id).Play();
			}
		}
		else if(sonActive)
		{
			GetSource(id).Play();
		}
	}
	
	public static void StopSound(int id)
	{
		if(id == musiqueCourante)
		{
			musiqueCourante = -1;
		}
		if(sources.ContainsKey(id) && sources[id].isPlaying)
		{
			sources[id].Stop();
		}
	}
	
	public static void SetSon(bool on)
	{
		sonActive = on;
		PlayerPrefs.SetInt("SonActive", on ? 1 : 0);
	}
	
	public static void SetMusic(bool on)
	{
		musiqueActive = on;
		PlayerPrefs.SetInt("MusiqueActive", on ? 1 : 0);
		if(musiqueCourante < 0)
		{
			return;
		}
		if(on)
		{
			if(!GetSource(musiqueCourante).isPlaying)
			{
				GetSource(musiqueCourante).Play();
			}
		}
		else if(sources.ContainsKey(musiqueCourante) && sources[musiqueCourante].isPlaying)
		{
			sources[musiqueCourante].Stop();
		}
	}
	
	private static AudioSource GetSource(int id) // Crée l'AudioSource du son la première fois
	{
		if(!sources.ContainsKey(id))
		{
			if(soundManagerGO == null)
			{
				soundManagerGO = new GameObject("SoundManager");
			}
			AudioSource source = soundManagerGO.AddComponent<AudioSource>();
			source.clip = (AudioClip)Resources.Load("Sons/" + id, typeof(AudioClip));
			source.loop = id >= ID_PREMIERE_MUSIQUE;
			sources[id] = source;
		}
		return sources[id];
	}
}
