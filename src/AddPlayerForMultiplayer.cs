/*
 * Builds the multiplayer roster screen: a vertical list of player panels inside a scroll content,
 * seeded either from the players PlayersManager loaded from the last session or with two new
 * default entries. Every add or delete goes through RefreshView, which re-stacks the panels,
 * renumbers them in list order and moves the add and reset buttons below the last one. Deletion
 * finds a panel by its placeholder name, so placeholder names act as keys. ClickStart copies the
 * panels back into PlayersManager as PlayerInfo entries and loads the level selection scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AddPlayerForMultiplayer : MonoBehaviour
{
    public RectTransform newPlayerPanelPrefab;

    public RectTransform buttonAddPlayer;
    public RectTransform buttonReset;

    public RectTransform contentScroll;
    public ScrollRect scrollRect;

    /// <summary>
    /// Feeds the default names "Player1", "Player2" and so on; it is not decremented on delete, so
    /// after deleting "Player2" out of three players the next one added is named "Player4".
    /// </summary>
    private int numberPlayer = 0;
    /// <summary>
    /// Panels in display order; RefreshView positions and numbers them by their index in this list.
    /// </summary>
    private List<RectTransform> players = new List<RectTransform>();

    void Start()
    {
        numberPlayer = 0;
        // ResetPlayers runs first; the load result then decides between rebuilding saved panels
        // and creating two default ones.
        PlayersManager.instance.ResetPlayers();

        if (PlayersManager.instance.LoadLastPlayersForMultiplayer())
        {
            AddPlayersFromLoad();
        }
        else
        {
            // Without saved data the roster starts with two default players, and as the first two
            // entries they get no delete button.
            ClickAddNewPlayer();
            ClickAddNewPlayer();
        }
    }

    public void AddPlayersFromLoad()
    {
        foreach (PlayerInfo p in PlayersManager.instance.players)
        {
            numberPlayer++;

            RectTransform newPlayer = Instantiate(newPlayerPanelPrefab);
            newPlayer.SetParent(contentScroll, false);
            newPlayer.localPosition = Vector3.zero;

            players.Add(newPlayer);

            PanelNewPlayer pp = newPlayer.GetComponent<PanelNewPlayer>();
            // A loaded player shows its stored id until RefreshView renumbers it by position; the
            // first two panels created get their delete button hidden.
            pp.SetPlayerInfo(p.id, p.name, players.Count <= 2);

            // The lambda captures this panel's placeholder Text, so the delete handler looks the
            // panel up by that text's value at click time.
            pp.AddListenerToButtonDelete(() => DeletePlayer(pp.placeholderText));
        }

        RefreshView();
    }

    public void ClickReset()
    {
        // The saved roster is cleared before Start re-runs its load-or-default choice.
        PlayersManager.instance.DeleteLastPlayersForMultiplayer();

        foreach (RectTransform p in players)
        {
            // DestroyImmediate removes the panels from contentScroll at once, before Start builds
            // new ones in the same frame.
            DestroyImmediate(p.gameObject);
        }

        players.Clear();

        // Re-running Start also resets numberPlayer to 0, so default names begin again at
        // "Player1".
        Start();
    }

    public void ClickAddNewPlayer()
    {
        numberPlayer++;

        RectTransform newPlayer = Instantiate(newPlayerPanelPrefab);
        newPlayer.SetParent(contentScroll, false);
        newPlayer.localPosition = Vector3.zero;

        players.Add(newPlayer);

        PanelNewPlayer pp = newPlayer.GetComponent<PanelNewPlayer>();
        // The number is the new panel's 1-based position; e.g. a third panel gets number 3 and
        // keeps its delete button because Count is 3.
        pp.SetPlayerInfo(players.Count, "Player" + numberPlayer, players.Count <= 2);

        pp.AddListenerToButtonDelete(() => DeletePlayer(pp.placeholderText));
        RefreshView();
    }

    private void RefreshView()
    {
        // Walks down from the top: each panel takes 100 units plus a 20 gap. With two panels they
        // sit at -100 and -220, the buttons at -330, and the content height becomes 100 + 330 =
        // 430.
        int currentHeight = 0;
        int counter = 0;
        foreach (RectTransform p in players)
        {
            currentHeight -= 100;
            p.anchoredPosition3D = new Vector3(0, currentHeight, 0);

            currentHeight -= 20;

            PanelNewPlayer pp = p.GetComponent<PanelNewPlayer>();
            if (pp)
            {
                // Only panels with a PanelNewPlayer are counted, so after a delete the numbers
                // close up to 1..n in list order.
                counter++;
                pp.RefreshNumber(counter);
            }
        }

        currentHeight -= 90;
        buttonAddPlayer.anchoredPosition3D = new Vector3(buttonAddPlayer.anchoredPosition3D.x, currentHeight, 0);
        buttonReset.anchoredPosition3D = new Vector3(buttonReset.anchoredPosition3D.x, currentHeight, 0);
        contentScroll.sizeDelta = new Vector2(contentScroll.sizeDelta.x, 100 - currentHeight);

        ScrollDown();
    }

    private void ScrollDown()
    {
    }

    public void ClickBack()
    {
        LoadingScreenManager.LoadScene("MainMenu", Color.white);
    }

    /// <summary>
    /// Removes the first panel whose placeholder equals name.text. The break is required because
    /// the list was changed inside its own foreach. Destroy is deferred to the end of the frame,
    /// but the panel is already out of the list, so RefreshView lays out only the remaining ones.
    /// </summary>
    public void DeletePlayer(Text name)
    {
        Debug.Log("Delete player = "+ name.text);
        int counter = 0;
        foreach (RectTransform p in players)
        {
            PanelNewPlayer pp = p.GetComponent<PanelNewPlayer>();
            if (pp && (pp.GetPlayerPlaceholderName().CompareTo(name.text) == 0) )
            {
                players.RemoveAt(counter);
                Destroy(p.gameObject);
                Debug.Log("REMOVE SUCCESS");
                break;
            }
            counter++;
        }
        Debug.Log("count players = " + players.Count);
        RefreshView();
    }

    public void ClickStart()
    {
        // Nothing happens when there is no PlayersManager instance.
        if (PlayersManager.instance)
        {
            PlayersManager.instance.ResetPlayers();
            foreach (RectTransform p in players)
            {
                PanelNewPlayer pp = p.GetComponent<PanelNewPlayer>();
                if (pp)
                {
                    // The name is the typed text or, if empty, the placeholder; the number is the
                    // position set by RefreshView.
                    PlayerInfo newPlayer = new PlayerInfo(pp.GetPlayerNumber(), pp.GetPlayerName());
                    PlayersManager.instance.AddPlayer(newPlayer);
                }
            }
            PlayersManager.instance.PrintPlayers();

            LoadingScreenManager.LoadScene("SelectLevel", Color.gray);
        }
    }
}
