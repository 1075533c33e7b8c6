/*
 * Shows the general leaderboard: the player's own line at the top and a scrolling list of other
 * entries below it. Open requests the ranking, and OnlineManager calls OnGetRanking (and
 * OnLoadFBPictures when photos arrive) through the static delegates set in Awake. Entry 0 of
 * Datas.RankingGeneral fills the player's line, and entries 1 onward fill the list. The list
 * reuses a pool of eight bars: OnUpdateScroll moves them with the scroll cursor and moves any bar
 * that leaves the view to the opposite end, with idScroll holding the first list entry shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClassementGeneralMenu : Menu
{
    public TextMesh headerTitle;

    private GameObject scrollPane;
    private GameObject scrollBar;
    public GameObject prefabRankingBar;
    /// <summary>
    /// The pooled bars in display order, top to bottom; OnUpdateScroll rotates this list so index 0
    /// stays the topmost bar.
    /// </summary>
    private List<GameObject> arrayElemRanking;
    /// <summary>
    /// Offset of the top pooled bar: pool index cpt shows Datas.RankingGeneral[idScroll + cpt + 1],
    /// and the +1 skips the player's own entry 0.
    /// </summary>
    private int idScroll;

    private Transform classementJoueurNomTransform;
    private Transform classementJoueurPrenomTransform;
    private Transform classementJoueurPositionTransform;
    private Transform classementJoueurScoreTransform;
    private Transform classementJoueurPhotoTransform;

    public static Color positionColor = new Color(1, 1, 1, 1);
    public static Color nomPrenomColor = new Color(1, 1, 1, 1);

    void Awake()
    {
        this.arrayElemRanking = new List<GameObject>();

        this.headerTitle.text = "classement général";

        this.transform.Find("BoutonRetour").GetComponent<BoutonScript>().onClick = this.OnClickRetour;

        this.scrollBar = this.transform.Find("ScrollBarCursor").gameObject;
        this.scrollBar.GetComponent<ScrollScript>().updateScroll = this.OnUpdateScroll;
        this.scrollBar.SetActive(false);

        this.scrollPane = this.transform.Find("ScrollPane").gameObject;

        // Plain assignment replaces any handler already stored in these static callbacks.
        OnlineManager.onGetRankingGeneralResponse = this.OnGetRanking;
        OnlineManager.onLoadFBPictureGeneralResponse = this.OnLoadFBPictures;

        // Bars are stacked 100 units apart below the pane and start hidden; OnGetRanking shows
        // only as many as there are entries.
        for (int cpt = 0; cpt < 8; cpt++)
        {
            GameObject instance = Instantiate(this.prefabRankingBar.gameObject, this.scrollPane.transform.position + new Vector3(0, -100 * cpt, 0), Quaternion.identity) as GameObject;
            instance.transform.parent = this.scrollPane.transform;
            arrayElemRanking.Add(instance);
            instance.SetActive(false);
        }

        Transform classementJoueurTransform = this.transform.Find("ClassementJoueur");
        this.classementJoueurNomTransform = classementJoueurTransform.Find("NomJoueur");
        this.classementJoueurPrenomTransform = classementJoueurTransform.Find("PrenomJoueur");
        this.classementJoueurPositionTransform = classementJoueurTransform.Find("PositionJoueur");
        this.classementJoueurScoreTransform = classementJoueurTransform.Find("ScoreJoueur");
        this.classementJoueurPhotoTransform = classementJoueurTransform.Find("PhotoJoueur");
    }

    public override void SetLocalisationEN()
    {
        this.headerTitle.text = "general ranking";
    }

    public override void Open()
    {
        OnlineManager.GetRankingGeneral();
    }

    public override void Close()
    {

    }

    /// <summary>
    /// Fills the player's line from Player plus the rank and score of entry 0, then fills up to
    /// eight bars from entries 1 onward and resets the scroll state.
    /// </summary>
    void OnGetRanking()
    {
        //get player ranking
        this.classementJoueurNomTransform.GetComponent<TextMesh>().text = Player.nom;
        this.classementJoueurNomTransform.renderer.material.color = nomPrenomColor;
        this.classementJoueurPrenomTransform.GetComponent<TextMesh>().text = Player.prenom;
        this.classementJoueurPrenomTransform.renderer.material.color = nomPrenomColor;
        this.classementJoueurPositionTransform.GetComponent<TextMesh>().text = (Datas.RankingGeneral[0] as Hashtable)["rank"].ToString();
        this.classementJoueurPositionTransform.renderer.material.color = positionColor;
        this.classementJoueurScoreTransform.GetComponent<TextMesh>().text = (Datas.RankingGeneral[0] as Hashtable)["score"].ToString();
        this.classementJoueurPhotoTransform.renderer.material.mainTexture = Player.picture;

        int cpt = 0;
        // Count - 1 leaves out entry 0. Example: 5 entries fill bars 0 to 3 from entries 1 to 4.
        for (; cpt < Datas.RankingGeneral.Count - 1 && cpt < 8; cpt++)
        {
            arrayElemRanking[cpt].SetActive(true);
            arrayElemRanking[cpt].transform.position = this.scrollPane.transform.position + new Vector3(0, -100 * cpt, 0);
            arrayElemRanking[cpt].transform.Find("NomJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[cpt + 1] as Hashtable)["last_name"].ToString();
            arrayElemRanking[cpt].transform.Find("NomJoueur").renderer.material.color = nomPrenomColor;
            arrayElemRanking[cpt].transform.Find("PrenomJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[cpt + 1] as Hashtable)["first_name"].ToString();
            arrayElemRanking[cpt].transform.Find("PrenomJoueur").renderer.material.color = nomPrenomColor;
            arrayElemRanking[cpt].transform.Find("PositionJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[cpt + 1] as Hashtable)["rank"].ToString();
            arrayElemRanking[cpt].transform.Find("PositionJoueur").renderer.material.color = positionColor;
            arrayElemRanking[cpt].transform.Find("ScoreJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[cpt + 1] as Hashtable)["score"].ToString();
            // Clearing the texture when there is no picture keeps a reused bar from showing an
            // earlier photo.
            if ((Datas.RankingGeneral[cpt + 1] as Hashtable).ContainsKey("picture"))
            {
                arrayElemRanking[cpt].transform.Find("PhotoJoueur").renderer.material.mainTexture = (Datas.RankingGeneral[cpt + 1] as Hashtable)["picture"] as Texture2D;
            }
            else
            {
                arrayElemRanking[cpt].transform.Find("PhotoJoueur").renderer.material.mainTexture = null;
            }
        }

        // cpt carries on from the first loop, so only bars with no entry are hidden.
        for (; cpt < 8; cpt++)
        {
            arrayElemRanking[cpt].SetActive(false);
        }

        // The cursor appears only when Count is above 7, that is, seven or more entries besides
        // entry 0. idScroll returns to 0 to match the refill above, which starts at entry 1.
        this.scrollBar.SetActive(Datas.RankingGeneral.Count > 7);
        idScroll = 0;
        this.scrollBar.transform.position = new Vector3(this.scrollBar.transform.position.x, this.scrollBar.GetComponent<ScrollScript>().GetPostionMax(), this.scrollBar.transform.position.z);
    }

    void OnClickRetour()
    {
        SoundManager.PlaySound(112);
        MenuManager.ChangeMenu("CLASSEMENT_MENU");
    }

    /// <summary>
    /// Called by ScrollScript, and percentPosition is added straight to each bar's y. Resets the
    /// scroll bounds on every call, lays the bars out from the offset, then moves bars across the
    /// edges of the view.
    /// </summary>
    void OnUpdateScroll(float percentPosition)
    {
        this.scrollBar.GetComponent<ScrollScript>().SetPostionMin(0);
        // Example: 20 entries give a maximum of (20 - 7) * 100 = 1300.
        this.scrollBar.GetComponent<ScrollScript>().SetPostionMax((Datas.RankingGeneral.Count - 7) * 100);

        for (int cpt = 0; cpt < arrayElemRanking.Count; cpt++)
        {
            // Bar cpt sits (idScroll + cpt) * 100 below the pane, raised by the offset. Example:
            // offset 150 and idScroll 0 put bar 0 at 150 above and bar 1 at 50 above.
            arrayElemRanking[cpt].transform.position = new Vector3(arrayElemRanking[cpt].transform.position.x, this.scrollPane.transform.position.y + percentPosition - (idScroll + cpt) * 100, arrayElemRanking[cpt].transform.position.z);
        }

        // A top bar more than 99 above the pane has left the view, so it moves to the end and
        // takes the entry after the last one shown. Example, offset 150: index 0 + 8 = 8 shows
        // entry 9, idScroll becomes 1, and the bar lands at 150 - 800 = -650. The new top bar sits
        // at 50, which ends the loop.
        while ((arrayElemRanking[0].transform.position.y - this.scrollPane.transform.position.y) > 99)
        {
            //Scroll down
            GameObject friendElem = arrayElemRanking[0];
            arrayElemRanking.RemoveAt(0);
            arrayElemRanking.Add(friendElem);

            int index = idScroll + arrayElemRanking.Count;
            // Past the end of the data the bar is hidden, and index is clamped to Count - 2 so the
            // reads below stay inside the list.
            if (index >= Datas.RankingGeneral.Count - 1)
            {
                index = Datas.RankingGeneral.Count - 2;
                friendElem.SetActive(false);
            }
            else
            {
                friendElem.SetActive(true);
            }

            friendElem.transform.Find("NomJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[index + 1] as Hashtable)["last_name"].ToString();
            friendElem.transform.Find("NomJoueur").renderer.material.color = nomPrenomColor;
            friendElem.transform.Find("PrenomJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[index + 1] as Hashtable)["first_name"].ToString();
            friendElem.transform.Find("PrenomJoueur").renderer.material.color = nomPrenomColor;
            friendElem.transform.Find("PositionJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[index + 1] as Hashtable)["rank"].ToString();
            friendElem.transform.Find("PositionJoueur").renderer.material.color = positionColor;
            friendElem.transform.Find("ScoreJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[index + 1] as Hashtable)["score"].ToString();
            if ((Datas.RankingGeneral[index + 1] as Hashtable).ContainsKey("picture"))
            {
                friendElem.transform.Find("PhotoJoueur").renderer.material.mainTexture = (Datas.RankingGeneral[index + 1] as Hashtable)["picture"] as Texture2D;
            }
            else
            {
                friendElem.transform.Find("PhotoJoueur").renderer.material.mainTexture = null;
            }               
          
            // idScroll rises before placement, so the moved bar takes the last slot, (idScroll +
            // 7) * 100 below.
            idScroll++;
            friendElem.transform.position = new Vector3(friendElem.transform.position.x, this.scrollPane.transform.position.y + percentPosition - (idScroll + this.arrayElemRanking.Count - 1) * 100, friendElem.transform.position.z);
        }

        // Mirror case: a bottom bar more than 700 below moves to the front and takes the entry
        // before the top one. Example: going back to offset 0 after the step above puts the last
        // bar at -800. It moves to the front with index 0 (entry 1), and idScroll returns to 0.
        while ((arrayElemRanking[arrayElemRanking.Count - 1].transform.position.y - this.scrollPane.transform.position.y) < -700)
        {
            //Scroll Up
            GameObject friendElem = arrayElemRanking[arrayElemRanking.Count - 1];
            arrayElemRanking.RemoveAt(arrayElemRanking.Count - 1);
            arrayElemRanking.Insert(0, friendElem);

            int index = idScroll - 1;
            // Before the start of the list the bar is hidden, and index is clamped to 0 so the
            // reads stay in range.
            if (index < 0)
            {
                index = 0;
                friendElem.SetActive(false);
            }
            else
            {
                friendElem.SetActive(true);
            }
            friendElem.transform.Find("NomJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[index + 1] as Hashtable)["last_name"].ToString();
            friendElem.transform.Find("NomJoueur").renderer.material.color = nomPrenomColor;
            friendElem.transform.Find("PrenomJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[index + 1] as Hashtable)["first_name"].ToString();
            friendElem.transform.Find("PrenomJoueur").renderer.material.color = nomPrenomColor;
            friendElem.transform.Find("PositionJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[index + 1] as Hashtable)["rank"].ToString();
            friendElem.transform.Find("PositionJoueur").renderer.material.color = positionColor;
            friendElem.transform.Find("ScoreJoueur").GetComponent<TextMesh>().text = (Datas.RankingGeneral[index + 1] as Hashtable)["score"].ToString();
            if ((Datas.RankingGeneral[index + 1] as Hashtable).ContainsKey("picture"))
            {
                friendElem.transform.Find("PhotoJoueur").renderer.material.mainTexture = (Datas.RankingGeneral[index + 1] as Hashtable)["picture"] as Texture2D;
            }
            else
            {
                friendElem.transform.Find("PhotoJoueur").renderer.material.mainTexture = null;
            }   

            idScroll--;
            friendElem.transform.position = new Vector3(friendElem.transform.position.x, this.scrollPane.transform.position.y + percentPosition - idScroll * 100, friendElem.transform.position.z);
        }
    }

    /// <summary>
    /// Updates only the photo textures of the bars in view, using the same idScroll + cpt + 1
    /// mapping, and leaves text and visibility as they are.
    /// </summary>
    void OnLoadFBPictures()
    {
        for (int cpt = 0; idScroll + cpt + 1 < Datas.RankingGeneral.Count && cpt < 8; cpt++)
        {
            if ((Datas.RankingGeneral[idScroll + cpt + 1] as Hashtable).ContainsKey("picture"))
            {
                arrayElemRanking[cpt].transform.Find("PhotoJoueur").renderer.material.mainTexture = (Datas.RankingGeneral[idScroll + cpt + 1] as Hashtable)["picture"] as Texture2D;
            }
            else
            {
                arrayElemRanking[cpt].transform.Find("PhotoJoueur").renderer.material.mainTexture = null;
            }         
        }
    }




}
