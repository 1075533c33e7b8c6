/*
 * Share panel that slides in from below with Facebook, SMS and Twitter buttons. Start hides it and
 * binds the buttons, with the background acting as cancel. SetMessages stores the texts in static
 * fields, activates the panel and moves it to y -300 over 0.8 s. Facebook shares the title and
 * description, while SMS and Twitter share only the title. OnClickCancel slides the panel to y
 * -775 and deactivates it when the move ends.
 */
using UnityEngine;

public class PartageMenu : MonoBehaviour
{
  private static string titleShareFB;
  private static string descShareFB;

  private static string descShareTwitter;
  public TextMesh TweetText;

	// Use this for initialization
	void Start ()
	{
	    gameObject.SetActive(false);
		
		transform.Find("Background").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickCancel );
	    transform.Find("BoutonFB").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickBoutonFB );
	    transform.Find("BoutonSMS").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickBoutonSMS );
	    transform.Find("BoutonTwitter").GetComponent<BoutonScript>().onClick = new BoutonScript.OnClickFunction( OnClickBoutonTwitter );
	}

  public void SetMessages(string titleShare, string descShare)
  {
    gameObject.SetActive(true);
    iTween.MoveTo(gameObject, new Vector3(transform.position.x, -300.0f, transform.position.z),0.8f);
    titleShareFB = titleShare;
    descShareFB = descShare;
    descShareTwitter = titleShare;
  }

  private void OnClickBoutonFB()
  {
 	SoundManager.PlaySound(IdSons.BUTTON2);
  	Utils.ShareFB(titleShareFB, descShareFB);
  }

  private void OnClickBoutonSMS()
  {
	SoundManager.PlaySound(IdSons.BUTTON2);
    // EscapeDataString percent-encodes the title, a space and Config.URL_REDIRECTION so they form
    // a single sms: body.
    Application.OpenURL("sms:?body=" + System.Uri.EscapeDataString(descShareTwitter +" "+Config.URL_REDIRECTION));
  }

  private void OnClickBoutonTwitter()
  {
    SoundManager.PlaySound(IdSons.BUTTON2);
    Utils.ShareTwitter(descShareTwitter, this);
  }

  public void OnClickCancel()
  {
    SoundManager.PlaySound(112);
    // iTween calls OnCompleteCancel by name when the move ends, so renaming that method stops the
    // deactivation. The buttons hidden by TweetSuccess are restored straight away.
    iTween.MoveTo(gameObject, iTween.Hash ("position", new Vector3 (transform.position.x, -775.0f, transform.position.z), "time", 0.8f, "oncomplete", "OnCompleteCancel"));    transform.Find("BoutonFB").gameObject.SetActive(true);
    transform.Find("BoutonSMS").gameObject.SetActive(true);
    transform.Find("BoutonTwitter").gameObject.SetActive(true);
    TweetText.gameObject.SetActive(false);
  }

  private void OnCompleteCancel()
  {
  	gameObject.SetActive(false);
  }

  public void TweetSuccess()
  {
    transform.Find("BoutonFB").gameObject.SetActive(false);
    transform.Find("BoutonSMS").gameObject.SetActive(false);
    transform.Find("BoutonTwitter").gameObject.SetActive(false);
    
    // In French the panel keeps the text already set on TweetText.
    if(Player.langue != "fr")
    {
    	TweetText.text = "Thanks for the tweet!";
    }
    
    TweetText.gameObject.SetActive(true);
  }
}
