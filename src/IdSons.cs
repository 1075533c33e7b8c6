using UnityEngine;

public static class IdSons {
	
	// Ids des sons (même série que les ids joués par les autres menus)
	public const int BUTTON2 = 111; // Appui sur un bouton
	public const int MENU_TRANSITION = 116; // Passage d'un menu à l'autre
	public const int PTS_QUIZZ = 118; // Points gagnés sur une réponse ou une série
	public const int FADE_MENU2 = 119; // Fondu qui suit l'appui
}
