/*
 * Ends a round. It moves the table to the discard pile and refills both hands, attacker first. It
 * then sorts and lays out both hands, hands the attack to the other side and updates the message
 * box.
 */
using UnityEngine;

public class DoneItAll : MonoBehaviour
{
    private GameLogic GL;
    private PutCards PC;
    private CardsFromList CFL;
    private SortCards SC;
    private GiveCards GC;
    private UIScript UIS;

    private void Awake()
    {
        GL = GetComponent<GameLogic>();
        PC = GetComponent<PutCards>();
        CFL = GetComponent<CardsFromList>();
        SC = GetComponent<SortCards>();
        GC = GetComponent<GiveCards>();
        UIS = GetComponent<UIScript>();
    }

    public void DoneIt()
    {
        // Removes one pair per pass, taking index 0 from each table, so the player's table needs a
        // card for each enemy table card.
        while (CFL.enemyTable.Count > 0)
        {
            PC.ChangeListAndTransform(CFL.enemyTable[0], CFL.enemyTable, CFL.done, GL.EnemyTable_Place, GL.Done_Place);
            PC.ChangeListAndTransform(CFL.playerTable[0], CFL.playerTable, CFL.done, GL.PlayerTable_Place, GL.Done_Place);
        }

        // yourTurn still marks this round's attacker here, so that side draws first before the
        // flag flips below.
        if (GL.yourTurn)
        {
            GC.GiveCardsToList(CFL.playerCards, GL.PlayerCards_Place);
            GC.GiveCardsToList(CFL.enemyCards, GL.EnemyCards_Place);
        }
        else
        {
            GC.GiveCardsToList(CFL.enemyCards, GL.EnemyCards_Place);
            GC.GiveCardsToList(CFL.playerCards, GL.PlayerCards_Place);
        }

        CFL.enemyCards = SC.SortFromMinToMax(CFL.enemyCards);
        SC.SortByPlace(CFL.enemyCards, GL.EnemyCards_Place);

        CFL.playerCards = SC.SortFromMinToMax(CFL.playerCards);
        SC.SortByPlace(CFL.playerCards, GL.PlayerCards_Place);
        
        GL.yourTurn = !GL.yourTurn;
        UIS.CheckForWinner();
        UIS.messageBox.text = UIS.change;
        UIS.ClearBox();
    }
}
