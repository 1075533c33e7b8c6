/*
 * Shows the score screen at the end of a multiplayer quiz round: a scrolling list with one row per
 * answer plus an inserted row each time a run of correct answers reaches a streak length from
 * Datas.series. Only seven answer-row and seven streak-row objects exist; OnUpdateScroll rotates
 * them through the pool lists and refills their content as the list scrolls. When the round has
 * just been played (inGame), Open slides the rows in one by one through PlayAnim and
 * OnAnimComplete, adding points and streak bonuses to a running total. Clicking the background
 * skips that animation. The two score panels switch the list between the player's answers and the
 * opponent's, both rebuilt by OnUpdateScore into the shared arrayElemScore list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiScoreMenu : Menu
{
    /// <summary>
    /// Row materials handed to MultiAnswerBarScript.arrayMaterial in Awake; there is no material
    /// for 3 or 5.
    /// </summary>
    public Material score0Material;
    public Material score1Material;
    public Material score2Material;
    public Material score4Material;
    public Material score6Material;
    /// <summary>
    /// Background of a streak row: gold when the streak length is 20 or more, silver otherwise.
    /// </summary>
    public Material serieBarGold;
    public Material serieBarSilver;
    /// <summary>
    /// Panel backgrounds; the "Over" variants mark the panel whose answers are currently listed.
    /// </summary>
    public Material fondRight;
    public Material fondRightOver;
    public Material fondLeft;
    public Material fondLeftOver;
    public GameObject prefabAnswerBar;
    public GameObject prefabSerieBar;

    public TextMesh partagerText;
    public TextMesh terminerText;
    public TextMesh bonusJoueurText;
    public TextMesh bonusAdversaireText;

    private GameObject scrollPane;
    private GameObject scrollBar;
    private Transform boutonPartager;
    private Transform boutonTerminer;
    private BoutonScript boutonBackground;
    /// <summary>
    /// Pooled rows, seven of each kind; these lists are rotated as the list scrolls, so a slot
    /// index is not a fixed entry index.
    /// </summary>
    private List<GameObject> arrayAnswerBar;
    private List<GameObject> arraySerieBar;
    /// <summary>
    /// Streak lengths (keys of Datas.series) and streak scores (values), each sorted on its own.
    /// </summary>
    private List<int> reponsesSeries;
    private List<int> scoreSeries;
    private TextMesh pointsText;
    private TextMesh bonusSerieText;

    /// <summary>
    /// Total shown while the animation runs, and the number of streak rows animated since the last
    /// wrong answer; serieDirect indexes scoreSeries.
    /// </summary>
    private int scoreDirect;
    private int serieDirect;
    /// <summary>
    /// Entry index shown by pool slot 0; pool slot i shows entry idScroll + i.
    /// </summary>
    private int idScroll;

    /// <summary>
    /// Entries of the list in display order; the pool rows only ever show a window of it.
    /// </summary>
    public static List<ElemScore> arrayElemScore;
    /// <summary>
    /// Pool slot of the row being animated, taken modulo 7; OnUpdateScroll shifts it whenever the
    /// pool rotates so it keeps pointing at the same row.
    /// </summary>
    private int idElemScore;
    /// <summary>
    /// Number of entries already animated, and number of one-row scroll steps the animation has
    /// made.
    /// </summary>
    private int idAnim;
    private int idScrollAnim;
    private bool animScore;

    private TextMesh nomJoueur;
    private TextMesh prenomJoueur;
    private Material photoJoueur;

    private TextMesh nomAdversaire;
    private TextMesh prenomAdversaire;
    private Material photoAdversaire;

    private Transform panelScoreJoueur;
    private Transform fondPanelScoreJoueur;
    private BoutonScript boutonFondPanelScoreJoueur;

    private Transform panelScoreAdversaire;
    private TextMesh panelScoreAdversairePointsText;
    private TextMesh panelScoreAdversaireBonusText;
    private Transform fondPanelScoreAdversaire;
    private BoutonScript boutonFondPanelScoreAdversaire;
    private bool displayScoreAdversaire;

    private PartageMenu partagerMenuScript;

    public static bool inGame = true;
    
    /// <summary>
    /// Either an answer entry (answer set, serieMax 0) or a streak marker (serieMax set to the
    /// streak length, answer left null). nom_theme is filled only for the opponent's answers or
    /// outside a game.
    /// </summary>
    public struct ElemScore
    {
		public Hashtable answer;
		public bool clicked;
		public int serieMax;
		public string nom_theme;
    }
    
    private void Awake()
    {
        partagerMenuScript = GameObject.Find("PartageMenu").GetComponent<PartageMenu>();

        partagerText.text = "partager";
        terminerText.text = "terminer";

        bonusJoueurText.text = "Bonus série";
		bonusAdversaireText.text = "Bonus série";
	
        boutonPartager = transform.Find("BoutonPartager");
        boutonPartager.GetComponent<BoutonScript>().onClick = OnClickPartager;

        boutonTerminer = transform.Find("BoutonTerminer");
        boutonTerminer.GetComponent<BoutonScript>().onClick = OnClickTerminer;

        boutonBackground = transform.Find("Background").GetComponent<BoutonScript>();
        boutonBackground.onClick = OnClickBackScore;

        panelScoreJoueur = transform.Find("ScoreJoueur");
        fondPanelScoreJoueur = panelScoreJoueur.Find("FondScoreJoueur");
        boutonFondPanelScoreJoueur = fondPanelScoreJoueur.GetComponent<BoutonScript>();
        boutonFondPanelScoreJoueur.onClick = OnClickPanelScoreJoueur;

        panelScoreAdversaire = transform.Find("ScoreAdversaire");
        panelScoreAdversairePointsText = panelScoreAdversaire.Find("PointsAdversaireValueText").GetComponent<TextMesh>();
        panelScoreAdversaireBonusText = panelScoreAdversaire.Find("BonusAdversaireValueText").GetComponent<TextMesh>();
        fondPanelScoreAdversaire = panelScoreAdversaire.Find("FondScoreAdversaire");
        boutonFondPanelScoreAdversaire = fondPanelScoreAdversaire.GetComponent<BoutonScript>();
        boutonFondPanelScoreAdversaire.onClick = OnClickPanelScoreAdversaire;

        pointsText = panelScoreJoueur.Find("PointsJoueurValueText").GetComponent<TextMesh>();
        bonusSerieText = panelScoreJoueur.Find("BonusJoueurValueText").GetComponent<TextMesh>();

        scrollPane = transform.Find("ScrollPane").gameObject;
        scrollBar = transform.Find("ScrollBarCursor").gameObject;
        scrollBar.GetComponent<ScrollScript>().updateScroll = OnUpdateScroll;

		arrayAnswerBar = new List<GameObject>();
        arraySerieBar = new List<GameObject>();
        // Builds the pool: row i sits 105 units below the pane top, the row height used by every
        // position calculation here.
        for (int i = 0; i < 7; i++)
        {
            GameObject tempAnswerBar = Instantiate(prefabAnswerBar.gameObject, scrollPane.transform.position + new Vector3(0, -105 * i, 0), Quaternion.identity) as GameObject;
            tempAnswerBar.transform.parent = scrollPane.transform;
            arrayAnswerBar.Add(tempAnswerBar);

            GameObject tempSerieBar = Instantiate(prefabSerieBar.gameObject, scrollPane.transform.position + new Vector3(0, -105 * i, 0), Quaternion.identity) as GameObject;
			tempSerieBar.GetComponentInChildren<TextMesh>().renderer.material.color = MultiAnswerBarScript.normalColor;
            tempSerieBar.transform.parent = scrollPane.transform;
            arraySerieBar.Add(tempSerieBar);
        }

        // Index n of the keys and index n of the values are read as one streak level; PlayAnim
        // reads scoreSeries by position.
        reponsesSeries = new List<int>(Datas.series.Keys);
        reponsesSeries.Sort();
        scoreSeries = new List<int>(Datas.series.Values);
        scoreSeries.Sort();

		arrayElemScore = new List<ElemScore>();

        // Places each material at the list index equal to its score value (0, 1, 2, 4, 6), leaving
        // index 3 and 5 null.
        MultiAnswerBarScript.arrayMaterial = new List<Material> { score0Material, score1Material, score2Material, null, score4Material, null, score6Material };

		nomJoueur = panelScoreJoueur.Find("NomJoueurText").GetComponent<TextMesh>();
		prenomJoueur = panelScoreJoueur.Find("PrenomJoueurText").GetComponent<TextMesh>();
		photoJoueur = panelScoreJoueur.Find("PhotoJoueur").renderer.material;

		nomAdversaire = panelScoreAdversaire.Find("NomAdversaireText").GetComponent<TextMesh>();
		prenomAdversaire = panelScoreAdversaire.Find("PrenomAdversaireText").GetComponent<TextMesh>();
		photoAdversaire = panelScoreAdversaire.Find("PhotoAdversaire").renderer.material;
    }
    
    public override void Open()
    {
		// Each open starts with the player's panel selected; its button is disabled because it is
		// already the one shown.
		displayScoreAdversaire = false;
		fondPanelScoreJoueur.renderer.material = fondLeftOver;
        fondPanelScoreJoueur.GetComponent<BoutonScript>().normalMaterial = fondLeftOver;
		fondPanelScoreAdversaire.renderer.material = fondRight;
		fondPanelScoreAdversaire.GetComponent<BoutonScript>().normalMaterial = fondRight;
		
		// The opponent panel can be clicked only once the opponent has answers; otherwise their
		// totals read 0.
		if (Player.reponsesAdversaire.Count > 0) {
			panelScoreAdversairePointsText.text = Player.scoreAdversaire.ToString();
       		panelScoreAdversaireBonusText.text = Player.bonusAdversaire.ToString();
			boutonFondPanelScoreJoueur.SetActive(false);
       		boutonFondPanelScoreAdversaire.SetActive(true);
		} else {
			panelScoreAdversairePointsText.text = "0";
       		panelScoreAdversaireBonusText.text = "0";
			boutonFondPanelScoreJoueur.SetActive(false);
       		boutonFondPanelScoreAdversaire.SetActive(false);
		}
		
		prenomJoueur.text = Player.prenom;
		nomJoueur.text = Player.nom;
		photoJoueur.mainTexture = Player.picture;

		prenomAdversaire.text = Player.prenomAdversaire;
		nomAdversaire.text = Player.nomAdversaire;
		photoAdversaire.mainTexture = Player.pictureAdversaire;
		
		
        if(inGame)
        {
            // The round lasts 78 seconds, so 13 answered questions give an average of 6 seconds;
            // with none, the whole 78 is stored to avoid dividing by zero.
            if(Player.nbQuestionsRepondues > 0){
                Player.tempsMoyen = 78f/Player.nbQuestionsRepondues;
            }else{
                Player.tempsMoyen = 78f;
            }
            scoreDirect = 0;
			serieDirect = 0;
			pointsText.text = scoreDirect.ToString();
            bonusSerieText.text = Player.bonusSeries.ToString();
            
            // Counts consecutive correct answers (points above 0). When the count equals a streak
            // length, a streak entry follows the answer: with lengths 3 and 5, five correct
            // answers in a row add a streak row after the third and after the fifth.
            int suiteRepCor = 0;
			foreach(Hashtable answer in Player.userAnswers)
			{
				arrayElemScore.Add(new ElemScore(){answer = answer});
				
                int points = int.Parse(answer["points"] as string);
                if (points > 0)
                {
                    suiteRepCor ++;
                }
                else
                {
                    suiteRepCor = 0;
                }
                int serie = 0;
                // Keys are distinct, so at most one matches the current run.
                foreach (int key in reponsesSeries)
                {
                    if (suiteRepCor == key)
                    {
                        serie = key;
                    }
                }
                if(serie > 0)
                {
					arrayElemScore.Add(new ElemScore(){serieMax = serie});
                }
            }
            
            // Fills the first seven entries into the pool; rows start 650 units left of the pane
            // so PlayAnim can slide them into place.
            int i = 0;
            for(; i < arrayElemScore.Count && i < 7; i++)
            {
                if(arrayElemScore[i].serieMax > 0)
                {
                    arrayAnswerBar[i].SetActive(false);
                    arraySerieBar[i].SetActive(true);
                    arraySerieBar[i].transform.position = new Vector3(scrollPane.transform.position.x-650, arraySerieBar[i].transform.position.y, arraySerieBar[i].transform.position.z);
                    if(arrayElemScore[i].serieMax >= 20){
                        arraySerieBar[i].transform.FindChild("Background").renderer.material = serieBarGold;
                    }else{
                        arraySerieBar[i].transform.FindChild("Background").renderer.material = serieBarSilver;
                    }
                    arraySerieBar[i].GetComponentInChildren<TextMesh>().text = arrayElemScore[i].serieMax.ToString();
                }
                else
                {
					// Answer rows in a just-played round look up the question by its id to get the
					// letter and theme.
					Hashtable question = Datas.GetQuestionInit(int.Parse(arrayElemScore[i].answer["id_question_reelle"].ToString()));
                    arrayAnswerBar[i].GetComponent<MultiAnswerBarScript>().Initialize(i, int.Parse(arrayElemScore[i].answer["points"] as string), question["lettre"].ToString().ToLower(), question["nom_theme"].ToString(), arrayElemScore[i].answer["reponse_relle"].ToString(), arrayElemScore[i].answer["reponse_joueur"].ToString());
                    arrayAnswerBar[i].transform.position = new Vector3(scrollPane.transform.position.x-650, arrayAnswerBar[i].transform.position.y, arrayAnswerBar[i].transform.position.z);
                    arraySerieBar[i].SetActive(false);
                }
            }
            // Pool rows beyond the end of a short list stay hidden.
            for(; i < 7; i++)
            {
                arrayAnswerBar[i].SetActive(false);
                arraySerieBar[i].SetActive(false);
            }
            
            // The scroll bar stays hidden until the animation ends; scroll starts at the first
            // entry.
            scrollBar.SetActive(false);
            idScroll = 0;
            scrollBar.transform.position = new Vector3(scrollBar.transform.position.x, scrollBar.GetComponent<ScrollScript>().GetPostionMin(), scrollBar.transform.position.z);
            OnUpdateScroll(0);
            
            // Records and sends the challenge stats once per open while inGame.
            Player.AddStatsChallenge();
            OnlineManager.SendStatsChallenge();
            
            // Resets animation state before starting; the background button lets the player skip
            // the animation.
            idElemScore = 0;
            idAnim = 0;
            idScrollAnim = 0;
            animScore = true;
            PlayAnim();
            boutonBackground.SetActive(true);
        }
        else
        {
            // Outside a game there is no animation: the final score is shown at once and rows are
            // built in place.
            pointsText.text = Player.score.ToString();
            bonusSerieText.text = Player.bonusSeries.ToString();
            OnUpdateScore(Player.userAnswers);
        }
        
    }

    public override void SetLocalisationEN()
    {
		partagerText.text= "share";
        terminerText.text= "finish";

		bonusJoueurText.text = "Chain bonus";
		bonusAdversaireText.text = "Chain bonus";
    }
    
    public override void Close()
    {
        // The list is static, so it is emptied here so that the next Open does not append to the
        // old entries.
        arrayElemScore.Clear();
        partagerMenuScript.OnClickCancel();
    }
      
    /// <summary>
    /// Animates the entry at idAnim and adds its value to the running total; OnAnimComplete calls
    /// this again when the tween ends, so entries follow one another. The chain stops when all
    /// entries are done or the pool slot holds no visible row.
    /// </summary>
    private void PlayAnim()
    {
        if(idAnim < arrayElemScore.Count)
        { 
            // Answer rows are tested before streak rows; the fill code keeps at most one of the
            // two active per slot.
            if(arrayAnswerBar[idElemScore%7].activeInHierarchy)
            {
                arrayAnswerBar[idElemScore%7].transform.position = new Vector3(scrollPane.transform.position.x-650, arrayAnswerBar[idElemScore%7].transform.position.y, arrayAnswerBar[idElemScore%7].transform.position.z);
                Hashtable args = new Hashtable();
                args.Add("position", new Vector3(scrollPane.transform.position.x, arrayAnswerBar[idElemScore%7].transform.position.y, arrayAnswerBar[idElemScore%7].transform.position.z));
                args.Add("time", 0.8f);
                args.Add("oncomplete", "OnAnimComplete");
                args.Add("oncompletetarget", gameObject);
                iTween.MoveTo(arrayAnswerBar[idElemScore%7], args);
                
                // A wrong answer resets serieDirect so the next streak row starts again from the
                // first level.
                int points = arrayAnswerBar[idElemScore%7].GetComponent<MultiAnswerBarScript>().GetPoints();
                
                if(points > 0)
                {
                    SoundManager.PlaySound(IdSons.PTS_QUIZZ);
                    scoreDirect += points;
                }
                else
                {
                    serieDirect = 0;
                }
            }
            else if(arraySerieBar[idElemScore%7].activeInHierarchy)
            {
                arraySerieBar[idElemScore%7].transform.position = new Vector3(scrollPane.transform.position.x-650, arraySerieBar[idElemScore%7].transform.position.y, arraySerieBar[idElemScore%7].transform.position.z);
                Hashtable args = new Hashtable();
                args.Add("position", new Vector3(scrollPane.transform.position.x, arraySerieBar[idElemScore%7].transform.position.y, arraySerieBar[idElemScore%7].transform.position.z));
                args.Add("time", 0.8f);
                args.Add("oncomplete", "OnAnimComplete");
                args.Add("oncompletetarget", gameObject);
                iTween.MoveTo(arraySerieBar[idElemScore%7], args);
                
                // Adds the step between this streak level and the one below: with scores 0, 5, 15,
                // the first streak row adds 5 and the second 10, so the bonus counted equals the
                // latest level's score.
                serieDirect++;
                scoreDirect += scoreSeries[serieDirect] - scoreSeries[serieDirect-1];
                SoundManager.PlaySound(IdSons.PTS_QUIZZ);
            }
            else
            {
				// Neither row is visible: ends the animation early and shows the final score.
				scrollBar.SetActive(arrayElemScore.Count > 5);
				animScore = false;
				scoreDirect = Player.score;
                boutonBackground.SetActive(false);
            }
        }
        else
        {
            // All entries done: shows the scroll bar only when entries exceed the five visible
            // rows, and replaces the running total with Player.score.
            scrollBar.SetActive(arrayElemScore.Count > 5);
            animScore = false;
            scoreDirect = Player.score;
            boutonBackground.SetActive(false);
        }
        pointsText.text = scoreDirect.ToString();
    }
    
    /// <summary>
    /// Moves to the next entry. After the third row, scrolls down one row per entry until the last
    /// entry is in view: with 8 entries, at most 8 - 5 = 3 steps.
    /// </summary>
    private void OnAnimComplete()
    {
        idAnim++;
        idElemScore++;
        if(idAnim > 2 && idAnim < arrayElemScore.Count && idScrollAnim < arrayElemScore.Count-5)
        {
            idScrollAnim++;
            OnUpdateScroll(idScrollAnim * 105);
        }
        PlayAnim();
    }

    /// <summary>
    /// Skips the animation: stops the tweens, snaps every visible row into place and shows the
    /// final score. Setting idAnim to the entry count makes any later PlayAnim take its ending
    /// branch.
    /// </summary>
    private void OnClickBackScore()
    {
        boutonBackground.SetActive(false);
        for(int i=0; i<arrayAnswerBar.Count; i++)
        {
            if(arrayAnswerBar[i].activeInHierarchy)
            {
                iTween.Stop(arrayAnswerBar[i]);
                arrayAnswerBar[i].transform.position = new Vector3(scrollPane.transform.position.x, arrayAnswerBar[i].transform.position.y, arrayAnswerBar[i].transform.position.z);
            }
            if(arraySerieBar[i].activeInHierarchy)
            {
                iTween.Stop(arraySerieBar[i]);
                arraySerieBar[i].transform.position = new Vector3(scrollPane.transform.position.x, arraySerieBar[i].transform.position.y, arraySerieBar[i].transform.position.z);
            }
        }
		scrollBar.SetActive(arrayElemScore.Count > 5);
        animScore = false;
        // With more than five entries, the list and cursor jump to the end.
        if(arrayElemScore.Count > 5)
        {
            OnUpdateScroll(scrollBar.GetComponent<ScrollScript>().GetPostionMax());
            scrollBar.GetComponent<ScrollScript>().SetCursorPositionMax();
        }
        idAnim = arrayElemScore.Count;
        scoreDirect = Player.score;
        pointsText.text = scoreDirect.ToString();
    }
    
    /// <summary>
    /// Scrolls the list by an offset in world units (a multiple of 105 per row). Rows are first
    /// moved to their slot positions, then rows pushed more than one row above the top are recycled
    /// to the bottom, and rows more than six rows below the top are recycled to the top, each
    /// refilled with the entry its new slot shows.
    /// </summary>
    private void OnUpdateScroll(float percentPosition)
    {
        // Five rows fit on screen, so the largest offset is (entries - 5) * 105.
        scrollBar.GetComponent<ScrollScript>().SetPostionMin(0);
        scrollBar.GetComponent<ScrollScript>().SetPostionMax((arrayElemScore.Count - 5) * 105);
        for(int i=0; i<arrayAnswerBar.Count; i++)
        {
            arrayAnswerBar[i].transform.position = new Vector3(arrayAnswerBar[i].transform.position.x, scrollPane.transform.position.y + percentPosition - ((idScroll + i) * 105), arrayAnswerBar[i].transform.position.z);
            arraySerieBar[i].transform.position = new Vector3(arraySerieBar[i].transform.position.x, scrollPane.transform.position.y + percentPosition - ((idScroll + i) * 105), arraySerieBar[i].transform.position.z);
        }
        
        // Example: offset 210 with idScroll 0 puts slot 0 at +210, so it moves to the end and
        // shows entry 7 at -525; slot 1 then sits at +105, not above it, so the loop stops with
        // one buffer row above the top.
        while(arrayAnswerBar[0].transform.position.y - scrollPane.transform.position.y > 105){
            
            GameObject tempAnswerBar = arrayAnswerBar[0];
            arrayAnswerBar.RemoveAt(0);
            arrayAnswerBar.Add(tempAnswerBar);
            // Computed before idScroll is increased, so it is old idScroll + 7: the entry just
            // below the last slot.
            int indexAnswer = idScroll + arrayAnswerBar.Count;
			idScroll ++;
            tempAnswerBar.transform.position = new Vector3(tempAnswerBar.transform.position.x, scrollPane.transform.position.y + percentPosition - ((idScroll + arrayAnswerBar.Count-1) * 105), tempAnswerBar.transform.position.z);
            
            GameObject tempSerieBar = arraySerieBar[0];
            arraySerieBar.RemoveAt(0);
            arraySerieBar.Add(tempSerieBar);
            tempSerieBar.transform.position = new Vector3(tempSerieBar.transform.position.x, scrollPane.transform.position.y + percentPosition - ((idScroll + arrayAnswerBar.Count-1) * 105), tempSerieBar.transform.position.z);

            // Slots past the last entry are hidden.
            if(indexAnswer >= arrayElemScore.Count){
                tempAnswerBar.SetActive(false);
                tempSerieBar.SetActive(false);
            }else if(arrayElemScore[indexAnswer].serieMax > 0){
                tempAnswerBar.SetActive(false);
                tempSerieBar.SetActive(true);
                if(arrayElemScore[indexAnswer].serieMax >= 20){
                    tempSerieBar.transform.FindChild("Background").renderer.material = serieBarGold;
                }else{
                    tempSerieBar.transform.FindChild("Background").renderer.material = serieBarSilver;
                }
                tempSerieBar.GetComponentInChildren<TextMesh>().text = arrayElemScore[indexAnswer].serieMax.ToString();
            }else{
				// Opponent answers and answers outside a game carry the letter and both answers in
				// their own fields under different keys; the theme name comes from
				// ElemScore.nom_theme.
				if(displayScoreAdversaire || !inGame){
					tempAnswerBar.GetComponent<MultiAnswerBarScript>().Initialize(indexAnswer, int.Parse(arrayElemScore[indexAnswer].answer["points"] as string), arrayElemScore[indexAnswer].answer["lettre"].ToString().ToLower(), arrayElemScore[indexAnswer].nom_theme, arrayElemScore[indexAnswer].answer["rep_reelle"].ToString(), arrayElemScore[indexAnswer].answer["rep_joueur"].ToString());
				}else{
					Hashtable question = Datas.GetQuestionInit(int.Parse(arrayElemScore[indexAnswer].answer["id_question_reelle"].ToString()));
					tempAnswerBar.GetComponent<MultiAnswerBarScript>().Initialize(indexAnswer, int.Parse(arrayElemScore[indexAnswer].answer["points"] as string), question["lettre"].ToString().ToLower(), question["nom_theme"].ToString(), arrayElemScore[indexAnswer].answer["reponse_relle"].ToString(), arrayElemScore[indexAnswer].answer["reponse_joueur"].ToString());
				}
                tempSerieBar.SetActive(false);
            }
            // During the animation, the rotation shifted every slot by one, so idElemScore follows
            // its row; the recycled row goes back off to the left so it slides in when its turn
            // comes.
            if(animScore)
            {
                idElemScore--;
                if(tempAnswerBar.activeInHierarchy)
                {
                    tempAnswerBar.transform.position = new Vector3(scrollPane.transform.position.x-650, tempAnswerBar.transform.position.y, tempAnswerBar.transform.position.z);
                }
                if(tempSerieBar.activeInHierarchy)
                {
                    tempSerieBar.transform.position = new Vector3(scrollPane.transform.position.x-650, tempSerieBar.transform.position.y, tempSerieBar.transform.position.z);
                }
            }
        }
        
        // Mirror of the loop above for scrolling back up: the last slot moves to the front and
        // shows entry idScroll - 1.
        while(arrayAnswerBar[arrayAnswerBar.Count-1].transform.position.y - scrollPane.transform.position.y < -630)
        {
            GameObject tempAnswerBar = arrayAnswerBar[arrayAnswerBar.Count-1];
            arrayAnswerBar.RemoveAt(arrayAnswerBar.Count-1);
            arrayAnswerBar.Insert(0, tempAnswerBar);
            int indexAnswer = idScroll - 1;
			idScroll --;
            tempAnswerBar.transform.position = new Vector3(tempAnswerBar.transform.position.x, scrollPane.transform.position.y + percentPosition - (idScroll * 105), tempAnswerBar.transform.position.z);
            
            GameObject tempSerieBar = arraySerieBar[arraySerieBar.Count-1];
            arraySerieBar.RemoveAt(arraySerieBar.Count-1);
            arraySerieBar.Insert(0, tempSerieBar);
            tempSerieBar.transform.position = new Vector3(tempSerieBar.transform.position.x, scrollPane.transform.position.y + percentPosition - (idScroll * 105), tempSerieBar.transform.position.z);

            // Above the first entry there is nothing to show.
            if(indexAnswer < 0){
                tempAnswerBar.SetActive(false);
                tempSerieBar.SetActive(false);
            }else if(arrayElemScore[indexAnswer].serieMax > 0){
                tempAnswerBar.SetActive(false);
                tempSerieBar.SetActive(true);
                if(arrayElemScore[indexAnswer].serieMax >= 20){
                    tempSerieBar.transform.FindChild("Background").renderer.material = serieBarGold;
                }else{
                    tempSerieBar.transform.FindChild("Background").renderer.material = serieBarSilver;
                }
                tempSerieBar.GetComponentInChildren<TextMesh>().text = arrayElemScore[indexAnswer].serieMax.ToString();
            }else{
				if(displayScoreAdversaire || !inGame){
					tempAnswerBar.GetComponent<MultiAnswerBarScript>().Initialize(indexAnswer, int.Parse(arrayElemScore[indexAnswer].answer["points"] as string), arrayElemScore[indexAnswer].answer["lettre"].ToString().ToLower(), arrayElemScore[indexAnswer].nom_theme, arrayElemScore[indexAnswer].answer["rep_reelle"].ToString(), arrayElemScore[indexAnswer].answer["rep_joueur"].ToString());
				}else{
					Hashtable question = Datas.GetQuestionInit(int.Parse(arrayElemScore[indexAnswer].answer["id_question_reelle"].ToString()));
					tempAnswerBar.GetComponent<MultiAnswerBarScript>().Initialize(indexAnswer, int.Parse(arrayElemScore[indexAnswer].answer["points"] as string), question["lettre"].ToString().ToLower(), question["nom_theme"].ToString(), arrayElemScore[indexAnswer].answer["reponse_relle"].ToString(), arrayElemScore[indexAnswer].answer["reponse_joueur"].ToString());
				}
                tempSerieBar.SetActive(false);
            }
            // Slots shifted one place down, so the animated row's slot index rises by one.
            if(animScore)
            {
                idElemScore++;
                if(tempAnswerBar.activeInHierarchy)
                {
                    tempAnswerBar.transform.position = new Vector3(scrollPane.transform.position.x-650, tempAnswerBar.transform.position.y, tempAnswerBar.transform.position.z);
                }
                if(tempSerieBar.activeInHierarchy)
                {
                    tempSerieBar.transform.position = new Vector3(scrollPane.transform.position.x-650, tempSerieBar.transform.position.y, tempSerieBar.transform.position.z);
                }
            }
        }

    }
    
    /// <summary>
    /// Finishes the animation at once before leaving for the multiplayer main menu.
    /// </summary>
    private void OnClickTerminer()
    {
        SoundManager.PlaySound(IdSons.BUTTON2);
        SoundManager.PlaySound(IdSons.FADE_MENU2);
        OnClickBackScore();
        SoundManager.PlaySound(IdSons.MENU_TRANSITION);
        MenuManager.ChangeMenu("MULTI_MAIN_MENU");
    }
    
    /// <summary>
    /// Same steps as OnClickTerminer.
    /// </summary>
    private void OnClickBackMainMenu()
    {
        SoundManager.PlaySound(IdSons.BUTTON2);
        SoundManager.PlaySound(IdSons.FADE_MENU2);
        OnClickBackScore();
        SoundManager.PlaySound(IdSons.MENU_TRANSITION);
        MenuManager.ChangeMenu("MULTI_MAIN_MENU");
    }
    
    /// <summary>
    /// Builds the text to share from the outcome and hands it to the share menu. Language "fr" gets
    /// French text, any other value English.
    /// </summary>
    private void OnClickPartager()
    {
    	SoundManager.PlaySound(IdSons.BUTTON2);

    	string message;
    	string legende;
    	
    	if(Player.langue == "fr"){
    		// With opponent answers, the message compares Player.score to the opponent's score;
    		// without them it only says a challenge was sent.
    		if(Player.reponsesAdversaire.Count > 0){	// challenge
				if(Player.score > Player.scoreAdversaire){
					message = "Victoire ! J'ai battu " + Player.nomAdversaire +" "+ Player.prenomAdversaire + " sur 78 Laps avec " + Player.score + " point(s)";
				}else if(Player.score < Player.scoreAdversaire){
					message = "Raté… J'ai perdu contre " + Player.nomAdversaire +" "+ Player.prenomAdversaire + " sur 78 Laps ! " + Player.score + " point(s)";
				}else{
					message = "J'ai fait le même score que " + Player.nomAdversaire +" "+ Player.prenomAdversaire + " au défi sur 78 Laps !";
				}
			}else{	// si l'adversaire n'a pas joué
				message = "J'ai lancé un défi à " + Player.nomAdversaire +" "+ Player.prenomAdversaire + " sur 78 Laps ! ";
			}
    		legende = "Viens me défier et teste tes connaissances en Formule 1. Tu as 78 secondes pour répondre au maximum de questions sur un thème commençant par une lettre donnée.";
		}else{
			if(Player.reponsesAdversaire.Count > 0){	// challenge
				if(Player.score > Player.scoreAdversaire){
					message = "Victory! I beat " + Player.nomAdversaire +" "+ Player.prenomAdversaire + " on the 78 Laps game with " + Player.score + " point(s)";
				}else if(Player.score < Player.scoreAdversaire){
					message = "Missed! I lost to " + Player.nomAdversaire +" "+ Player.prenomAdversaire + " on 78 Laps game! " + Player.score + " point(s)";
				}else{
					message = "I just made the same score as " + Player.nomAdversaire +" "+ Player.prenomAdversaire + " on 78 Laps game!";
				}
			}else{	// si l'adversaire n'a pas joué
				message = "I challenged " + Player.nomAdversaire +" "+ Player.prenomAdversaire + " on the 78 Laps game";
			}
    		legende = "Challenge me and test your knowledges in Formula One. You have 78 seconds to find as many right answers as possible from a category with a given letter!";
    	}
        
    	partagerMenuScript.SetMessages(message, legende);
    }
    
    /// <summary>
    /// Lists the player's answers again without animation; this panel's button is disabled while
    /// selected and the opponent's is enabled.
    /// </summary>
    private void OnClickPanelScoreJoueur()
    {
        SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);

        displayScoreAdversaire = false;

        fondPanelScoreJoueur.renderer.material = fondLeftOver;
        fondPanelScoreJoueur.GetComponent<BoutonScript>().normalMaterial = fondLeftOver;

        fondPanelScoreAdversaire.renderer.material = fondRight;
        fondPanelScoreAdversaire.GetComponent<BoutonScript>().normalMaterial = fondRight;

        boutonFondPanelScoreJoueur.SetActive(false);
        boutonFondPanelScoreAdversaire.SetActive(true);
        OnUpdateScore(Player.userAnswers);
    }
    
    /// <summary>
    /// Stops any running animation first so no tween or callback touches the rows while they are
    /// rebuilt with the opponent's answers.
    /// </summary>
    private void OnClickPanelScoreAdversaire()
    {
        SoundManager.PlaySound(IdSons.BUTTON2);
		SoundManager.PlaySound(IdSons.FADE_MENU2);
        OnClickBackScore();
        displayScoreAdversaire = true;

        fondPanelScoreJoueur.renderer.material = fondLeft;
        fondPanelScoreJoueur.GetComponent<BoutonScript>().normalMaterial = fondLeft;

        fondPanelScoreAdversaire.renderer.material = fondRightOver;
        fondPanelScoreAdversaire.GetComponent<BoutonScript>().normalMaterial = fondRightOver;

        boutonFondPanelScoreJoueur.SetActive(true);
        boutonFondPanelScoreAdversaire.SetActive(false);
        OnUpdateScore(Player.reponsesAdversaire);
    }

    /// <summary>
    /// Rebuilds arrayElemScore from a list of answers, with the same streak insertion as Open, then
    /// fills the pool with the rows already in place (no slide-in) and resets the scroll to the
    /// first entry.
    /// </summary>
    private void OnUpdateScore(ArrayList answers)
    {
		arrayElemScore.Clear();

        int suiteRepCor = 0;
		foreach(Hashtable answer in answers)
		{
			ElemScore newElemScore = new ElemScore();
			newElemScore.answer = answer;
			// Looks the theme name up once per answer here, because the fill code for these
			// answers reads it from the entry rather than from a question lookup.
			if(displayScoreAdversaire || !inGame){
				newElemScore.nom_theme = Utils.GetNomTheme( answer["th_id"].ToString() );
			}
			
			arrayElemScore.Add(newElemScore);
            int points = int.Parse(answer["points"] as string);
            if (points > 0)
            {
                suiteRepCor ++;
            }
            else
            {
                suiteRepCor = 0;
            }
            int serie = 0;
            foreach (int key in reponsesSeries)
            {
                if (suiteRepCor == key)
                {
                    serie = key;
                }
            }
            if (serie > 0)
            {
				arrayElemScore.Add(new ElemScore(){serieMax = serie});
			}
        }

        // Fills up to seven pool slots; the rest are hidden below.
        int i = 0;
        for(; i < arrayElemScore.Count && i < 7; i++)
        {
            if(arrayElemScore[i].serieMax > 0)
            {
                arrayAnswerBar[i].SetActive(false);
                arraySerieBar[i].SetActive(true);
                arraySerieBar[i].transform.position = new Vector3(scrollPane.transform.position.x, arraySerieBar[i].transform.position.y, arraySerieBar[i].transform.position.z);
                if(arrayElemScore[i].serieMax >= 20)
                {
                    arraySerieBar[i].transform.FindChild("Background").renderer.material = serieBarGold;
                }else{
                    arraySerieBar[i].transform.FindChild("Background").renderer.material = serieBarSilver;
                }
                arraySerieBar[i].GetComponentInChildren<TextMesh>().text = arrayElemScore[i].serieMax.ToString();
            }
            else
            {
				if(displayScoreAdversaire || !inGame){
					arrayAnswerBar[i].GetComponent<MultiAnswerBarScript>().Initialize(i, int.Parse(arrayElemScore[i].answer["points"] as string), arrayElemScore[i].answer["lettre"].ToString().ToLower(), arrayElemScore[i].nom_theme, arrayElemScore[i].answer["rep_reelle"].ToString(), arrayElemScore[i].answer["rep_joueur"].ToString());
				}else{
					Hashtable question = Datas.GetQuestionInit( int.Parse( arrayElemScore[i].answer["id_question_reelle"].ToString() ) );
					arrayAnswerBar[i].GetComponent<MultiAnswerBarScript>().Initialize(i, int.Parse(arrayElemScore[i].answer["points"] as string), question["lettre"].ToString().ToLower(), question["nom_theme"].ToString(), arrayElemScore[i].answer["reponse_relle"].ToString(), arrayElemScore[i].answer["reponse_joueur"].ToString());
				}
                arrayAnswerBar[i].transform.position = new Vector3(scrollPane.transform.position.x, arrayAnswerBar[i].transform.position.y, arrayAnswerBar[i].transform.position.z);
                arraySerieBar[i].SetActive(false);
            }
        }
        for(; i < 7; i++)
        {
            arrayAnswerBar[i].SetActive(false);
            arraySerieBar[i].SetActive(false);
        }
        // The scroll bar appears only when the entries exceed the five visible rows.
        scrollBar.SetActive(arrayElemScore.Count > 5);
        
        // Resetting idScroll to 0 is enough because OnUpdateScroll repositions every slot from its
        // current index in the pool lists.
        idScroll = 0;
        scrollBar.transform.position = new Vector3(scrollBar.transform.position.x, scrollBar.GetComponent<ScrollScript>().GetPostionMax(), scrollBar.transform.position.z);
        OnUpdateScroll(0);
    }

}
