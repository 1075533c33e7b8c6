/*
 * Shows the player's friends as one scrolling list: a header, the friends who play, a second
 * header, then the friends who don't. Awake builds a fixed pool of eleven rows and registers
 * static callbacks on OnlineManager. Open requests the friend list, and OnGetAmis then flattens it
 * into amis, with null entries marking the headers, and fills the rows. OnUpdateScroll moves the
 * rows and recycles any row that leaves the view, keeping idScroll as the index of the entry shown
 * in the first row. OnLoadFBPictures and OnCreateChallenge react to later server replies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListeAmisDefiMenu : Menu
{
	public TextMesh headerTitle;
	private static GameObject scrollPane;
	private static GameObject scrollBar;
	public GameObject prefabAmiBar;
	/// <summary>
	/// Pool of row objects, kept in display order, so the row at list position i always shows
	/// amis[idScroll + i].
	/// </summary>
	private static List<GameObject> arrayElemAmis;
	/// <summary>
	/// Index in amis of the entry shown by the first pooled row. The recycling loops in
	/// OnUpdateScroll are the only code that moves it off zero.
	/// </summary>
	private static int idScroll;
	
	/// <summary>
	/// Flat list of entries, each either a friend Hashtable or null for a section header. Rows are
	/// filled from this list, never straight from Player.
	/// </summary>
	private static ArrayList amis = new ArrayList();
	
	// Textes
	private static string defierText = "défier";
	/// <summary>
	/// These label strings are static and get overwritten by SetLocalisationEN. Rows take them only
	/// when they are filled, so a row already on screen keeps its old text until it is refilled.
	/// </summary>
	private static string inviterText = "inviter";
	private static string victoireText = "victoire(s)";
	private static string defaitesText = "défaite(s)";
	private static string amisJouentText = "amis qui jouent à 78 laps";
	private static string amisJouentPasText = "amis qui ne jouent pas encore";
	
	private void Awake()
	{
		this.headerTitle.text = "amis facebook";
		arrayElemAmis = new List<GameObject>();
		this.transform.Find("BoutonRetour").GetComponent<BoutonScript>().onClick = OnClickRetour;
		// The handlers are static and the state they use is static too, so the callbacks work
		// without a reference to this instance. The shared state assumes there is only one live
		// menu.
		OnlineManager.onGetAmisResponse = OnGetAmis;
		OnlineManager.onLoadFBPictureAmiResponse = OnLoadFBPictures;
		scrollPane = transform.Find("ScrollPane").gameObject;
		scrollBar = transform.Find("ScrollBarCursor").gameObject;
		scrollBar.GetComponent<ScrollScript>().updateScroll = OnUpdateScroll;
		scrollBar.SetActive(false);
		// Eleven rows spaced 90 units apart. The rest of the code hardcodes both values (11 and
		// 90), so the pool size and spacing must change together everywhere.
		for(int i=0 ; i < 11 ; ++i)
		{
			GameObject go = Instantiate(this.prefabAmiBar, scrollPane.transform.position + new Vector3(0,-90*i,0), Quaternion.identity) as GameObject;
			go.transform.parent = scrollPane.transform;
			arrayElemAmis.Add(go);
			go.SetActive(false);
		}
		
		OnlineManager.onCreateChallengeResponse = OnCreateChallenge;
	}
	
	public override void SetLocalisationEN() {
		headerTitle.text = "facebook friends";
		defierText = "challenge";
		inviterText = "invite";
		victoireText = "win(s)";
		defaitesText = "defeat(s)";
		amisJouentText = "friends who play to 78 Laps";
		amisJouentPasText = "friends who don't yet play";	
	}
			
	public override void Open()
	{
		OnlineManager.GetAmis();
		// Records this menu as the return target for the versus screen before any challenge can
		// open it.
		VersusDefiMenu.MODE_RETOUR = "LISTE_AMIS_DEFI_MENU";
	}
	
	public override void Close()
	{
		
	}
	
	/// <summary>
	/// Rebuilds the list from Player.amisJoue and Player.amisExt. Open sets this off by calling
	/// OnlineManager.GetAmis, which responds through this callback.
	/// </summary>
	private static void OnGetAmis()
	{
		amis.Clear();
		
		// The null at index 0 heads the players section, and the second null, at index
		// amisJoue.Count + 1, heads the non-players section.
		amis.Add(null);
		amis.AddRange(Player.amisJoue);
		amis.Add(null);
		amis.AddRange(Player.amisExt);
		
		foreach(Hashtable ami in amis)
		{
			if(ami != null)
			{
				// A friend's challenge button is enabled only when Utils.DansDefiEnCours returns
				// false for their id.
				ami.Add("active", !Utils.DansDefiEnCours(ami["id_fb"].ToString()));
			}
		}
		
		int i;
		for(i=0 ; i < amis.Count && i < 11 ; ++i)
		{
			arrayElemAmis[i].SetActive(true);
			arrayElemAmis[i].transform.position = scrollPane.transform.position + new Vector3(0,-90*i,0);
			if(amis[i] != null)
			{
				arrayElemAmis[i].transform.Find("TextBar").gameObject.SetActive(false);
				arrayElemAmis[i].transform.Find("Ami").gameObject.SetActive(true);
				arrayElemAmis[i].transform.Find("Ami").GetComponent<AmiBarScript>().Initialize(((Hashtable) amis[i])["id_fb"].ToString(), ((Hashtable) amis[i])["first_name"].ToString(), ((Hashtable) amis[i])["last_name"].ToString());
				
				if(((Hashtable) amis[i]).ContainsKey("picture"))
					arrayElemAmis[i].transform.Find("Ami").GetComponent<AmiBarScript>().SetPicture(((Hashtable) amis[i])["picture"] as Texture2D);
				else
					arrayElemAmis[i].transform.Find("Ami").GetComponent<AmiBarScript>().SetPicture(null);
				
				// Players sit at indices 1 to amisJoue.Count. With 3 players, indices 1, 2 and 3
				// get the win/loss text and the challenge label, and index 5 onward get the invite
				// label.
				if(i <= Player.amisJoue.Count)
				{
					arrayElemAmis[i].transform.Find("Ami").Find("VictoireText").gameObject.SetActive(true);
					arrayElemAmis[i].transform.Find("Ami").Find("VictoireText").GetComponent<TextMesh>().text = ((Hashtable) amis[i])["victory"] +" "+ victoireText +" / "+ ((Hashtable) amis[i])["defeat"] +" "+ defaitesText;
					arrayElemAmis[i].transform.Find("Ami").Find("DefiText").GetComponent<TextMesh>().text = defierText;
				}
				else
				{
					arrayElemAmis[i].transform.Find("Ami").Find("VictoireText").gameObject.SetActive(false);
					arrayElemAmis[i].transform.Find("Ami").Find("DefiText").GetComponent<TextMesh>().text = inviterText;
				}
				arrayElemAmis[i].transform.Find("Ami").GetComponent<AmiBarScript>().SetDefiActive((bool) ((Hashtable) amis[i])["active"], (i <= Player.amisJoue.Count));
			}
			else
			{
				arrayElemAmis[i].transform.Find("TextBar").gameObject.SetActive(true);
				// The only null at index 0 is the first header, so any null past it must be the
				// non-players header.
				if(i > 0)
					arrayElemAmis[i].transform.Find("TextBar").Find("TitleText").GetComponent<TextMesh>().text = amisJouentPasText;
				else
					arrayElemAmis[i].transform.Find("TextBar").Find("TitleText").GetComponent<TextMesh>().text = amisJouentText;
				arrayElemAmis[i].transform.Find("Ami").gameObject.SetActive(false);
			}
		}
		// Rows beyond the end of a short list are hidden, so they don't show data left over from
		// an earlier fill.
		for(; i < 11 ; ++i)
		{
			arrayElemAmis[i].SetActive(false);
		}
		
		// The scroll bar is only needed when there are more than nine entries. Scrolling always
		// restarts with idScroll at 0.
		scrollBar.SetActive(amis.Count > 9);
		idScroll = 0;
		scrollBar.transform.position = new Vector3(scrollBar.transform.position.x, scrollBar.GetComponent<ScrollScript>().GetPostionMax(), scrollBar.transform.position.z);
	}
	
	private static void OnClickRetour()
	{
		SoundManager.PlaySound(112);
		MenuManager.ChangeMenu("MULTI_MAIN_MENU");
	}
	
	/// <summary>
	/// percentPosition acts as a world-unit offset here, bounded by the min and max set just below.
	/// With 20 entries the maximum is (20 - 9) * 90 = 990.
	/// </summary>
	private static void OnUpdateScroll(float percentPosition)
	{
		scrollBar.GetComponent<ScrollScript>().SetPostionMin(0);
		scrollBar.GetComponent<ScrollScript>().SetPostionMax((amis.Count-9)*90);
		
		for(int i = 0 ; i < arrayElemAmis.Count ; ++i)
		{
			// Each row is placed by its absolute entry index (idScroll + i), not by where it was
			// in the previous frame.
			arrayElemAmis[i].transform.position = new Vector3(arrayElemAmis[i].transform.position.x, scrollPane.transform.position.y + percentPosition - (idScroll+i)*90, arrayElemAmis[i].transform.position.z);
		}
		
		// When the top row is more than one row-height above the pane, it moves to the bottom of
		// the pool. Example: with offset 200 and idScroll 0, the top row sits at +200, so it is
		// recycled; the next row sits at +110, so it is recycled too; the row after that sits at
		// +20, which ends the loop with idScroll at 2.
		while(arrayElemAmis[0].transform.position.y - scrollPane.transform.position.y > 90)
		{
			GameObject tmp = arrayElemAmis[0];
			arrayElemAmis.RemoveAt(0);
			arrayElemAmis.Add(tmp);
			// Before the increment, the rows show idScroll through idScroll + 10, so the recycled
			// row takes idScroll + 11. The index is clamped so it stays inside amis near the end.
			int idPano = idScroll+arrayElemAmis.Count;
			if(idPano >= amis.Count)
				idPano = amis.Count-1;
			if(amis[idPano] != null)
			{
				tmp.transform.Find("TextBar").gameObject.SetActive(false);
				tmp.transform.Find("Ami").gameObject.SetActive(true);
				tmp.transform.Find("Ami").GetComponent<AmiBarScript>().Initialize(((Hashtable) amis[idPano])["id_fb"].ToString(), ((Hashtable) amis[idPano])["first_name"].ToString(), ((Hashtable) amis[idPano])["last_name"].ToString());
				
				if(((Hashtable) amis[idPano]).ContainsKey("picture"))
					tmp.transform.Find("Ami").GetComponent<AmiBarScript>().SetPicture(((Hashtable) amis[idPano])["picture"] as Texture2D);
				else
					tmp.transform.Find("Ami").GetComponent<AmiBarScript>().SetPicture(null);
				
				if(idPano <= Player.amisJoue.Count)
				{
					tmp.transform.Find("Ami").Find("VictoireText").gameObject.SetActive(true);
					tmp.transform.Find("Ami").Find("VictoireText").GetComponent<TextMesh>().text = ((Hashtable) amis[idPano])["victory"] +" "+ victoireText +" / "+ ((Hashtable) amis[idPano])["defeat"] +" "+ defaitesText;
					tmp.transform.Find("Ami").Find("DefiText").GetComponent<TextMesh>().text = defierText;
				}
				else
				{
					tmp.transform.Find("Ami").Find("VictoireText").gameObject.SetActive(false);
					tmp.transform.Find("Ami").Find("DefiText").GetComponent<TextMesh>().text = inviterText;
				}
				tmp.transform.Find("Ami").GetComponent<AmiBarScript>().SetDefiActive((bool) ((Hashtable) amis[idPano])["active"], (idPano <= Player.amisJoue.Count));
			}
			else
			{
				tmp.transform.Find("TextBar").gameObject.SetActive(true);
				if(idPano > 0)
					tmp.transform.Find("TextBar").Find("TitleText").GetComponent<TextMesh>().text = amisJouentPasText;
				else
					tmp.transform.Find("TextBar").Find("TitleText").GetComponent<TextMesh>().text = amisJouentText;
				tmp.transform.Find("Ami").gameObject.SetActive(false);
			}
			idScroll +=1;
			
			tmp.transform.position = new Vector3(tmp.transform.position.x, scrollPane.transform.position.y + percentPosition - (idScroll+arrayElemAmis.Count-1)*90, tmp.transform.position.z);
		}
		
		// This is the mirror case. When the bottom row falls more than ten row-heights below the
		// pane, it moves to the front and takes entry idScroll - 1, clamped at 0.
		while(arrayElemAmis[arrayElemAmis.Count-1].transform.position.y - scrollPane.transform.position.y < -90*10)
		{
			GameObject tmp = arrayElemAmis[arrayElemAmis.Count-1];
			arrayElemAmis.RemoveAt(arrayElemAmis.Count-1);
			arrayElemAmis.Insert(0, tmp);
			int idPano = idScroll-1;
			if(idPano < 0)
				idPano = 0;
			if(amis[idPano] != null)
			{
				tmp.transform.Find("TextBar").gameObject.SetActive(false);
				tmp.transform.Find("Ami").gameObject.SetActive(true);
				tmp.transform.Find("Ami").GetComponent<AmiBarScript>().Initialize(((Hashtable) amis[idPano])["id_fb"].ToString(), ((Hashtable) amis[idPano])["first_name"].ToString(), ((Hashtable) amis[idPano])["last_name"].ToString());
				
				if(((Hashtable) amis[idPano]).ContainsKey("picture"))
					tmp.transform.Find("Ami").GetComponent<AmiBarScript>().SetPicture(((Hashtable) amis[idPano])["picture"] as Texture2D);
				else
					tmp.transform.Find("Ami").GetComponent<AmiBarScript>().SetPicture(null);
				
				if(idPano <= Player.amisJoue.Count)
				{
					tmp.transform.Find("Ami").Find("VictoireText").gameObject.SetActive(true);
					tmp.transform.Find("Ami").Find("VictoireText").GetComponent<TextMesh>().text = ((Hashtable) amis[idPano])["victory"] +" "+ victoireText +" / "+ ((Hashtable) amis[idPano])["defeat"] +" "+ defaitesText;
					tmp.transform.Find("Ami").Find("DefiText").GetComponent<TextMesh>().text = defierText;
				}
				else
				{
					tmp.transform.Find("Ami").Find("VictoireText").gameObject.SetActive(false);
					tmp.transform.Find("Ami").Find("DefiText").GetComponent<TextMesh>().text = inviterText;
				}
				tmp.transform.Find("Ami").GetComponent<AmiBarScript>().SetDefiActive((bool) ((Hashtable) amis[idPano])["active"], (idPano <= Player.amisJoue.Count));
			}
			else
			{
				tmp.transform.Find("TextBar").gameObject.SetActive(true);
				if(idPano > 0)
					tmp.transform.Find("TextBar").Find("TitleText").GetComponent<TextMesh>().text = amisJouentPasText;
				else
					tmp.transform.Find("TextBar").Find("TitleText").GetComponent<TextMesh>().text = amisJouentText;
				tmp.transform.Find("Ami").gameObject.SetActive(false);
			}
			idScroll -=1;
			
			tmp.transform.position = new Vector3(tmp.transform.position.x, scrollPane.transform.position.y + percentPosition - idScroll*90, tmp.transform.position.z);
		}
	}
	
	/// <summary>
	/// Refreshes the pictures of the visible rows once the pictures arrive. It relies on row i
	/// showing amis[idScroll + i], which the recycling keeps true.
	/// </summary>
	private static void OnLoadFBPictures()
	{
		for(int i = 0 ; idScroll+i < amis.Count && i < 11; ++i)
		{
			if(amis[idScroll+i] != null)
			{
				if(((Hashtable) amis[idScroll+i]).ContainsKey("picture"))
					arrayElemAmis[i].transform.Find("Ami").GetComponent<AmiBarScript>().SetPicture(((Hashtable) amis[idScroll+i])["picture"] as Texture2D);
				else
					arrayElemAmis[i].transform.Find("Ami").GetComponent<AmiBarScript>().SetPicture(null);
			}
		}
	}
	
	/// <summary>
	/// Registered in Awake. It opens the versus screen when the server confirms that a challenge
	/// was created.
	/// </summary>
	private static void OnCreateChallenge()
	{
		MenuManager.ChangeMenu("VERSUS_DEFI_MENU");		
	}
}
