/*
 * Shows the friends ranking: a header row for the player and a pool of five recycled row objects
 * for friends, filled from Datas.RankingAmis. Open asks OnlineManager for the ranking, and
 * OnGetRanking, registered in Awake, fills the rows. Entry 0 of the list is the player and entries
 * from 1 up are friends. OnUpdateScroll moves the rows with the scroll bar. When a row leaves the
 * visible band, it goes to the other end of the list and is refilled, so five objects cover any
 * number of friends. OnLoadFBPictures refreshes only the photos once pictures arrive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClassementAmisMenu : Menu
{
	public TextMesh headerTitle;
	public TextMesh inviteBtnTitle;
	private GameObject scrollPane;
	private GameObject scrollBar;
	public GameObject prefabRankingBar;
	/// <summary>
	/// The five row objects in top-to-bottom order; the scroll code rotates this list so that index
	/// i is the row showing friend idScroll + i.
	/// </summary>
	private List<GameObject> arrayElemRanking;
	
	private Transform boutonInviterAmis;
	
	/// <summary>
	/// Friend index shown in the top row, counted from 0, so its data sits at Datas.RankingAmis
	/// index idScroll + 1; reset to 0 on each new ranking.
	/// </summary>
	private int idScroll;
	
	private Transform classementJoueurNomTransform;
	private Transform classementJoueurPrenomTransform;
	private Transform classementJoueurPositionTransform;
	private Transform classementJoueurScoreTransform;
	private Transform classementJoueurPhotoTransform;
	
	void Awake()
	{
		arrayElemRanking = new List<GameObject>();
		
		headerTitle.text = "classement amis";
		inviteBtnTitle.text = "invite\nd'autres amis";
		transform.Find("BoutonRetour").GetComponent<BoutonScript>().onClick = OnClickRetour;
		
		boutonInviterAmis = transform.Find("BoutonInviterAmis");
		boutonInviterAmis.GetComponent<BoutonScript>().onClick = OnClickInviteFriends;
		
		scrollBar = transform.Find("ScrollBarCursor").gameObject;
		scrollBar.GetComponent<ScrollScript>().updateScroll = OnUpdateScroll;
		scrollBar.SetActive(false);
		
		scrollPane = transform.Find("ScrollPane").gameObject;
		OnlineManager.onGetRankingAmisResponse = OnGetRanking;
		OnlineManager.onLoadFBPictureFriendsResponse = OnLoadFBPictures;
		
		// Builds the row pool once: five rows stacked 100 units apart below the scroll pane,
		// hidden until a ranking arrives.
		for (int i = 0; i < 5; i++)
		{
			GameObject clone = Instantiate(prefabRankingBar.gameObject, scrollPane.transform.position + new Vector3(0, -100 * i, 0), Quaternion.identity) as GameObject;
			clone.transform.parent = scrollPane.transform;
			arrayElemRanking.Add(clone);
			clone.SetActive(false);
		}
		
		Transform playerObj = transform.Find("ClassementJoueur");
		classementJoueurNomTransform = playerObj.Find("NomJoueur");
		classementJoueurPrenomTransform = playerObj.Find("PrenomJoueur");
		classementJoueurPositionTransform = playerObj.Find("PositionJoueur");
		classementJoueurScoreTransform = playerObj.Find("ScoreJoueur");
		classementJoueurPhotoTransform = playerObj.Find("PhotoJoueur");
	}
	
	public override void SetLocalisationEN()
	{
		headerTitle.text = "friends ranking";
		inviteBtnTitle.text = "invite\nyour friends";
	}
	
	/// <summary>
	/// Only requests the ranking; the rows are filled later, when OnlineManager invokes
	/// OnGetRanking.
	/// </summary>
	public override void Open()
	{
		OnlineManager.GetRankingAmis();
	}
	
	public override void Close()
	{
	}
	
	private void OnGetRanking()
	{
		classementJoueurNomTransform.GetComponent<TextMesh>().text = Player.nom;
		classementJoueurNomTransform.renderer.material.color = ClassementGeneralMenu.nomPrenomColor;
		classementJoueurPrenomTransform.GetComponent<TextMesh>().text = Player.prenom;
		classementJoueurPrenomTransform.renderer.material.color = ClassementGeneralMenu.nomPrenomColor;
		// Entry 0 holds the player's own rank and score, so the list must hold at least this
		// entry.
		classementJoueurPositionTransform.GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[0])["rank"].ToString();
		classementJoueurPositionTransform.renderer.material.color = ClassementGeneralMenu.positionColor;
		classementJoueurScoreTransform.GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[0])["score"].ToString();
		classementJoueurPhotoTransform.renderer.material.mainTexture = Player.picture;
		
		int cpt;
		
		// Fills at most five rows, row cpt taking entry cpt + 1; with 3 friends (Count 4), rows 0
		// to 2 are filled and the next loop hides rows 3 and 4.
		for (cpt = 0; cpt < Datas.RankingAmis.Count - 1 && cpt < 5; cpt++)
		{
			arrayElemRanking[cpt].SetActive(true);
			arrayElemRanking[cpt].transform.position = scrollPane.transform.position + new Vector3(0, -100 * cpt, 0);
			arrayElemRanking[cpt].transform.Find("NomJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[cpt + 1])["last_name"].ToString();
			arrayElemRanking[cpt].transform.Find("NomJoueur").renderer.material.color = ClassementGeneralMenu.nomPrenomColor;
			arrayElemRanking[cpt].transform.Find("PrenomJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[cpt + 1])["first_name"].ToString();
			arrayElemRanking[cpt].transform.Find("PrenomJoueur").renderer.material.color = ClassementGeneralMenu.nomPrenomColor;
			arrayElemRanking[cpt].transform.Find("PositionJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[cpt + 1])["rank"].ToString();
			arrayElemRanking[cpt].transform.Find("PositionJoueur").renderer.material.color = ClassementGeneralMenu.positionColor;
			arrayElemRanking[cpt].transform.Find("ScoreJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[cpt + 1])["score"].ToString();
			// Entries without a picture clear the photo, so a row keeps no texture from an earlier
			// ranking.
			if(((Hashtable)Datas.RankingAmis[cpt + 1]).ContainsKey("picture"))
				arrayElemRanking[cpt].transform.Find("PhotoJoueur").renderer.material.mainTexture = ((Hashtable)Datas.RankingAmis[cpt + 1])["picture"] as Texture2D;
			else
				arrayElemRanking[cpt].transform.Find("PhotoJoueur").renderer.material.mainTexture = null;
		}
		
		for (; cpt < 5; cpt++)
		{
			arrayElemRanking[cpt].SetActive(false);
		}
		
		// The bar appears only when there are more friends than rows; for example, Count 7 means
		// six friends for five rows.
		scrollBar.SetActive(Datas.RankingAmis.Count > 6);
		
		idScroll = 0;
		
		// Puts the cursor back at the ScrollScript's maximum position, along with the reset of
		// idScroll.
		scrollBar.transform.position = new Vector3(scrollBar.transform.position.x, scrollBar.GetComponent<ScrollScript>().GetPostionMax(), scrollBar.transform.position.z);
	}
	
	private void OnClickRetour()
	{
		SoundManager.PlaySound(112);
		MenuManager.ChangeMenu("CLASSEMENT_MENU");
	}
	
	private void OnClickInviteFriends()
	{
		SoundManager.PlaySound(IdSons.BUTTON2);
		// Any language other than "fr" gets the English message.
		if (Player.langue == "fr")
			Utils.InviteFriends("78 Laps", "Teste tes connaissances en Formule 1 et rejoins moi sur le jeu 78 Laps !");
		else Utils.InviteFriends("78 Laps", "Test your knowledges in Formula One and join me on the 78 Laps game!");
	}
	
	/// <summary>
	/// percentPosition is used as a vertical offset in world units, not as a fraction. Its range is
	/// set just below to 0 through (Count - 6) * 100, so with nine friends (Count 10) it runs to
	/// 400, which brings the ninth friend into the fifth row.
	/// </summary>
	private void OnUpdateScroll(float percentPosition)
	{
		scrollBar.GetComponent<ScrollScript>().SetPostionMin(0);
		scrollBar.GetComponent<ScrollScript>().SetPostionMax((Datas.RankingAmis.Count - 6) * 100);
		for(int i = 0; i < arrayElemRanking.Count; i++)
		{
			arrayElemRanking[i].transform.position = new Vector3(arrayElemRanking[i].transform.position.x, scrollPane.transform.position.y + percentPosition - (idScroll + i) * 100, arrayElemRanking[i].transform.position.z);
		}
		
		// Recycles rows that have moved more than 99 units above the pane to the bottom. With
		// idScroll 0 and an offset of 120, row 0 sits at +120, so it is refilled with friend 5
		// (entry 6), idScroll becomes 1, and the row is placed at 120 - 500 = -380.
		while(arrayElemRanking[0].transform.position.y - scrollPane.transform.position.y > 99)
		{
			GameObject objTmp = arrayElemRanking[0];
			arrayElemRanking.RemoveAt(0);
			arrayElemRanking.Add(objTmp);
			// The new bottom slot is idScroll + 5, counted before idScroll is increased; it is
			// clamped so that index id + 1 stays inside the list.
			int id = idScroll + arrayElemRanking.Count;
			if(id >= Datas.RankingAmis.Count - 1)
				id = Datas.RankingAmis.Count - 2;
			objTmp.transform.Find("NomJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[id + 1])["last_name"].ToString();
			objTmp.transform.Find("NomJoueur").renderer.material.color = ClassementGeneralMenu.nomPrenomColor;			
			objTmp.transform.Find("PrenomJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[id + 1])["first_name"].ToString();
			objTmp.transform.Find("PrenomJoueur").renderer.material.color = ClassementGeneralMenu.nomPrenomColor;
			objTmp.transform.Find("PositionJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[id + 1])["rank"].ToString();
			objTmp.transform.Find("PositionJoueur").renderer.material.color = ClassementGeneralMenu.positionColor;
			objTmp.transform.Find("ScoreJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[id + 1])["score"].ToString();
			
			if(((Hashtable)Datas.RankingAmis[id + 1]).ContainsKey("picture"))
				objTmp.transform.Find("PhotoJoueur").renderer.material.mainTexture = ((Hashtable)Datas.RankingAmis[id + 1])["picture"] as Texture2D;
			else
				objTmp.transform.Find("PhotoJoueur").renderer.material.mainTexture = null;
			
			idScroll++;
			objTmp.transform.position = new Vector3(objTmp.transform.position.x, scrollPane.transform.position.y + percentPosition - (idScroll + arrayElemRanking.Count - 1) * 100, objTmp.transform.position.z);
		}
		
		// The reverse case: while the bottom row is more than 400 units below the pane, it moves
		// to the front and takes the friend just above the current top row.
		while(arrayElemRanking[arrayElemRanking.Count - 1].transform.position.y - scrollPane.transform.position.y < - 400)
		{
			GameObject objTmp = arrayElemRanking[arrayElemRanking.Count - 1];	
			arrayElemRanking.RemoveAt(arrayElemRanking.Count - 1);
			arrayElemRanking.Insert(0, objTmp);
			// Clamped at 0 so that the entry index never falls below 1, the first friend.
			int id = idScroll - 1;
			if(id < 0)
				id = 0;			
			objTmp.transform.Find("NomJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[id + 1])["last_name"].ToString();
			objTmp.transform.Find("NomJoueur").renderer.material.color = ClassementGeneralMenu.nomPrenomColor;	
			objTmp.transform.Find("PrenomJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[id + 1])["first_name"].ToString();
			objTmp.transform.Find("PrenomJoueur").renderer.material.color = ClassementGeneralMenu.nomPrenomColor;
			objTmp.transform.Find("PositionJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[id + 1])["rank"].ToString();
			objTmp.transform.Find("PositionJoueur").renderer.material.color = ClassementGeneralMenu.positionColor;
			objTmp.transform.Find("ScoreJoueur").GetComponent<TextMesh>().text = ((Hashtable)Datas.RankingAmis[id + 1])["score"].ToString();
			
			if(((Hashtable)Datas.RankingAmis[id + 1]).ContainsKey("picture"))
				objTmp.transform.Find("PhotoJoueur").renderer.material.mainTexture = ((Hashtable)Datas.RankingAmis[id + 1])["picture"] as Texture2D;
			else
				objTmp.transform.Find("PhotoJoueur").renderer.material.mainTexture = null;
			
			idScroll--;
			// Placed after the decrement, so the row lands at the new top slot idScroll.
			objTmp.transform.position = new Vector3(objTmp.transform.position.x, scrollPane.transform.position.y + percentPosition - idScroll * 100, objTmp.transform.position.z);
		}
	}
	
	/// <summary>
	/// Updates only the photos of the rows, pairing row i with entry idScroll + i + 1; this relies
	/// on the list order that OnUpdateScroll keeps.
	/// </summary>
	private void OnLoadFBPictures()
	{
		for (int i = 0; idScroll + i + 1 < Datas.RankingAmis.Count && i < 5; i++)
		{
			if(((Hashtable)Datas.RankingAmis[idScroll + i + 1]).ContainsKey("picture"))
				arrayElemRanking[i].transform.Find("PhotoJoueur").renderer.material.mainTexture = ((Hashtable)Datas.RankingAmis[idScroll + i + 1])["picture"] as Texture2D;
			else
				arrayElemRanking[i].transform.Find("PhotoJoueur").renderer.material.mainTexture = null;
		}
	}
}
