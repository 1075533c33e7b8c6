/*
 * One row of the friend list used for challenges: it shows a friend's name and photo and a
 * challenge button. Initialize and SetPicture fill the row, and SetDefiActive enables or disables
 * the button and stores the isPlaying value. A tap copies the friend into Player's opponent fields
 * and then sends that friend a request through the Facebook dialog, or in the editor opens the
 * versus screen directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmiBarScript : MonoBehaviour {

    string id_fb;
    string nom;
    string prenom;
    Texture2D picture;
    Transform boutonDefi;
    BoutonScript boutonDefiScript;
    TextMesh nomJoueurText;
    Transform photoJoueur;
    Transform defiText;
    bool isPlaying = true;

    /// <summary>
    /// Children are looked up by name, so the row must contain BoutonDefi, NomJoueur, PhotoJoueur
    /// and DefiText.
    /// </summary>
    void Awake() {
        boutonDefi = transform.Find("BoutonDefi");
        boutonDefiScript = boutonDefi.GetComponent<BoutonScript>();
        boutonDefiScript.onClick = this.OnClickDefi;
        nomJoueurText = transform.Find("NomJoueur").GetComponent<TextMesh>();
        photoJoueur = transform.Find("PhotoJoueur");
        defiText = transform.Find("DefiText");
    }

    public void Initialize(string id_fbAmi, string prenomAmi, string nomAmi) {
        id_fb = id_fbAmi;
        nom = nomAmi;
        prenom = prenomAmi;

        nomJoueurText.text = Utils.ResizeNomPrenom(prenomAmi, nomAmi);
    }

    public void SetPicture(Texture2D pictureAmi) {
        picture = pictureAmi;

        // A null picture hides the photo rather than showing an empty texture.
        photoJoueur.gameObject.SetActive(pictureAmi != null);
        photoJoueur.renderer.material.mainTexture = pictureAmi;
    }

    void OnClickDefi() {
        SoundManager.PlaySound(IdSons.BUTTON2);
        SoundManager.PlaySound(IdSons.FADE_MENU2);
        Player.nomAdversaire = nom;
        Player.prenomAdversaire = prenom;
        Player.pictureAdversaire = picture;
        // In the editor the request is skipped and the versus screen opens at once. On a device,
        // this method does not change the screen.
        if(Application.isEditor) {
           MenuManager.ChangeMenu(MenuManager.VERSUS_DEFI_MENU);
            return;
        }

        // Without a valid session, a tap only plays sounds and updates the opponent fields.
        if (FacebookAndroid.isSessionValid())
        {
            Player.isPlaying = this.isPlaying;
            
            string title;
            string text;
            // Any language other than "fr" gets the English text, the same rule MenuManager uses.
            if(Player.langue == "fr") {
                title = "Viens me défier sur 78 Laps !";
                text = "Teste tes connaissances en Formule 1 ! Tu as 78 secondes pour répondre au maximum de questions sur un thème commençant par une lettre donnée.";
            } else {
                title = "Challenge me on 78 Laps!";
                text = "Test your knowledges in Formula One! You have 78 seconds to find as many right answers as possible from a category with a given letter!";
            }

            Dictionary<string, string> data = new Dictionary<string, string>() {
                 { "title", title },
                 { "message", text},
                 { "picture", Config.URL_SERVER + "img/picto75.jpg" },
                 { "to", id_fb }
             };
            FacebookAndroid.showDialog("apprequests", data);
        }
    }

    public void SetDefiActive(bool active, bool isPlayingVal) {
        if(active) {
            defiText.renderer.material.color = ChallengeAttenteScript.activeColor;
        } else {
            defiText.renderer.material.color = ChallengeAttenteScript.inactiveColor;
        }
        boutonDefiScript.SetActive(active);
        // isPlaying starts true and is copied to Player.isPlaying on the next tap that has a valid
        // session.
        isPlaying = isPlayingVal;
    }
}
