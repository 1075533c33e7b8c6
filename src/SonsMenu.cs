/*
 * Sound settings with an on/off button pair for effects and one for music. The chosen state is
 * drawn by materials: the active button of a pair gets its "over" material and the other its plain
 * one, written both to the renderer and to BoutonScript.normalMaterial so the two agree. Open
 * rebuilds this from SoundManager.sonActive and musiqueActive; each click handler updates
 * SoundManager and repaints its own pair.
 */
using UnityEngine;

public class SonsMenu : Menu {

	public TextMesh headerTitle;
	public TextMesh titleText;
	public TextMesh musiqueText;
	public TextMesh soundText;
	
	public Material sonOnMaterial;
	public Material sonOnOverMaterial;
	public Material sonOffMaterial;
	public Material sonOffOverMaterial;

	/// <summary>
	/// Static, assigned in Awake; the instance handlers below use them together with this
	/// component's materials.
	/// </summary>
	private static Transform boutonSonOn;
	private static Transform boutonSonOff;
	private static Transform boutonMusicOn;
	private static Transform boutonMusicOff;
	
	// Use this for initialization
	void Awake () {
		
		this.headerTitle.text = "sons";
		
		boutonSonOn = this.transform.Find("BoutonSonOn");
		boutonSonOn.GetComponent<BoutonScript>().onClick = OnClickSonOn;
		boutonSonOff = this.transform.Find("BoutonSonOff");
		boutonSonOff.GetComponent<BoutonScript>().onClick = OnClickSonOff;
		
		boutonMusicOn = this.transform.Find("BoutonMusicOn");
		boutonMusicOn.GetComponent<BoutonScript>().onClick = OnClickMusicOn;
		boutonMusicOff = this.transform.Find("BoutonMusicOff");
		boutonMusicOff.GetComponent<BoutonScript>().onClick = OnClickMusicOff;
		
		this.transform.Find("BoutonRetour").GetComponent<BoutonScript>().onClick = OnClickRetour;
	}

	public override void SetLocalisationEN() {
		this.headerTitle.text = "sounds";
		this.titleText.text = "sounds effects :";
		this.musiqueText.text = "music :";
		this.soundText.text = "sounds :";
	}

	public override void Open () {
		
		if (SoundManager.sonActive) {
			boutonSonOn.renderer.sharedMaterial = sonOnOverMaterial;
			boutonSonOn.GetComponent<BoutonScript>().normalMaterial = sonOnOverMaterial;
			boutonSonOff.renderer.sharedMaterial = sonOffMaterial;
			boutonSonOff.GetComponent<BoutonScript>().normalMaterial = sonOffMaterial;
		} else {
			boutonSonOn.renderer.sharedMaterial = sonOnMaterial;
			boutonSonOn.GetComponent<BoutonScript>().normalMaterial = sonOnMaterial;
			boutonSonOff.renderer.sharedMaterial = sonOffOverMaterial;
			boutonSonOff.GetComponent<BoutonScript>().normalMaterial = sonOffOverMaterial;
		}
		
		// Music is painted independently of effects, so any of the four on/off combinations can
		// show.
		if (SoundManager.musiqueActive) {
			boutonMusicOn.renderer.sharedMaterial = sonOnOverMaterial;
			boutonMusicOn.GetComponent<BoutonScript>().normalMaterial = sonOnOverMaterial;
			boutonMusicOff.renderer.sharedMaterial = sonOffMaterial;
			boutonMusicOff.GetComponent<BoutonScript>().normalMaterial = sonOffMaterial;
		} else {
			boutonMusicOn.renderer.sharedMaterial = sonOnMaterial;
			boutonMusicOn.GetComponent<BoutonScript>().normalMaterial = sonOnMaterial;
			boutonMusicOff.renderer.sharedMaterial = sonOffOverMaterial;
			boutonMusicOff.GetComponent<BoutonScript>().normalMaterial = sonOffOverMaterial;
		}
	}

	public override void Close () {
		
	}
	
	private void OnClickSonOn() {
		SoundManager.PlaySound(113);
		// The state is changed in SoundManager first, then the pair is repainted to match what
		// Open would draw.
		SoundManager.SetSon(true);
		
		boutonSonOn.renderer.sharedMaterial = sonOnOverMaterial;
		boutonSonOn.GetComponent<BoutonScript>().normalMaterial = sonOnOverMaterial;
		boutonSonOff.renderer.sharedMaterial = sonOffMaterial;
		boutonSonOff.GetComponent<BoutonScript>().normalMaterial = sonOffMaterial;
	}
	
	private void OnClickSonOff() {
		// Same repaint as the off branch of Open, so reopening the page shows no change.
		SoundManager.PlaySound(113);
		SoundManager.SetSon(false);
		
		boutonSonOn.renderer.sharedMaterial = sonOnMaterial;
		boutonSonOn.GetComponent<BoutonScript>().normalMaterial = sonOnMaterial;
		boutonSonOff.renderer.sharedMaterial = sonOffOverMaterial;
		boutonSonOff.GetComponent<BoutonScript>().normalMaterial = sonOffOverMaterial;
	}
	
	private void OnClickMusicOn() {
		SoundManager.PlaySound(113);
		// Repaints only the music pair; the effects pair is left as it was.
		SoundManager.SetMusic(true);
		
		boutonMusicOn.renderer.sharedMaterial = sonOnOverMaterial;
		boutonMusicOn.GetComponent<BoutonScript>().normalMaterial = sonOnOverMaterial;
		boutonMusicOff.renderer.sharedMaterial = sonOffMaterial;
		boutonMusicOff.GetComponent<BoutonScript>().normalMaterial = sonOffMaterial;
		
	}
	
	private void OnClickMusicOff() {
		SoundManager.PlaySound(113);
		SoundManager.SetMusic(false);
		
		boutonMusicOn.renderer.sharedMaterial = sonOnMaterial;
		boutonMusicOn.GetComponent<BoutonScript>().normalMaterial = sonOnMaterial;
		boutonMusicOff.renderer.sharedMaterial = sonOffOverMaterial;
		boutonMusicOff.GetComponent<BoutonScript>().normalMaterial = sonOffOverMaterial;
	}
	
	private static void OnClickRetour() {
		SoundManager.PlaySound (112);
		MenuManager.ChangeMenu ("AIDE_MENU");
	}
}
