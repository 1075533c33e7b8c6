/*
 * Top bar of the main menus: a pair of mode buttons of which only one is visible, plus trophy and
 * help buttons. The buttons and the mode label are kept in static fields so the static click
 * handlers can reach them; the bar awakened last is the one they act on.
 */
using UnityEngine;

public class MenuBar : MonoBehaviour {

	private static Transform boutonModeSolo;
	private static Transform boutonModeMulti;
	private static TextMesh modeText;
	
	// Use this for initialization
	void Awake () {
		
		boutonModeSolo = this.transform.Find("BoutonModeSolo");
		boutonModeSolo.GetComponent<BoutonScript>().onClick = OnClickModeSolo;
		boutonModeMulti = this.transform.Find("BoutonModeMulti");
		boutonModeMulti.GetComponent<BoutonScript>().onClick = OnClickModeMulti;

		// The bar starts with only the solo button showing, matching the solo label set just
		// below.
		boutonModeMulti.gameObject.SetActive (false);
		
		this.transform.Find ("BoutonTrophee").GetComponent<BoutonScript> ().onClick = OnClickTrophee;
		this.transform.Find ("BoutonAide").GetComponent<BoutonScript> ().onClick = OnClickAide;
		
		modeText = this.transform.Find("ModeText").GetComponent<TextMesh>();
		// Any code other than LOC_FR, an unknown one included, gets the English wording.
		if (Player.langue != Config.LOC_FR) {
			modeText.text = "solo";
		} else {
			modeText.text = "mode solo";
		}
	}
	
	private static void OnClickModeSolo() {
		// Hides the pressed button and shows the other, so the pair always has exactly one
		// visible.
		boutonModeSolo.gameObject.SetActive (false);
		boutonModeMulti.gameObject.SetActive (true);
		if (Player.langue != Config.LOC_FR) {
			modeText.text = "challenges";
		} else {
			modeText.text = "mode défis";
		}
		
		SoundManager.PlaySound (IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		MenuManager.ChangeMenu ("MAIN_MENU");
	}
	
	private static void OnClickModeMulti() {
		boutonModeSolo.gameObject.SetActive (true);
		boutonModeMulti.gameObject.SetActive (false);
		if (Player.langue != Config.LOC_FR) {
			modeText.text = "solo";
		} else {
			modeText.text = "mode solo";
		}
		
		SoundManager.PlaySound (IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		MenuManager.ChangeMenu ("MULTI_MAIN_MENU");
	}
	
	private static void OnClickTrophee() {
		SoundManager.PlaySound (IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		
		GameCenter.ShowAchievements();
	}
	
	private static void OnClickAide() {
		SoundManager.PlaySound (IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
		MenuManager.ChangeMenu ("AIDE_MENU");
	}
}
