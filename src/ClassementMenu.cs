/*
 * Hub menu for the two leaderboards. Open requests both the general and the friends ranking, and
 * the buttons play click sounds, then switch to the general ranking, the friends ranking or the
 * main menu by name.
 */
using UnityEngine;

public class ClassementMenu : Menu
{
    public TextMesh headerTitle;
    public TextMesh generalBtnTitle;
    public TextMesh friendsBtnTitle;

    public BoutonScript backBtn;
    public BoutonScript generalBtn;
    public BoutonScript friendsBtn;

    void Awake()
    {
        this.backBtn.onClick = this.OnClickBackMainMenu;
        this.generalBtn.onClick = this.OnClickClassementGeneral;
        this.friendsBtn.onClick = this.OnClickClassementAmis;

        // These are the French labels, which SetLocalisationEN overwrites in English; \n splits
        // each button label over two lines.
        this.headerTitle.text = "classements";
        this.friendsBtnTitle.text = "classement\namis";
        this.generalBtnTitle.text = "classement\ngeneral";
    }

    public override void SetLocalisationEN()
    {
        this.headerTitle.text = "rankings";
        this.friendsBtnTitle.text = "friends\nranking";
        this.generalBtnTitle.text = "general\nranking";
    }

    public override void Open()
    {
        OnlineManager.GetRankingGeneral();
        OnlineManager.GetRankingAmis();
    }

    public override void Close()
    {

    }

    void OnClickClassementGeneral()
    {
        SoundManager.PlaySound(IdSons.BUTTON2);
        SoundManager.PlaySound(IdSons.FADE_MENU2);
        MenuManager.ChangeMenu("CLASSEMENT_GENERAL_MENU");
    }

    void OnClickClassementAmis()
    {
        SoundManager.PlaySound(IdSons.BUTTON2);
        SoundManager.PlaySound(IdSons.FADE_MENU2);
        MenuManager.ChangeMenu("CLASSEMENT_AMIS_MENU");
    }

    void OnClickBackMainMenu()
    {
        SoundManager.PlaySound(112);
        MenuManager.ChangeMenu("MAIN_MENU");
    }   

}
