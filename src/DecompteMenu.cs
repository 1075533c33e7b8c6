/*
 * Runs the start-of-round light countdown. Open lights all five red lights and reorders
 * Datas.questions; Update then turns one red light off every half second, shows the green lights
 * on the fifth step and opens the game menu half a second later.
 */
using UnityEngine;

public class DecompteMenu : Menu
{
    private float speed = 0.5f;

    private float currentTime;

    private int animationId;
    public GameObject FeuRouge1;
    public GameObject FeuRouge2;
    public GameObject FeuRouge3;
    public GameObject FeuRouge4;
    public GameObject FeuRouge5;
    public GameObject FeuxVerts;

    void Awake()
    {

    }

    public override void SetLocalisationEN()
    {

    }

    public override void Open()
    {
        SoundManager.StopSound(211);
        this.currentTime = Time.time;
        this.animationId = 5;
        FeuRouge1.SetActive(true);
        FeuRouge2.SetActive(true);
        FeuRouge3.SetActive(true);
        FeuRouge4.SetActive(true);
        FeuRouge5.SetActive(true);
        FeuxVerts.SetActive(false);
        Datas.questions = Utils.ReorderQuestions(Datas.questions);
    }

    public override void Close()
    {

    }

    void Update()
    {
        // The loop catches up when a frame comes late, and adding speed to currentTime keeps steps
        // on a fixed 0.5 s grid. Timing: red light 5 goes out at 0.5 s, green at 2.5 s, game menu
        // at 3.0 s.
        while (Time.time - this.currentTime >= this.speed)
        {
            this.animationId--;

            switch (this.animationId)
            {
                case 4:
                    SoundManager.PlaySound(114);
                    this.FeuRouge5.SetActive(false);
                    break;
                case 3:
                    SoundManager.PlaySound(114);
                    this.FeuRouge4.SetActive(false);
                    break;
                case 2:
                    SoundManager.PlaySound(114);
                    this.FeuRouge3.SetActive(false);
                    break;
                case 1:
                    SoundManager.PlaySound(114);
                    this.FeuRouge2.SetActive(false);
                    break;
                case 0:
                    SoundManager.PlaySound(115);
                    this.FeuRouge1.SetActive(false);
                    this.FeuxVerts.SetActive(true);
                    break;
                default:
                    // Only solo games count as started.
                    if (!Player.modeMulti)
                    {
                        Player.IncrementNbGameStarted();
                    }
                    MenuManager.ChangeMenu("JEU_MENU");
                    break;
            }

            this.currentTime += this.speed;
        }
    }
}
