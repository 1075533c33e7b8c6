/*
 * Runs the timed word round. Each question gives a theme and a starting letter, and the player
 * types an answer on the touch keyboard, which is checked against the question's accepted answers
 * and scored. A game_time clock, ticked once per second in Update, drives the countdown text and a
 * row of progress segments, and each pass costs pass_time seconds. OnClickValider records each
 * answer with Player, tracks the streak of correct answers for a series bonus and moves to the
 * next question. When the clock runs out, GetBonusSerie adds the bonuses and the transition menu
 * opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JeuMenu : Menu
{
    public TextMesh passTitle;
    public TextMesh validateBtnTitle;

    private TextMesh decompte;
    private TextMesh texteTheme;
    private TextMesh texteLettre;

    private Transform boutonValider;
    private GameObject star;

    private List<GameObject> progressBarElem;
    /// <summary>
    /// Number of segments shown. Open sets it to 10, above the nine segments, which keeps the blink
    /// loop idle until UpdateProgressBar first runs.
    /// </summary>
    private int idActiveProgressBarElem;
    public static Color grisReponse = new Color(0.8515625f, 0.8515625f, 0.8515625f, 1);
    private bool blink;
    private float tempsBlink;
    private Material progressBarMaterial;
    public Material progressBarJauneMaterial;
    public Material progressBarRougeMaterial;

    private AnimPlayerScript[] animScripts;

    private int NbsecondesElapsed = 0;
    /// <summary>
    /// Time.time at the last counted second, raised by exactly 1 per tick so the ticks don't drift.
    /// </summary>
    private float temps;
    private Hashtable currentQuestion;

    private int indice;

    /// <summary>
    /// Set once every question has been shown; after that, answers are neither scored nor recorded.
    /// </summary>
    private bool boucle;

    /// <summary>
    /// Current streak of correct answers, turned into bonus when it breaks or when time runs out.
    /// </summary>
    private int cumulReponses;
    /// <summary>
    /// The keys are sorted ascending, and the bonus lookups depend on that order to stop at the
    /// first key above the streak.
    /// </summary>
    private List<Int32> keySeries;

    public GUISkin inputTextfieldSkin;
    private TouchScreenKeyboard keyboard;
    /// <summary>
    /// Time of Open or of the last correct answer, used for Player.SetBestTime.
    /// </summary>
    private float tempsReponse;

    public TextMesh reponseText;

    void Awake()
    {
        this.passTitle.text = "passer";
        this.validateBtnTitle.text = "valider";

        this.transform.Find("KeyboardDisplay").GetComponent<BoutonScript>().onClick = OnClickReponse;
        this.transform.Find("BoutonRetour").GetComponent<BoutonScript>().onClick = this.OnClickBackMainMenu;
        this.transform.Find("Background").GetComponentInChildren<BoutonScript>().onClick = this.OnClickPasser;

        this.boutonValider = this.transform.Find("BoutonValider");
        this.boutonValider.GetComponent<BoutonScript>().onClick = this.OnClickBoutonValider;

        this.texteTheme = this.transform.Find("ThemeText").GetComponent<TextMesh>();
        this.texteLettre = this.transform.Find("LettreThemeText").GetComponent<TextMesh>();
        this.decompte = Utils.GetChild(this.transform, "TexteDecompteSecondes").GetComponent<TextMesh>();
        Debug.Log(this.decompte);

        this.star = this.transform.Find("Star1").gameObject;

        this.animScripts = this.transform.Find("DecompteSecondes").GetComponentsInChildren<AnimPlayerScript>();

        this.progressBarElem = new List<GameObject>();
        for (int cpt = 1; cpt < 10; cpt++)
        {
            this.progressBarElem.Add(Utils.GetChild(this.transform, "ProgressBar" + cpt));
        }
        // Saved before any swap, so Open can restore the first two segments after
        // UpdateProgressBar turns them red and yellow.
        progressBarMaterial = progressBarElem[0].renderer.material;

        TouchScreenKeyboard.hideInput = true;
    }

    public override void SetLocalisationEN()
    {
        this.passTitle.text = "next";
        this.validateBtnTitle.text = "ok";
    }

    public override void Open()
    {
        SoundManager.PlaySound(212);
        keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, true, false, false, false);
        temps = Time.time;
        tempsReponse = Time.time;
        NbsecondesElapsed = 0;

        this.indice = 0;
        this.boucle = false;
        this.cumulReponses = 0;

        Player.Reset();

        this.keySeries = new List<int>(Datas.series.Keys);
        this.keySeries.Sort();

        UpdateDecompteText();
        currentQuestion = Datas.GetQuestion(this.indice);
        texteTheme.text = Utils.ResizeText(currentQuestion["nom_theme"].ToString(), 14);
        texteLettre.text = currentQuestion["lettre"].ToString().ToLower();
        if (currentQuestion["level_theme"].ToString() == "0")
        {
            this.star.SetActive(false);
        }
        else
        {
            this.star.SetActive(true);
        }
        
        // Animations
        foreach (AnimPlayerScript animScript in this.animScripts)
        {
            animScript.ReInitAnim();
        }

        // Description des temps en rouge
        this.tempsBlink = Time.time;
        this.idActiveProgressBarElem = 10;
        this.blink = true;
        for (int cpt = 0; cpt < this.progressBarElem.Count; cpt++)
        {
            this.progressBarElem[cpt].SetActive(true);
        }
        // Undo the red and yellow a previous round left on these segments.
        progressBarElem[0].renderer.material = progressBarMaterial;
        progressBarElem[1].renderer.material = progressBarMaterial;

        // Prefill the starting letter so the player types only the rest.
        keyboard.text = currentQuestion["lettre"].ToString();
    }

    public override void Close()
    {
        keyboard.active = false;
        SoundManager.StopSound(213);      
    }

    void OnGUI()
    {
        // Escape, which the Android back key reports as, reopens the keyboard with the upper-case
        // letter.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, true, false, false, false);
            keyboard.text = currentQuestion["lettre"].ToString().ToUpper();
        }
        reponseText.text = keyboard.text;
    }

    void Update()
    {
        // Handles each whole second that has passed, several in one frame if needed; reaching
        // game_time ends the round after adding the series bonus.
        while ((Time.time - this.temps) >= 1)
        {
            NbsecondesElapsed++;

            if (NbsecondesElapsed > game_time)
            {
                NbsecondesElapsed = game_time;
            }

            UpdateProgressBar();
            this.UpdateDecompteText();
            this.temps++;

            if (NbsecondesElapsed == game_time)
            {                
                this.GetBonusSerie();
                MenuManager.ChangeMenu("TRANSITION_MENU");
            }
        }

        // Toggles the last visible segment, index idActiveProgressBarElem - 1, every 0.3 s.
        while ((Time.time - this.tempsBlink) >= 0.3f && this.idActiveProgressBarElem < 10)
        {
            this.progressBarElem[this.idActiveProgressBarElem - 1].SetActive(this.blink);
            this.blink = !this.blink;
            this.tempsBlink += 0.3f;
        }

        if (!Application.isEditor)
        {
            if (keyboard.active)
            {
                // empêcher de rajouter la première lettre à tout bout de champ
                if (keyboard.text == currentQuestion["lettre"].ToString() + currentQuestion["lettre"].ToString() || keyboard.text == currentQuestion["lettre"].ToString() + currentQuestion["lettre"].ToString().ToLower() || keyboard.text == currentQuestion["lettre"].ToString().ToLower())
                {
                    // Any of the three listed forms is replaced with the letter as the question
                    // stores it.
                    keyboard.text = currentQuestion["lettre"].ToString();
                }
            }

            // Pressing done validates while time remains, then the keyboard reopens with the
            // letter for the next question.
            if (keyboard.done && NbsecondesElapsed < game_time)
            {
                OnClickValider();
                keyboard.active = true;
                keyboard.text = currentQuestion["lettre"].ToString();
            }
        }
    }

    #region Utilitaire

    void UpdateProgressBar()
    {
        // Integer division: 77 s left on the first tick gives 8, which hides the ninth segment. 19
        // s gives 2, which switches music and colours the first two segments, and 9 to 0 s give 1.
        int value = (game_time - NbsecondesElapsed) / 10 + 1;
        if (this.idActiveProgressBarElem != value)
        {
            for (int cpt = 0; cpt < progressBarElem.Count; cpt++)
            {
                this.progressBarElem[cpt].SetActive(cpt < value);
            }
            if (value == 2)
            {
                SoundManager.StopSound(212);
                SoundManager.PlaySound(213);
                progressBarElem[0].renderer.material = progressBarRougeMaterial;
                progressBarElem[1].renderer.material = progressBarJauneMaterial;
            }
            this.idActiveProgressBarElem = value;
            this.blink = true;
        }
    }

    void UpdateDecompteText()
    {
        // Shows the remaining seconds as two digits with a space between: 5 becomes "0 5" and 78
        // becomes "7 8".
        decompte.text = (game_time - NbsecondesElapsed).ToString();
        if (decompte.text.Length < 2)
        {
            this.decompte.text = "0 " + decompte.text;
        }
        else
        {
            this.decompte.text = decompte.text.Substring(0, 1) + " " + decompte.text.Substring(1, 1);
        }
    }

    #endregion

    #region Delegates

    void OnClickReponse()
    {
        keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, true, false, false, false);
        keyboard.text = currentQuestion["lettre"].ToString().ToUpper();
    }

    void OnClickBoutonValider()
    {
        SoundManager.PlaySound(IdSons.BUTTON2);
        this.OnClickValider(false);
    }

    /// <summary>
    /// A pass treats the input as empty. Typed input that is empty or only the upper-case letter is
    /// ignored, apart from resetting the field.
    /// </summary>
    void OnClickValider(bool pass = false)
    {
        string textFieldValue = keyboard.text;
        if (pass) textFieldValue = string.Empty;

        if (textFieldValue != currentQuestion["lettre"].ToString().ToUpper() && textFieldValue != String.Empty || pass)
        {
            Hashtable reponse = new Hashtable();
            reponse.Add("id_question", currentQuestion["id_question"].ToString());
            reponse.Add("id_question_reelle", currentQuestion["id_question_reelle"].ToString());
            reponse.Add("reponse_joueur", textFieldValue);
            reponse.Add("reponse_relle", string.Empty);
            // points stays a boxed int until after the (int) cast in the streak check below, and
            // only becomes a string just before Player.AddAnswer.
            reponse.Add("points", 0);

            // Only the first run through the questions is scored.
            if (!pass && !boucle)
            {
                Player.nbQuestionsRepondues++;
                ArrayList reponses = (ArrayList)currentQuestion["reponses"];

                foreach (Hashtable reponseTemp in reponses)
                {
                    // An answer matches when its first letter, ignoring accents and case, is the
                    // input's and Utils.CompareAnswers accepts it; the first match wins.
                    if (Utils.RemoveDiacritics(textFieldValue).ToLower()[0] == Utils.RemoveDiacritics(reponseTemp["reponse"].ToString()).ToLower()[0] && Utils.CompareAnswers(textFieldValue, reponseTemp["reponse"].ToString()))
                    {
                        if (!Player.modeMulti)
                        {
                            // Best time is tracked only in solo mode; the answer clock restarts on
                            // each correct answer.
                            Player.SetBestTime(Time.time - tempsReponse);
                        }
                        tempsReponse = Time.time;
                        Player.nbReponsesCorrect++;
                        cumulReponses++;

                        reponse["reponse_relle"] = reponseTemp["reponse"];

                        // A level_theme of "0" gives 1 point for difficulte "0" and 2 otherwise;
                        // any other level gives 4 or 6.
                        if (currentQuestion["level_theme"].ToString() == "0")
                        {
                            if (reponseTemp["difficulte"].ToString() == "0")
                            {
                                Player.score++;
                                reponse["points"] = 1;
                            }
                            else
                            {
                                Player.score += 2;
                                reponse["points"] = 2;
                            }
                        }
                        else
                        {
                            if (reponseTemp["difficulte"].ToString() == "0")
                            {
                                Player.score += 4;
                                reponse["points"] = 4;
                            }
                            else
                            {
                                Player.score += 6;
                                reponse["points"] = 6;
                            }
                        }
                        break;
                    }
                }
            }
            // Zero points (wrong answer, pass or looping mode) ends the streak, and the bonus uses
            // the largest key not above it. minimalKey stays 0 when the streak is below every key.
            // Example, keys 0, 3, 5: a streak of 4 picks 3.
            if ((int)reponse["points"] == 0)
            {
                int minimalKey = 0;
                foreach (int key in this.keySeries)
                {
                    if (this.cumulReponses >= key)
                    {
                        minimalKey = key;
                    }
                    else
                    {
                        break;
                    }
                }
                Player.bonusSeries += Datas.series[minimalKey];

                if (this.cumulReponses > Player.suiteReponses)
                {
                    Player.suiteReponses = this.cumulReponses;
                }
                this.cumulReponses = 0;
            }

            if (!boucle)
            {            
                // With no correct answer, the recorded answer is the first one with difficulte
                // "0", or a random accepted one if none has it.
                if (reponse["reponse_relle"].ToString() == string.Empty)
                {
                    bool stop = false;
                    ArrayList reponses = (ArrayList)currentQuestion["reponses"];
                    foreach (Hashtable reponseTemp in reponses)
                    {
                        if (reponseTemp["difficulte"].ToString() == "0")
                        {
                            stop = true;
                            reponse["reponse_relle"] = reponseTemp["reponse"];
                            break;
                        }
                    }

                    if (!stop)
                    {
                        reponse["reponse_relle"] = (reponses[UnityEngine.Random.Range(0, reponses.Count)] as Hashtable)["reponse"];
                    }
                }
                reponse["points"] = reponse["points"].ToString();
                Player.AddAnswer(reponse);                
            }

            this.indice++;
            if (this.indice == Datas.GetCountQuestions())
            {
                this.indice = 0;
                this.boucle = true;
            }
            currentQuestion = Datas.GetQuestion(this.indice);
            texteTheme.text = Utils.ResizeText(currentQuestion["nom_theme"].ToString(), 14);
            texteLettre.text = currentQuestion["lettre"].ToString().ToLower();
            if (currentQuestion["level_theme"].ToString() == "0")
            {
                this.star.SetActive(false);
            }
            else
            {
                this.star.SetActive(true);
            }
        }
        // Runs for ignored input too, so the field goes back to the bare letter.
        keyboard.text = currentQuestion["lettre"].ToString();
    }

    void OnClickPasser()
    {
        SoundManager.PlaySound(IdSons.BUTTON2);
        // The pass penalty is capped at game_time and shown at once rather than on the next tick.
        NbsecondesElapsed = NbsecondesElapsed + pass_time;

        if (NbsecondesElapsed > game_time)
        {
            NbsecondesElapsed = game_time;
        }

        UpdateProgressBar();
        this.UpdateDecompteText();
        // The pass is recorded before the time check, so a pass that uses up the clock still ends
        // the round.
        OnClickValider(true);
        if (NbsecondesElapsed == game_time)
        {
            this.GetBonusSerie();
            MenuManager.ChangeMenu("TRANSITION_MENU");
        }
    }

    void OnClickBackMainMenu()
    {
        SoundManager.StopSound(212);
        SoundManager.StopSound(213);
        // Stops both round tracks and restarts 211, the sound that DecompteMenu.Open stops.
        SoundManager.PlaySound(211);
        if (Player.modeMulti)
        {
            MenuManager.ChangeMenu("MULTI_MAIN_MENU");
        }
        else
        {
            MenuManager.ChangeMenu("MAIN_MENU");
        }
    }

    /// <summary>
    /// Turns the unfinished streak into bonus with the same key lookup as OnClickValider, updates
    /// the longest streak, then adds all series bonuses to the score.
    /// </summary>
    void GetBonusSerie()
    {
        int minimalKey = 0;
        foreach (int key in this.keySeries)
        {
            if (this.cumulReponses >= key)
            {
                minimalKey = key;
            }
            else
            {
                break;
            }
        }
        Player.bonusSeries += Datas.series[minimalKey];

        if (this.cumulReponses > Player.suiteReponses)
        {
            Player.suiteReponses = this.cumulReponses;
        }

        Player.score += Player.bonusSeries;
    }

    /// <summary>
    /// Round length in seconds and the cost of each pass.
    /// </summary>
    int game_time = 78;
    int pass_time = 2;
    #endregion
}
