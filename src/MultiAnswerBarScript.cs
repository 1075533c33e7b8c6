/*
 * Shows one question's result row on a score screen: the player's answer, letter, theme, points, a
 * points material and a colour for the outcome. Awake finds the child text meshes, hooks the child
 * button to the click handler and hides the row until Initialize fills and shows it. Each click is
 * recorded in MultiScoreMenu.arrayElemScore, so a row initialized again for the same question
 * replays the click and opens on the correction.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiAnswerBarScript : MonoBehaviour
{
    public static Color normalColor = new Color(0.99609375f,0.99609375f,0.99609375f,1.0f);
    public static Color trueColor = new Color(0f,0.5859375f,0f,1.0f);
    public static Color correctColor = new Color(0.89453125f,0.4921875f,0f,1.0f);
    public static Color correctedColor = new Color(0f,0f,0.5859375f,1.0f);
    public static Color falseColor = new Color(0.78125f,0f,0f,1.0f);

    /// <summary>
    /// Indexed directly by the points value, so it needs an entry for every points value a row can
    /// get; 3 points needs at least four materials.
    /// </summary>
    public static List<Material> arrayMaterial;
    private int idQuestion;
    private TextMesh answerText;
    private TextMesh lettreText;
    private TextMesh themeText;
    private TextMesh scoreText;
    private GameObject score;

    private int points;
    private string lettre;
    private string nomTheme;
    private string reponse_relle;
    private string reponse_joueur;
    private bool correction;

    void Awake() {
        answerText = transform.Find("AnswerText").GetComponent<TextMesh>();
        lettreText = transform.Find("LettreText").GetComponent<TextMesh>();
        themeText = transform.Find("ThemeText").GetComponent<TextMesh>();
        scoreText = transform.Find("ScoreText").GetComponent<TextMesh>();
        score = transform.Find("Score").gameObject;
        GetComponentInChildren<BoutonScript>().onClick = OnClickAnswerBar;
        
        gameObject.SetActive(false);
    }
    
    public void Initialize(int id, int pointsValue, string lettreValue, string nomThemeValue, string reponse_relleValue, string reponse_joueurValue) {
        correction = false;
        idQuestion = id;
        points = pointsValue;
        lettre = lettreValue;
        nomTheme = nomThemeValue;
        reponse_relle = reponse_relleValue;
        reponse_joueur = reponse_joueurValue;

        gameObject.SetActive(true);
        
        // Answers longer than 19 characters keep their first 19 plus "...", so a 25-character
        // answer shows as 22 characters.
        if (reponse_joueur.Length <= 19) {
            answerText.text = reponse_joueur;
        } else {
            answerText.text = reponse_joueur.Substring(0,19) + "...";
        }
        
        lettreText.text = lettre;
        
        if (nomTheme.Length <= 38) {
            themeText.text = nomTheme;
        } else {
            themeText.text = nomTheme.Substring(0,38) + "...";
        }
        
        scoreText.text = points.ToString ();
        score.renderer.sharedMaterial = arrayMaterial[points];
        
        // Scored answers are green on an exact match and orange otherwise. With zero points, an
        // answer of two or more characters is red, while a shorter one is replaced by a localized
        // prompt to see an example.
        if (points > 0) {
            if (reponse_joueur == reponse_relle) {
                answerText.renderer.material.color = trueColor;
            } else {
                answerText.renderer.material.color = correctColor;
            }
        } else {
            if (reponse_joueur.Length > 1) {
                answerText.renderer.material.color = falseColor;
            } else {
                if (Player.langue == "fr") {
                    answerText.text = "Voir un exemple";
                } else {
                    answerText.text = "Show an example";
                }
                answerText.renderer.material.color =  normalColor;
            }
        }

        // This has to come after the fields are set, because the handler reads them.
        if (MultiScoreMenu.arrayElemScore[id].clicked) {
            OnClickAnswerBar();
        }
    }

    void OnClickAnswerBar() {
        // The element is read, changed and stored back so the clicked flag stays in the array.
        MultiScoreMenu.ElemScore elemScore = MultiScoreMenu.arrayElemScore[idQuestion];
        elemScore.clicked = true;
        MultiScoreMenu.arrayElemScore[idQuestion] = elemScore;
        
        // An exact match ignores clicks. Otherwise the first click shows the real answer in blue,
        // and a second click brings back the player's answer only if it has two or more
        // characters, so a short answer stays on the correction.
        if (reponse_joueur != reponse_relle) {
            if (!correction) {
                correction = true;

                if (reponse_relle.Length <= 19) {
                    answerText.text = reponse_relle;
                } else {
                    answerText.text = reponse_relle.Substring(0,19) + "...";
                }

                answerText.renderer.material.color =  correctedColor;
            } else if (reponse_joueur.Length > 1) {
                correction = false;

                if (reponse_joueur.Length <= 19) {
                    answerText.text = reponse_joueur;
                } else {
                    answerText.text = reponse_joueur.Substring(0,19) + "...";
                }
                
                // Restores the colour Initialize gave a wrong answer: red at zero points, orange
                // when some points were scored.
                if (points == 0) {
                    answerText.renderer.material.color =  falseColor;
                } else {
                    answerText.renderer.material.color = correctColor;
                }
            }
        }
    }

    public int GetPoints() {
        return points;
    }
}
