/*
 * Drives the card game's on-screen text and its menu buttons. Each frame it redraws the deck count
 * and relabels the single action button from two flags on the GameLogic component. Option performs
 * whichever action that label names, then checks for a winner. PlayAgain destroys every card
 * object, empties all card lists and restarts the game. All of this state sits in sibling
 * components on the same GameObject, which Awake fetches.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScript : MonoBehaviour
{
    public Text messageBox;
    public Text option;
    public Text info;
    public Text cards;
    public GameObject Panel;
    public GameObject MenuPanel;

    private GameLogic GL;
    private PutCards PC;
    private CardsFromList CFL;
    private SortCards SC;
    private EnActs EA;
    private GiveCards GC;
    private DoneItAll DIA;

    public string enemyTakes = "Opponent is ready to pick up cards";
    public string forbidden = "This move is not possible";
    public string restricted = "No longer make a move";
    public string change = "Card beaten, the order of the turn was changed";

    string iTake = "I take";
    string uTake = "Take away";
    string done = "Card beaten";

    /// <summary>
    /// Every component is fetched from this same GameObject, so each must be attached beside this
    /// script; a missing one stays null and the first Update that uses it throws.
    /// </summary>
    void Awake()
    {
        Panel.SetActive(false);
        GL = GetComponent<GameLogic>();
        PC = GetComponent<PutCards>();
        CFL = GetComponent<CardsFromList>();
        SC = GetComponent<SortCards>();
        EA = GetComponent<EnActs>();
        GC = GetComponent<GiveCards>();
        DIA = GetComponent<DoneItAll>();
    }

    void Update()
    {
        // The count adds both lists, e.g. 10 in coloda and 1 in kozyr shows 11.
        cards.text = "Cards in the deck: <color=yellow>" + (CFL.coloda.Count + CFL.kozyr.Count) + "</color>";

        if (GL.addable)
            option.text = uTake;
        else if (GL.yourTurn)
            option.text = done;
        else
            option.text = iTake;
    }

    public void Option()
    {
        // if the enemy takes
        if (GL.addable)
        {
            // move the cards on the table to the hand
            while (CFL.enemyTable.Count > 0)
                PC.ChangeListAndTransform(CFL.enemyTable[0], CFL.enemyTable, CFL.enemyCards, GL.EnemyTable_Place, GL.EnemyCards_Place);
            while (CFL.playerTable.Count > 0)
                PC.ChangeListAndTransform(CFL.playerTable[0], CFL.playerTable, CFL.enemyCards, GL.PlayerTable_Place, GL.EnemyCards_Place);

            // sort
            CFL.enemyCards = SC.SortFromMinToMax(CFL.enemyCards);
            SC.SortByPlace(CFL.enemyCards, GL.EnemyCards_Place);

            // add cards
            GC.GiveCardsToList(CFL.playerCards, GL.PlayerCards_Place);

            // sort
            CFL.playerCards = SC.SortFromMinToMax(CFL.playerCards);
            SC.SortByPlace(CFL.playerCards, GL.PlayerCards_Place);

            // turn off the function
            GL.addable = false;
            // SendSpace runs straight away here, so no message stays on screen after this action.
            SendSpace();
        }
        else if (GL.yourTurn)
        {
            // done it
            if (CFL.playerTable.Count > 0)
            {
                DIA.DoneIt();
                EA.EnemyActs();
            }
        }

        // if i take
        else
        {
            // move the cards on the table to the hand
            while (CFL.enemyTable.Count > 0)
                PC.ChangeListAndTransform(CFL.enemyTable[0], CFL.enemyTable, CFL.playerCards, GL.EnemyTable_Place, GL.PlayerCards_Place);
            while (CFL.playerTable.Count > 0)
                PC.ChangeListAndTransform(CFL.playerTable[0], CFL.playerTable, CFL.playerCards, GL.PlayerTable_Place, GL.PlayerCards_Place);

            // sort
            CFL.playerCards = SC.SortFromMinToMax(CFL.playerCards);
            SC.SortByPlace(CFL.playerCards, GL.PlayerCards_Place);

            // add cards
            GC.GiveCardsToList(CFL.enemyCards, GL.EnemyCards_Place);

            // sort
            CFL.enemyCards = SC.SortFromMinToMax(CFL.enemyCards);
            SC.SortByPlace(CFL.enemyCards, GL.EnemyCards_Place);

            EA.EnemyActs();
        }

        CheckForWinner();
    }

    /// <summary>
    /// Cancelling first restarts the delay on every call: three quick calls still clear the text
    /// only once, 1.5 s after the last call. Invoke finds SendSpace by its name string, so renaming
    /// that method breaks this.
    /// </summary>
    public void ClearBox()
    {
        CancelInvoke("SendSpace");
        Invoke("SendSpace", 1.5f);
    }

    public void SendSpace()
    {
        messageBox.text = string.Empty;
    }

    public void PlayAgain()
    {
        MenuPanel.SetActive(false);
        Panel.SetActive(false);

        // Cards are destroyed before the lists are cleared, because after Clear these references
        // are gone.
        for (int i = 0; i < CFL.done.Count; i++)
            Destroy(CFL.done[i].myCard.gameObject);
        for (int i = 0; i < CFL.coloda.Count; i++)
            Destroy(CFL.coloda[i].myCard.gameObject);
        for (int i = 0; i < CFL.kozyr.Count; i++)
            Destroy(CFL.kozyr[i].myCard.gameObject);
        for (int i = 0; i < CFL.playerCards.Count; i++)
            Destroy(CFL.playerCards[i].myCard.gameObject);
        for (int i = 0; i < CFL.playerTable.Count; i++)
            Destroy(CFL.playerTable[i].myCard.gameObject);
        for (int i = 0; i < CFL.enemyCards.Count; i++)
            Destroy(CFL.enemyCards[i].myCard.gameObject);
        for (int i = 0; i < CFL.enemyTable.Count; i++)
            Destroy(CFL.enemyTable[i].myCard.gameObject);

        CFL.coloda.Clear();
        CFL.kozyr.Clear();
        CFL.playerCards.Clear();
        CFL.playerTable.Clear();
        CFL.enemyCards.Clear();
        CFL.enemyTable.Clear();
        CFL.done.Clear();

        // StartGame is called only after every list is empty.
        GL.StartGame();
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void CheckForWinner()
    {
        // A result is possible only once both coloda and kozyr are empty.
        if (CFL.coloda.Count == 0 && CFL.kozyr.Count == 0)
        {
            if ((CFL.playerCards.Count == 0 && CFL.playerTable.Count == 0) || (CFL.enemyCards.Count == 0 && CFL.enemyTable.Count == 0))
            {
                Panel.SetActive(true);

                // The result looks only at the hands. For example, if the enemy has no cards at
                // all and the player's hand is empty while two player cards are still on the
                // table, the text reads "Draw :)".
                if (CFL.playerCards.Count == 0)
                {
                    if (CFL.enemyCards.Count == 0)
                        info.text = "Draw :)";
                    else
                        info.text = "You win!";
                }
                else if (CFL.enemyCards.Count == 0)
                    info.text = "You lose...";
            }
        }
    }

    /// <summary>
    /// Opens an external web page in the system browser.
    /// </summary>
    public void Patreon()
    {
        Application.OpenURL("http://patreon.com/samplecreator");
    }
}
