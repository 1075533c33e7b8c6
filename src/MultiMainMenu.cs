/*
 * Builds and scrolls the challenge screen as one flat list with three sections, waiting, sent and
 * ended challenges, each led by a title row and drawn through a pool of nine reusable row objects.
 * Awake creates the pool and registers handlers with OnlineManager. Open requests the challenge
 * lists, and the response reaches OnGetChallenges, which adds active and victory flags to ended
 * challenges before OnUpdateScrollPane rebuilds the data list challengeAttentes and fills the rows
 * from the top. OnUpdateScroll moves the pool as the scroll cursor moves, rotating rows between
 * the top and bottom and refilling the row that moved, while idScroll holds the data index of the
 * first pooled row. The plus buttons on title rows expand or collapse a section and rebuild the
 * list, and the challenge button leads either to the friend list or to a Facebook login flow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Menu subclass. The pool, the pane, the data list and idScroll are static so that static
/// handlers such as OnLoadFBPictures can reach them without an instance.
/// </summary>
public class MultiMainMenu : Menu
{
    /// <summary>
    /// Awake writes the French title here and SetLocalisationEN replaces it, so the English call
    /// has to come after Awake or its title is overwritten.
    /// </summary>
    public TextMesh headerTitle;
    /// <summary>
    /// Label on the challenge button. Only SetLocalisationEN writes to it; no other method here
    /// changes its text.
    /// </summary>
    public TextMesh defierAmiText;
    /// <summary>
    /// Child found by name in Awake. Its click handler is OnClickDefi.
    /// </summary>
    private static Transform boutonDefi;

    /// <summary>
    /// Scroll cursor child. Its ScrollScript reports moves to OnUpdateScroll, and it stays hidden
    /// unless the data list has more than seven entries.
    /// </summary>
    private GameObject scrollBarCursor;

    /// <summary>
    /// Template for one row. Every fill shows exactly one of its children named Defi, Title or
    /// Empty and hides the other two.
    /// </summary>
    public GameObject prefabChallengeAttente;

    /// <summary>
    /// The nine pooled row objects. List order follows data order, so pool entry k is filled from
    /// challengeAttentes[idScroll + k] even after scrolling has rotated the list.
    /// </summary>
    private static List<GameObject> arrayChallengeAttente;
    /// <summary>
    /// Anchor for the list: each row's y is measured downward from this pane's y, in steps of 90
    /// units.
    /// </summary>
    private static GameObject scrollPane;

    /// <summary>
    /// Section title texts, French by default and replaced by SetLocalisationEN. They are read each
    /// time a title row is filled, so a language change shows up at the next fill.
    /// </summary>
    private string enAttenteText = "en attente...";
    private string jouerText = "à vous de jouer";
    private string derniersDefisText = "derniers défis";

    /// <summary>
    /// Data behind the rows. A Hashtable entry is a challenge; a null entry is a section title or
    /// an empty-section placeholder, and the fill code tells these apart only by the entry's index.
    /// </summary>
    static ArrayList challengeAttentes = new ArrayList();
    /// <summary>
    /// Data index shown by the first pooled row. Each rebuild sets it to 0, and OnUpdateScroll
    /// moves it by one for each row it rotates.
    /// </summary>
    static int idScroll = 0;

    /// <summary>
    /// False shows only the first sent challenge. The sent title's plus button toggles it, and Open
    /// resets it.
    /// </summary>
    private static bool sentChallengesOpen = false;
    /// <summary>
    /// False shows at most five ended challenges. The ended title's plus button toggles it, and
    /// Open resets it.
    /// </summary>
    private static bool endChallengesOpen = false;

    /// <summary>
    /// Creates the row pool and wires the buttons and network handlers. It must run before
    /// OnUpdateScrollPane, which indexes all nine pooled rows.
    /// </summary>
    void Awake()
    {
        headerTitle.text = "mode défi";

        arrayChallengeAttente = new List<GameObject>();

        // Transform.Find returns null when no child has this name, and the next line then throws.
        // The same holds for the later lookups by name.
        boutonDefi = transform.Find("BoutonDefi");
        boutonDefi.GetComponent<BoutonScript>().onClick = OnClickDefi;

        scrollBarCursor = transform.Find("ScrollBarCursor").gameObject;
        scrollBarCursor.GetComponent<ScrollScript>().updateScroll = OnUpdateScroll;
        // OnUpdateScrollPane shows the cursor once the list has more than seven entries.
        scrollBarCursor.SetActive(false);

        scrollPane = transform.Find("ScrollPane").gameObject;

        // Places nine rows at y offsets 0, -90, … -720 below the pane. -720 is also the bottom
        // limit OnUpdateScroll uses when it moves a row back to the top.
        for (int i = 0; i < 9; i++)
        {
            GameObject go = Instantiate(prefabChallengeAttente.gameObject, scrollPane.transform.position + new Vector3(0, -90 * i, 0), Quaternion.identity) as GameObject;
            // Parenting keeps the rows under the pane in the hierarchy. Their positions are still
            // written in world space, both here and in the scroll code.
            go.transform.parent = scrollPane.transform;
            arrayChallengeAttente.Add(go);
            // Rows stay inactive until OnUpdateScrollPane knows how many entries there are.
            go.SetActive(false);
        }

        // These are plain assignments, so each one replaces whatever handler OnlineManager held
        // before. OnGetChallenges then runs for every challenge response, including the ones
        // triggered by Open and OnCancelChallenge.
        OnlineManager.onGetChallengesResponse = OnGetChallenges;
        OnlineManager.onLoadFBPictureChallengeResponse = OnLoadFBPictures;
        OnlineManager.onCancelChallengeResponse = OnCancelChallenge;
    }

    /// <summary>
    /// Switches the texts to English. The empty-row messages do not use these fields; the fill code
    /// picks them from Player.langue.
    /// </summary>
    public override void SetLocalisationEN()
    {
        headerTitle.text = "challenges";
        enAttenteText = "sent challenges";
        jouerText = "pending challenges";
        derniersDefisText = "last challenges";
        defierAmiText.text = "challenge\na friend";
    }

    /// <summary>
    /// Collapses both sections and asks for fresh lists. Rows are drawn later, when the response
    /// reaches OnGetChallenges, not in this method.
    /// </summary>
    public override void Open()
    {
        sentChallengesOpen = false;
        endChallengesOpen = false;

        OnlineManager.GetChallenges();

        // Stores this menu's key in VersusDefiMenu.MODE_RETOUR.
        VersusDefiMenu.MODE_RETOUR = "MULTI_MAIN_MENU";
    }

    /// <summary>
    /// Clears the flag that OnClickInviteFriends sets, so it lasts only while this menu is open.
    /// </summary>
    public override void Close()
    {
        Player.inviteNewFriends = false;
    }


    /// <summary>
    /// Response handler for the challenge lists. It tags each ended challenge in place, then
    /// redraws everything.
    /// </summary>
    void OnGetChallenges()
    {
        foreach (Hashtable item in Player.endChallenges)
        {
            // Stores the negation of Utils.DansDefiEnCours for this opponent's id. The fill code
            // passes it to SetDefiActive together with 'victory'.
            item["active"] = !Utils.DansDefiEnCours(item["opponent_id_fb"].ToString());
            // int.Parse throws if either score is missing or not numeric, which stops the loop and
            // skips the redraw.
            int myScore = int.Parse((item["game1"] as Hashtable)["score"].ToString());
            int opponentScore = int.Parse((item["game2"] as Hashtable)["score"].ToString());
            // Compares the two game scores from the side of whichever player field equals 'me'.
            // With player1 'me', game1 score 12 and game2 score 9 give true; with player2 'me',
            // the same scores give false; a tie gives false in both cases.
            item["victory"] = (item["player1"].ToString() == "me" && myScore > opponentScore || item["player2"].ToString() == "me" && myScore < opponentScore);
        }

        // Runs after the tagging so the ended rows are filled with the new flags.
        OnUpdateScrollPane();
    }

    /// <summary>
    /// Rebuilds challengeAttentes and redraws the pool from data index 0. Example with 1 waiting, 2
    /// sent (collapsed) and 0 ended challenges: [title, waiting0, title, sent0, title, null] gives
    /// indices 0 to 5. Because at most two waiting challenges are listed, the later title indices
    /// depend only on whether there are fewer than two.
    /// </summary>
    void OnUpdateScrollPane()
    {
        // Index 0 is always the waiting title.
        challengeAttentes.Clear();
        challengeAttentes.Add(null);
        // Lists up to two waiting challenges. With none, a null placeholder takes index 1.
        if (Player.waitingChallenges.Count > 0)
        {
            challengeAttentes.Add(Player.waitingChallenges[0]);
            if (Player.waitingChallenges.Count > 1)
            {
                challengeAttentes.Add(Player.waitingChallenges[1]);
            }
        }
        else
        {
            challengeAttentes.Add(null);
        }

        // Sent title: index 2 when there are fewer than two waiting challenges, index 3 otherwise.
        challengeAttentes.Add(null);
        if (Player.sentChallenges.Count > 0)
        {
            // Expanded adds every sent challenge; collapsed adds only the first one.
            if (sentChallengesOpen)
            {
                challengeAttentes.AddRange(Player.sentChallenges);
            }
            else
            {
                if (Player.sentChallenges.Count > 0)
                {
                    challengeAttentes.Add(Player.sentChallenges[0]);
                }
            }
        }
        else
        {
            challengeAttentes.Add(null);
        }

        // Ended title. Its index moves with the number of rows the sent section added.
        challengeAttentes.Add(null);
        if (Player.endChallenges.Count > 0)
        {
            if (endChallengesOpen)
            {
                challengeAttentes.AddRange(Player.endChallenges);
            }
            else
            {
                if (Player.endChallenges.Count > 0)
                {
                    // Collapsed shows min(5, count) rows: 8 ended challenges give 5 rows, 3 give
                    // 3.
                    int nb = Mathf.Min(5, Player.endChallenges.Count);
                    challengeAttentes.AddRange(Player.endChallenges.GetRange(0, nb));
                }
            }
        }
        else
        {
            challengeAttentes.Add(null);
        }

        // i is declared outside the loop so the second loop can continue from it and hide the
        // unused rows.
        int i = 0;
        // At most nine entries are drawn here. Entries past the ninth only appear when
        // OnUpdateScroll recycles rows.
        for (; i < challengeAttentes.Count && i < 9; i++)
        {
            arrayChallengeAttente[i].SetActive(true);
            // Positions are reset because earlier scrolling may have moved and rotated the rows;
            // row i goes 90 * i below the pane.
            arrayChallengeAttente[i].transform.position = scrollPane.transform.position + new Vector3(0, -90 * i, 0);

            // A Hashtable entry becomes a challenge row. A null entry becomes a title or a
            // placeholder, chosen by index in the else branch.
            if (challengeAttentes[i] != null)
            {
                arrayChallengeAttente[i].transform.Find("Empty").gameObject.SetActive(false);
                arrayChallengeAttente[i].transform.Find("Title").gameObject.SetActive(false);
                arrayChallengeAttente[i].transform.Find("Defi").gameObject.SetActive(true);

                // With game1 present, its answers, score and series are passed. game2, when
                // present, supplies the opponent's values and sets opponentFinish, and only in
                // that case is iAmBegin read from player1.
                if ((challengeAttentes[i] as Hashtable)["game1"] != null)
                {
                    int opponentScore;
                    int opponentSeries;
                    ArrayList opponentReponses;
                    bool iAmBegin;
                    bool opponentFinish = false;

                    if ((challengeAttentes[i] as Hashtable)["game2"] != null)
                    {
                        opponentScore = int.Parse(((challengeAttentes[i] as Hashtable)["game2"] as Hashtable)["score"].ToString());
                        opponentSeries = int.Parse(((challengeAttentes[i] as Hashtable)["game2"] as Hashtable)["series"].ToString());
                        opponentReponses = ((challengeAttentes[i] as Hashtable)["game2"] as Hashtable)["reponses"] as ArrayList;
                        iAmBegin = (challengeAttentes[i] as Hashtable)["player1"].ToString() == "me";
                        opponentFinish = true;
                    }
                    else
                    {
                        // Without game2, the opponent's values are zero or empty and iAmBegin is
                        // false.
                        opponentScore = 0;
                        opponentSeries = 0;
                        opponentReponses = new ArrayList();
                        iAmBegin = false;
                        opponentFinish = false;
                    }

                    // The fifth argument is false only for waiting rows. With 2 waiting, rows 1
                    // and 2 give false and the first sent row at index 4 gives true. With 5
                    // waiting, 4 > 5 fails but 4 > 2 holds, because at most two waiting rows are
                    // ever listed.
                    arrayChallengeAttente[i].transform.Find("Defi").GetComponent<ChallengeAttenteScript>().Initialize((challengeAttentes[i] as Hashtable)["request"].ToString(), (challengeAttentes[i] as Hashtable)["opponent_id_fb"].ToString(), (challengeAttentes[i] as Hashtable)["first_name"].ToString(), (challengeAttentes[i] as Hashtable)["last_name"].ToString(),
                        i > Player.waitingChallenges.Count || i > 2,
                        (((challengeAttentes[i] as Hashtable)["game1"] as Hashtable)["reponses"] as ArrayList), int.Parse(((challengeAttentes[i] as Hashtable)["game1"] as Hashtable)["score"].ToString()), int.Parse(((challengeAttentes[i] as Hashtable)["game1"] as Hashtable)["series"].ToString()),
                        opponentFinish, opponentScore, opponentSeries, opponentReponses, iAmBegin);
                }
                else
                {
                    // Without game1, the row gets the same name and id fields, zero scores, an
                    // empty answer list and null opponent answers.
                    arrayChallengeAttente[i].transform.Find("Defi").GetComponent<ChallengeAttenteScript>().Initialize((challengeAttentes[i] as Hashtable)["request"].ToString(), (challengeAttentes[i] as Hashtable)["opponent_id_fb"].ToString(), (challengeAttentes[i] as Hashtable)["first_name"].ToString(), (challengeAttentes[i] as Hashtable)["last_name"].ToString(),
                        i > Player.waitingChallenges.Count || i > 2,
                        new ArrayList(), 0, 0, false, 0, 0, null, false);
                }
                
                // OnGetChallenges sets 'active' and 'victory' together on ended entries, so the
                // cast of 'victory' finds a bool there. Entries without 'active' are passed (true,
                // false).
                if ((challengeAttentes[i] as Hashtable).ContainsKey("active"))
                {
                    arrayChallengeAttente[i].transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetDefiActive((bool)(challengeAttentes[i] as Hashtable)["active"], (bool)(challengeAttentes[i] as Hashtable)["victory"]);
                }
                else
                {
                    arrayChallengeAttente[i].transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetDefiActive(true, false);
                }

                // 'picture' may not be present yet, and null is passed then. OnLoadFBPictures
                // re-reads the key for visible rows when pictures are reported.
                if ((challengeAttentes[i] as Hashtable).ContainsKey("picture"))
                {
                    arrayChallengeAttente[i].transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetPicture((challengeAttentes[i] as Hashtable)["picture"] as Texture2D);
                }
                else
                {
                    arrayChallengeAttente[i].transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetPicture(null);
                }
            }
            else
            {
                // Null entry: the Defi part is hidden and either Title or Empty is shown, chosen
                // by where this index falls in the layout built above.
                arrayChallengeAttente[i].transform.Find("Defi").gameObject.SetActive(false);
                // Index 0 is the waiting title. It gets no plus button because the waiting section
                // has no expand toggle.
                if (i == 0)
                {
                    arrayChallengeAttente[i].transform.Find("Empty").gameObject.SetActive(false);
                    arrayChallengeAttente[i].transform.Find("Title").gameObject.SetActive(true);
                    arrayChallengeAttente[i].transform.Find("Title").Find("DefiText").GetComponent<TextMesh>().text = jouerText;
                    arrayChallengeAttente[i].transform.Find("Title").Find("BoutonPlus").gameObject.SetActive(false);
                }
                else if (i == 1)
                {
                    // Index 1 is null only when there are no waiting challenges; otherwise a
                    // challenge sits there.
                    arrayChallengeAttente[i].transform.Find("Empty").gameObject.SetActive(true);
                    arrayChallengeAttente[i].transform.Find("Title").gameObject.SetActive(false);
                    arrayChallengeAttente[i].transform.Find("Empty").Find("BoutonInviter").gameObject.SetActive(false);
                    arrayChallengeAttente[i].transform.Find("Empty").Find("InviteText").gameObject.SetActive(false);
                    if (Player.langue == "fr")
                    {
                        arrayChallengeAttente[i].transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "Aucun défi en cours.";
                    }
                    else
                    {
                        arrayChallengeAttente[i].transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "No challenge pending.";
                    }
                }
                else if ((Player.waitingChallenges.Count < 2 && i == 2) || (Player.waitingChallenges.Count >= 2 && i == 3))
                {
                    // Sent title row. Its plus button toggles sentChallengesOpen through
                    // OnClickOpenSentChallenges.
                    arrayChallengeAttente[i].transform.Find("Empty").gameObject.SetActive(false);
                    arrayChallengeAttente[i].transform.Find("Title").gameObject.SetActive(true);
                    arrayChallengeAttente[i].transform.Find("Title").Find("DefiText").GetComponent<TextMesh>().text = enAttenteText;
                    arrayChallengeAttente[i].transform.Find("Title").Find("BoutonPlus").gameObject.SetActive(true);
                    arrayChallengeAttente[i].transform.Find("Title").Find("BoutonPlus").GetComponent<BoutonScript>().onClick = OnClickOpenSentChallenges;
                }
                else if ((Player.waitingChallenges.Count < 2 && i == 3) || (Player.waitingChallenges.Count >= 2 && i == 4))
                {
                    // Index right after the sent title. It is null only when no challenge was
                    // sent, so this placeholder also offers the invite button.
                    arrayChallengeAttente[i].transform.Find("Empty").gameObject.SetActive(true);
                    arrayChallengeAttente[i].transform.Find("Title").gameObject.SetActive(false);
                    arrayChallengeAttente[i].transform.Find("Empty").Find("BoutonInviter").gameObject.SetActive(true);
                    arrayChallengeAttente[i].transform.Find("Empty").Find("BoutonInviter").GetComponent<BoutonScript>().onClick = OnClickInviteFriends;
                    arrayChallengeAttente[i].transform.Find("Empty").Find("InviteText").gameObject.SetActive(true);
                    if (Player.langue == "fr")
                    {
                        arrayChallengeAttente[i].transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "Aucun défi envoyé.\nInvitez vos amis.";
                        arrayChallengeAttente[i].transform.Find("Empty").Find("InviteText").GetComponent<TextMesh>().text = "Inviter";
                    }
                    else
                    {
                        arrayChallengeAttente[i].transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "No challenge sent.\nInvite your friends.";
                        arrayChallengeAttente[i].transform.Find("Empty").Find("InviteText").GetComponent<TextMesh>().text = "Invite";
                    }
                }
                else if ((Player.waitingChallenges.Count < 2 && !sentChallengesOpen && i == 4) ||
                    (Player.waitingChallenges.Count >= 2 && !sentChallengesOpen && i == 5) ||
                    (Player.waitingChallenges.Count < 2 && sentChallengesOpen && Player.sentChallenges.Count == 0 && i == 4) ||
                    (Player.waitingChallenges.Count >= 2 && sentChallengesOpen && Player.sentChallenges.Count == 0 && i == 5) ||
                    (Player.waitingChallenges.Count < 2 && sentChallengesOpen && Player.sentChallenges.Count > 0 && i == Player.sentChallenges.Count + 1 + 2) || 
                    (Player.waitingChallenges.Count >= 2 && sentChallengesOpen && Player.sentChallenges.Count > 0 && i == Player.sentChallenges.Count + 1 + 3))
                {
                    // Ended title. Its index is 4 or 5 when the sent section holds one row
                    // (collapsed, or expanded but empty), and sent title + 1 + sent count
                    // otherwise. For example, 2 waiting and 3 sent expanded put it at 3 + 1 + 3 =
                    // 7.
                    arrayChallengeAttente[i].transform.Find("Empty").gameObject.SetActive(false);
                    arrayChallengeAttente[i].transform.Find("Title").gameObject.SetActive(true);
                    arrayChallengeAttente[i].transform.Find("Title").Find("DefiText").GetComponent<TextMesh>().text = derniersDefisText;
                    arrayChallengeAttente[i].transform.Find("Title").Find("BoutonPlus").gameObject.SetActive(true);
                    arrayChallengeAttente[i].transform.Find("Title").Find("BoutonPlus").GetComponent<BoutonScript>().onClick = OnClickOpenEndChallenges;
                }
                else
                {
                    // Every other null is the placeholder after the ended title, used when there
                    // are no ended challenges.
                    arrayChallengeAttente[i].transform.Find("Empty").gameObject.SetActive(true);
                    arrayChallengeAttente[i].transform.Find("Title").gameObject.SetActive(false);
                    arrayChallengeAttente[i].transform.Find("Empty").Find("BoutonInviter").gameObject.SetActive(false);
                    arrayChallengeAttente[i].transform.Find("Empty").Find("InviteText").gameObject.SetActive(false);
                    if (Player.langue == "fr")
                    {
                        arrayChallengeAttente[i].transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "Aucun défi terminé.";
                    }
                    else
                    {
                        arrayChallengeAttente[i].transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "No challenge finished.";
                    }
                }
            }
        }

        // Hides pool rows beyond the data. With six entries, rows 6 to 8 become inactive.
        for (; i < 9; i++)
        {
            arrayChallengeAttente[i].SetActive(false);
        }


        // More than seven entries need scrolling, so the cursor is shown only then.
        scrollBarCursor.SetActive(challengeAttentes.Count > 7);

        // The pool has just been laid out from data index 0, so idScroll and the cursor both go
        // back to their starting point.
        idScroll = 0;
        scrollBarCursor.transform.position = new Vector3(scrollBarCursor.transform.position.x, scrollBarCursor.GetComponent<ScrollScript>().GetPostionMax(), scrollBarCursor.transform.position.z);
    }

    /// <summary>
    /// Routes the challenge button. In the editor it opens the friend list directly. On a device it
    /// opens the friend list when the Facebook session is valid and Player.CONNECTED_TO_FB is set;
    /// otherwise it shows the connect menu or starts a new login, depending on the saved
    /// CONNECTED_TO_FB preference.
    /// </summary>
    static void OnClickDefi()
    {
        SoundManager.PlaySound(IdSons.BUTTON2);
        SoundManager.PlaySound(IdSons.FADE_MENU2);

        if (!Application.isEditor)
        {
            if (FacebookAndroid.isSessionValid() && Player.CONNECTED_TO_FB)
            {
                MenuManager.ChangeMenu("LISTE_AMIS_DEFI_MENU");
            }
            else if (PlayerPrefs.HasKey("CONNECTED_TO_FB"))
            {
                // OnFBPictureLoadedDefi stores 1 here after a login. With 1 saved, a login is
                // restarted instead of showing the connect menu; any other value shows the connect
                // menu.
                if (PlayerPrefs.GetInt("CONNECTED_TO_FB") == 1)
                {
                    Debug.Log("Connect FB OnClickDefi!!");
                    // LAUNCH_FB_CONNECT stops a second login from starting while it is set. This
                    // method never clears it.
                    if (!Player.LAUNCH_FB_CONNECT)
                    {
                        Player.LAUNCH_FB_CONNECT = true;

                        // Set before the login starts, so the picture response that follows it is
                        // handled by OnFBPictureLoadedDefi.
                        OnlineManager.onLoadFBPictureResponse = OnFBPictureLoadedDefi;

                        FacebookAndroid.init(true);
                        string[] readPermissions = new string[] { "email", "user_birthday" };
                        FacebookAndroid.loginWithReadPermissions(readPermissions);
                    }
                }
                else
                {
                    MenuManager.ChangeMenu("CONNECT_FB_DEFI_MENU");
                }
            }
            else
            {
                MenuManager.ChangeMenu("CONNECT_FB_DEFI_MENU");
            }
        }
        else
        {
            MenuManager.ChangeMenu("LISTE_AMIS_DEFI_MENU");
        }
    }

    /// <summary>
    /// Called by ScrollScript with an offset that is added to every row's y. 0 leaves the list at
    /// its top.
    /// </summary>
    void OnUpdateScroll(float percentPosition)
    {
        scrollBarCursor.GetComponent<ScrollScript>().SetPostionMin(0);
        // The scroll range is 0 to (count - 7) * 90; for example, 10 entries give a maximum of
        // 270. The limits are reset on each call, so they follow the current data length.
        scrollBarCursor.GetComponent<ScrollScript>().SetPostionMax((challengeAttentes.Count - 7) * 90);

        // First places every pooled row from the current idScroll: pool row k sits (idScroll + k)
        // * 90 below the pane, shifted up by percentPosition.
        for (int i = 0; i < arrayChallengeAttente.Count; i++)
        {
            arrayChallengeAttente[i].transform.position = new Vector3(arrayChallengeAttente[i].transform.position.x, scrollPane.transform.position.y + percentPosition - ((idScroll + i) * 90), arrayChallengeAttente[i].transform.position.z);
        }

        // Scrolling down: while the first row is more than 90 above the pane, it moves to the end
        // and takes the next data entry. Example: idScroll 0 and percentPosition 100 put row 0 at
        // +100, so it is refilled with data 9 and idScroll becomes 1. The new first row sits at
        // +10, so the loop stops.
        while (arrayChallengeAttente[0].transform.position.y - scrollPane.transform.position.y > 90)
        {
            GameObject go = arrayChallengeAttente[0];
            arrayChallengeAttente.RemoveAt(0);
            arrayChallengeAttente.Add(go);

            // The moved row shows data idScroll + 9, the entry after the last pooled one. An index
            // past the end is clamped to the last entry.
            int index = idScroll + arrayChallengeAttente.Count;
            if (index >= challengeAttentes.Count)
            {
                index = challengeAttentes.Count - 1;
            }

            // Same fill rules as OnUpdateScrollPane, but every choice uses the data index instead
            // of the pool index.
            if (challengeAttentes[index] != null)
            {

                go.transform.Find("Empty").gameObject.SetActive(false);
                go.transform.Find("Title").gameObject.SetActive(false);
                go.transform.Find("Defi").gameObject.SetActive(true);

                if ((challengeAttentes[index] as Hashtable)["game1"] != null)
                {
                    int opponentScore;
                    int opponentSeries;
                    ArrayList opponentReponses;
                    bool iAmBegin;
                    bool opponentFinish = false;

                    if ((challengeAttentes[index] as Hashtable)["game2"] != null)
                    {
                        opponentScore = int.Parse(((challengeAttentes[index] as Hashtable)["game2"] as Hashtable)["score"].ToString());
                        opponentSeries = int.Parse(((challengeAttentes[index] as Hashtable)["game2"] as Hashtable)["series"].ToString());
                        opponentReponses = ((challengeAttentes[index] as Hashtable)["game2"] as Hashtable)["reponses"] as ArrayList;
                        iAmBegin = (challengeAttentes[index] as Hashtable)["player1"].ToString() == "me";
                        opponentFinish = true;
                    }
                    else
                    {
                        opponentScore = 0;
                        opponentSeries = 0;
                        opponentReponses = new ArrayList();
                        iAmBegin = false;
                        opponentFinish = false;
                    }

                    // The fifth argument is false only for waiting rows, as in the rebuild: index
                    // greater than the waiting count or greater than 2 gives true.
                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().Initialize((challengeAttentes[index] as Hashtable)["request"].ToString(), (challengeAttentes[index] as Hashtable)["opponent_id_fb"].ToString(), (challengeAttentes[index] as Hashtable)["first_name"].ToString(), (challengeAttentes[index] as Hashtable)["last_name"].ToString(),
                        index > Player.waitingChallenges.Count || index > 2,
                        (((challengeAttentes[index] as Hashtable)["game1"] as Hashtable)["reponses"] as ArrayList), int.Parse(((challengeAttentes[index] as Hashtable)["game1"] as Hashtable)["score"].ToString()), int.Parse(((challengeAttentes[index] as Hashtable)["game1"] as Hashtable)["series"].ToString()),
                        opponentFinish, opponentScore, opponentSeries, opponentReponses, iAmBegin);
                }
                else
                {
                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().Initialize((challengeAttentes[index] as Hashtable)["request"].ToString(), (challengeAttentes[index] as Hashtable)["opponent_id_fb"].ToString(), (challengeAttentes[index] as Hashtable)["first_name"].ToString(), (challengeAttentes[index] as Hashtable)["last_name"].ToString(),
                        index > Player.waitingChallenges.Count || index > 2,
                        new ArrayList(), 0, 0, false, 0, 0, null, false);
                }

                // Ended entries carry both 'active' and 'victory' from OnGetChallenges; all other
                // entries are passed (true, false).
                if ((challengeAttentes[index] as Hashtable).ContainsKey("active"))
                {
                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetDefiActive((bool)(challengeAttentes[index] as Hashtable)["active"], (bool)(challengeAttentes[index] as Hashtable)["victory"]);
                }
                else
                {
                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetDefiActive(true, false);
                }

                if ((challengeAttentes[index] as Hashtable).ContainsKey("picture"))
                {
                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetPicture((challengeAttentes[index] as Hashtable)["picture"] as Texture2D);
                }
                else
                {
                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetPicture(null);
                }
            }
            else
            {
                // A null entry here becomes a title or a placeholder. The index tests are the same
                // as in OnUpdateScrollPane and depend on the current waiting and sent counts and
                // on sentChallengesOpen.
                go.transform.Find("Defi").gameObject.SetActive(false);
                if (index == 0)
                {
                    go.transform.Find("Empty").gameObject.SetActive(false);
                    go.transform.Find("Title").gameObject.SetActive(true);
                    go.transform.Find("Title").Find("DefiText").GetComponent<TextMesh>().text = jouerText;
                    go.transform.Find("Title").Find("BoutonPlus").gameObject.SetActive(false);
                }
                else if (index == 1)
                {
                    go.transform.Find("Empty").gameObject.SetActive(true);
                    go.transform.Find("Title").gameObject.SetActive(false);
                    go.transform.Find("Empty").Find("BoutonInviter").gameObject.SetActive(false);
                    go.transform.Find("Empty").Find("InviteText").gameObject.SetActive(false);
                    if (Player.langue == "fr")
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "Aucun défi en cours.";
                    }
                    else
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "No challenge pending.";
                    }
                }
                else if ((Player.waitingChallenges.Count < 2 && index == 2) || (Player.waitingChallenges.Count >= 2 && index == 3))
                {
                    go.transform.Find("Empty").gameObject.SetActive(false);
                    go.transform.Find("Title").gameObject.SetActive(true);
                    go.transform.Find("Title").Find("DefiText").GetComponent<TextMesh>().text = enAttenteText;
                    go.transform.Find("Title").Find("BoutonPlus").gameObject.SetActive(true);
                    go.transform.Find("Title").Find("BoutonPlus").GetComponent<BoutonScript>().onClick = OnClickOpenSentChallenges;
                }
                else if ((Player.waitingChallenges.Count < 2 && index == 3) || (Player.waitingChallenges.Count >= 2 && index == 4))
                {
                    go.transform.Find("Empty").gameObject.SetActive(true);
                    go.transform.Find("Title").gameObject.SetActive(false);
                    go.transform.Find("Empty").Find("BoutonInviter").gameObject.SetActive(true);
                    go.transform.Find("Empty").Find("BoutonInviter").GetComponent<BoutonScript>().onClick = OnClickInviteFriends;
                    go.transform.Find("Empty").Find("InviteText").gameObject.SetActive(true);
                    if (Player.langue == "fr")
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "Aucun défi envoyé.\nInvitez vos amis.";
                        go.transform.Find("Empty").Find("InviteText").GetComponent<TextMesh>().text = "Inviter";
                    }
                    else
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "No challenge sent.\nInvite your friends.";
                        go.transform.Find("Empty").Find("InviteText").GetComponent<TextMesh>().text = "Invite";
                    }
                }
                else if ((Player.waitingChallenges.Count < 2 && !sentChallengesOpen && index == 4) ||
                    (Player.waitingChallenges.Count >= 2 && !sentChallengesOpen && index == 5) ||
                    (Player.waitingChallenges.Count < 2 && sentChallengesOpen && Player.sentChallenges.Count == 0 && index == 4) ||
                    (Player.waitingChallenges.Count >= 2 && sentChallengesOpen && Player.sentChallenges.Count == 0 && index == 5) ||
                    (Player.waitingChallenges.Count < 2 && sentChallengesOpen && Player.sentChallenges.Count > 0 && index == Player.sentChallenges.Count + 1 + 2) || 
                    (Player.waitingChallenges.Count >= 2 && sentChallengesOpen && Player.sentChallenges.Count > 0 && index == Player.sentChallenges.Count + 1 + 3))
                {
                    go.transform.Find("Empty").gameObject.SetActive(false);
                    go.transform.Find("Title").gameObject.SetActive(true);
                    go.transform.Find("Title").Find("DefiText").GetComponent<TextMesh>().text = derniersDefisText;
                    go.transform.Find("Title").Find("BoutonPlus").gameObject.SetActive(true);
                    go.transform.Find("Title").Find("BoutonPlus").GetComponent<BoutonScript>().onClick = OnClickOpenEndChallenges;
                }
                else
                {
                    go.transform.Find("Empty").gameObject.SetActive(true);
                    go.transform.Find("Title").gameObject.SetActive(false);
                    go.transform.Find("Empty").Find("BoutonInviter").gameObject.SetActive(false);
                    go.transform.Find("Empty").Find("InviteText").gameObject.SetActive(false);
                    if (Player.langue == "fr")
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "Aucun défi terminé.";
                    }
                    else
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "No challenge finished.";
                    }
                }
            }

            // idScroll is increased before the row is placed, so it lands at (idScroll + 8) * 90,
            // just below the previous last row.
            idScroll++;

            go.transform.position = new Vector3(go.transform.position.x, scrollPane.transform.position.y + percentPosition - ((idScroll + arrayChallengeAttente.Count - 1) * 90), go.transform.position.z);
        }

        // Scrolling up: while the last row is more than 720 below the pane, it moves to the front
        // and takes the entry before idScroll. Example: idScroll 1 and percentPosition 80 put the
        // last row at 80 - 810 = -730, so it is refilled with data 0 and idScroll returns to 0.
        while (arrayChallengeAttente[arrayChallengeAttente.Count - 1].transform.position.y - scrollPane.transform.position.y < (-720))
        {
            GameObject go = arrayChallengeAttente[arrayChallengeAttente.Count - 1];
            arrayChallengeAttente.RemoveAt(arrayChallengeAttente.Count - 1);
            arrayChallengeAttente.Insert(0, go);

            // The entry just above the first pooled row, clamped at 0.
            int index = idScroll - 1;
            if (index < 0)
            {
                index = 0;
            }

            // Same fill rules as the downward loop and the rebuild, keyed by this data index.
            if (challengeAttentes[index] != null)
            {
                go.transform.Find("Empty").gameObject.SetActive(false);
                go.transform.Find("Title").gameObject.SetActive(false);
                go.transform.Find("Defi").gameObject.SetActive(true);

                if ((challengeAttentes[index] as Hashtable)["game1"] != null)
                {
                    int opponentScore;
                    int opponentSeries;
                    ArrayList opponentReponses;
                    bool iAmBegin;
                    bool opponentFinish = false;

                    if ((challengeAttentes[index] as Hashtable)["game2"] != null)
                    {
                        opponentScore = int.Parse(((challengeAttentes[index] as Hashtable)["game2"] as Hashtable)["score"].ToString());
                        opponentSeries = int.Parse(((challengeAttentes[index] as Hashtable)["game2"] as Hashtable)["series"].ToString());
                        opponentReponses = ((challengeAttentes[index] as Hashtable)["game2"] as Hashtable)["reponses"] as ArrayList;
                        iAmBegin = (challengeAttentes[index] as Hashtable)["player1"].ToString() == "me";
                        opponentFinish = true;
                    }
                    else
                    {
                        opponentScore = 0;
                        opponentSeries = 0;
                        opponentReponses = new ArrayList();
                        iAmBegin = false;
                        opponentFinish = false;
                    }

                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().Initialize((challengeAttentes[index] as Hashtable)["request"].ToString(), (challengeAttentes[index] as Hashtable)["opponent_id_fb"].ToString(), (challengeAttentes[index] as Hashtable)["first_name"].ToString(), (challengeAttentes[index] as Hashtable)["last_name"].ToString(),
                        index > Player.waitingChallenges.Count || index > 2,
                        (((challengeAttentes[index] as Hashtable)["game1"] as Hashtable)["reponses"] as ArrayList), int.Parse(((challengeAttentes[index] as Hashtable)["game1"] as Hashtable)["score"].ToString()), int.Parse(((challengeAttentes[index] as Hashtable)["game1"] as Hashtable)["series"].ToString()),
                        opponentFinish, opponentScore, opponentSeries, opponentReponses, iAmBegin);
                }
                else
                {
                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().Initialize((challengeAttentes[index] as Hashtable)["request"].ToString(), (challengeAttentes[index] as Hashtable)["opponent_id_fb"].ToString(), (challengeAttentes[index] as Hashtable)["first_name"].ToString(), (challengeAttentes[index] as Hashtable)["last_name"].ToString(),
                        index > Player.waitingChallenges.Count || index > 2,
                        new ArrayList(), 0, 0, false, 0, 0, null, false);
                }

                if ((challengeAttentes[index] as Hashtable).ContainsKey("active"))
                {
                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetDefiActive((bool)(challengeAttentes[index] as Hashtable)["active"], (bool)(challengeAttentes[index] as Hashtable)["victory"]);
                }
                else
                {
                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetDefiActive(true, false);
                }

                if ((challengeAttentes[index] as Hashtable).ContainsKey("picture"))
                {
                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetPicture((challengeAttentes[index] as Hashtable)["picture"] as Texture2D);
                }
                else
                {
                    go.transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetPicture(null);
                }
            }
            else
            {
                // Null entries are again told apart only by index: waiting title, empty waiting
                // placeholder, sent title, empty sent placeholder, ended title, and the ended
                // placeholder in the final else.
                go.transform.Find("Defi").gameObject.SetActive(false);
                if (index == 0)
                {
                    go.transform.Find("Empty").gameObject.SetActive(false);
                    go.transform.Find("Title").gameObject.SetActive(true);
                    go.transform.Find("Title").Find("DefiText").GetComponent<TextMesh>().text = jouerText;
                    go.transform.Find("Title").Find("BoutonPlus").gameObject.SetActive(false);
                }
                else if (index == 1)
                {
                    go.transform.Find("Empty").gameObject.SetActive(true);
                    go.transform.Find("Title").gameObject.SetActive(false);
                    go.transform.Find("Empty").Find("BoutonInviter").gameObject.SetActive(false);
                    go.transform.Find("Empty").Find("InviteText").gameObject.SetActive(false);
                    if (Player.langue == "fr")
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "Aucun défi en cours.";
                    }
                    else
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "No challenge pending.";
                    }
                }
                else if ((Player.waitingChallenges.Count < 2 && index == 2) || 
                    (Player.waitingChallenges.Count >= 2 && index == 3))
                {
                    go.transform.Find("Empty").gameObject.SetActive(false);
                    go.transform.Find("Title").gameObject.SetActive(true);
                    go.transform.Find("Title").Find("DefiText").GetComponent<TextMesh>().text = enAttenteText;
                    go.transform.Find("Title").Find("BoutonPlus").gameObject.SetActive(true);
                    go.transform.Find("Title").Find("BoutonPlus").GetComponent<BoutonScript>().onClick = OnClickOpenSentChallenges;
                }
                else if ((Player.waitingChallenges.Count < 2 && index == 3) || (Player.waitingChallenges.Count >= 2 && index == 4))
                {
                    go.transform.Find("Empty").gameObject.SetActive(true);
                    go.transform.Find("Title").gameObject.SetActive(false);
                    go.transform.Find("Empty").Find("BoutonInviter").gameObject.SetActive(true);
                    go.transform.Find("Empty").Find("BoutonInviter").GetComponent<BoutonScript>().onClick = OnClickInviteFriends;
                    go.transform.Find("Empty").Find("InviteText").gameObject.SetActive(true);
                    if (Player.langue == "fr")
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "Aucun défi envoyé.\nInvitez vos amis.";
                        go.transform.Find("Empty").Find("InviteText").GetComponent<TextMesh>().text = "Inviter";
                    }
                    else
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "No challenge sent.\nInvite your friends.";
                        go.transform.Find("Empty").Find("InviteText").GetComponent<TextMesh>().text = "Invite";
                    }
                }
                else if ((Player.waitingChallenges.Count < 2 && !sentChallengesOpen && index == 4) ||
                    (Player.waitingChallenges.Count >= 2 && !sentChallengesOpen && index == 5) ||
                    (Player.waitingChallenges.Count < 2 && sentChallengesOpen && Player.sentChallenges.Count == 0 && index == 4) ||
                    (Player.waitingChallenges.Count >= 2 && sentChallengesOpen && Player.sentChallenges.Count == 0 && index == 5) ||
                    (Player.waitingChallenges.Count < 2 && sentChallengesOpen && Player.sentChallenges.Count > 0 && index == Player.sentChallenges.Count + 1 + 2) || 
                    (Player.waitingChallenges.Count >= 2 && sentChallengesOpen && Player.sentChallenges.Count > 0 && index == Player.sentChallenges.Count + 1 + 3))
                {
                    go.transform.Find("Empty").gameObject.SetActive(false);
                    go.transform.Find("Title").gameObject.SetActive(true);
                    go.transform.Find("Title").Find("DefiText").GetComponent<TextMesh>().text = derniersDefisText;
                    go.transform.Find("Title").Find("BoutonPlus").gameObject.SetActive(true);
                    go.transform.Find("Title").Find("BoutonPlus").GetComponent<BoutonScript>().onClick = OnClickOpenEndChallenges;
                }
                else
                {
                    go.transform.Find("Empty").gameObject.SetActive(true);
                    go.transform.Find("Title").gameObject.SetActive(false);
                    go.transform.Find("Empty").Find("BoutonInviter").gameObject.SetActive(false);
                    go.transform.Find("Empty").Find("InviteText").gameObject.SetActive(false);
                    if (Player.langue == "fr")
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "Aucun défi terminé.";
                    }
                    else
                    {
                        go.transform.Find("Empty").Find("EmptyText").GetComponent<TextMesh>().text = "No challenge finished.";
                    }
                }
            }

            // idScroll is decreased before the row is placed, so it lands at idScroll * 90, just
            // above the previous first row.
            idScroll--;
            go.transform.position = new Vector3(go.transform.position.x, scrollPane.transform.position.y + percentPosition - (idScroll * 90), go.transform.position.z);
        }
    }

    /// <summary>
    /// Handler for loaded pictures. It changes only the picture on each pooled challenge row,
    /// pairing pool entry i with data entry idScroll + i; row text and layout are left as they are.
    /// Rows filled later read 'picture' themselves.
    /// </summary>
    static void OnLoadFBPictures()
    {
        // Stops after nine rows or at the end of the data, whichever comes first.
        for (int i = 0; idScroll + i < challengeAttentes.Count && i < 9; i++)
        {
            // Null entries are titles or placeholders and have no picture to set.
            if (challengeAttentes[idScroll + i] != null)
            {
                if ((challengeAttentes[idScroll + i] as Hashtable).ContainsKey("picture"))
                {
                    arrayChallengeAttente[i].transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetPicture((challengeAttentes[idScroll + i] as Hashtable)["picture"] as Texture2D);
                }
                else
                {
                    arrayChallengeAttente[i].transform.Find("Defi").GetComponent<ChallengeAttenteScript>().SetPicture(null);
                }
            }
        }
    }

    /// <summary>
    /// After a cancellation, requests the lists again. OnGetChallenges, the handler set in Awake,
    /// then redraws the rows without the cancelled entry if the server dropped it.
    /// </summary>
    static void OnCancelChallenge()
    {
        OnlineManager.GetChallenges();
    }

    /// <summary>
    /// Switches the ended section between at most five rows and all of them. The rebuild also sends
    /// the scroll back to the top.
    /// </summary>
    void OnClickOpenEndChallenges()
    {
        endChallengesOpen = !endChallengesOpen;
        OnUpdateScrollPane();
    }

    /// <summary>
    /// Switches the sent section between its first row and all rows, which shifts the ended title's
    /// index. The rebuild sends the scroll back to the top.
    /// </summary>
    void OnClickOpenSentChallenges()
    {
        sentChallengesOpen = !sentChallengesOpen;
        OnUpdateScrollPane();
    }

    /// <summary>
    /// Finishes the login started in OnClickDefi. It records the connection both in Player and in
    /// PlayerPrefs, so a later OnClickDefi with an invalid session restarts the login rather than
    /// showing the connect menu. It then requests the challenges and opens the friend list.
    /// </summary>
    static void OnFBPictureLoadedDefi()
    {
        Debug.Log("Multi main menu : OnFBPictureLoadedDefi");
        Player.CONNECTED_TO_FB = true;
        PlayerPrefs.SetInt("CONNECTED_TO_FB", 1);
        Player.GetChallenges();
        MenuManager.ChangeMenu("LISTE_AMIS_DEFI_MENU");
    }

    /// <summary>
    /// Sets Player.inviteNewFriends, which Close clears, then sends an invitation. The message
    /// language follows Player.langue: 'fr' gives French and any other value gives English.
    /// </summary>
    void OnClickInviteFriends()
    {
        SoundManager.PlaySound(IdSons.BUTTON2);

        Player.inviteNewFriends = true;

        if (Player.langue == "fr")
        {
            Utils.InviteFriends("78 Laps", "Teste tes connaissances en Formule 1 et rejoins moi sur le jeu 78 Laps !");
        }
        else
        {
            Utils.InviteFriends("78 Laps", "Test your knowledges in Formula One and join me on the 78 Laps game!");
        }
    }

}
