/*
 * Drives the computer player after each human move. When the human attacks, it covers the last
 * attacking card, or gives up and lets the human add more. When it attacks, it leads a card, adds
 * a card whose nums is already on the table, or ends the round through DoneItAll. Hand and table
 * are laid out again after every move.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnActs : MonoBehaviour
{
    private GameLogic GL;
    private CardsFromList CFL;
    private ChooseLess CL;
    private PutCards PC;
    private SortCards SC;
    private DoneItAll DIA;
    private UIScript UIS;

    private void Awake()
    {
        GL = GetComponent<GameLogic>();
        CFL = GetComponent<CardsFromList>();
        CL = GetComponent<ChooseLess>();
        PC = GetComponent<PutCards>();
        SC = GetComponent<SortCards>();
        DIA = GetComponent<DoneItAll>();
        UIS = GetComponent<UIScript>();
    }

    public void EnemyActs()
    {
        if(GL.yourTurn)
        {
            CardId playerCard = CFL.playerTable[CFL.playerTable.Count - 1];
            // Returns playerCard itself when no enemy card can beat it.
            CardId lessCard = CL.ChooseLessCard(playerCard, CFL.enemyCards);
            if(playerCard != lessCard)
            {
                PC.ChangeListAndTransform(lessCard, CFL.enemyCards, CFL.enemyTable, GL.EnemyCards_Place, GL.EnemyTable_Place);
            }
            else
            {
                // While addable is set, GameLogic does not call back here, so the human may keep
                // adding cards.
                GL.addable = true;
                UIS.messageBox.text = UIS.enemyTakes;
            }
            
            SC.SortByPlace(CFL.enemyCards, GL.EnemyCards_Place);
            SC.SortByPlace(CFL.enemyTable, GL.EnemyTable_Place);
        }

        if(!GL.yourTurn && CFL.enemyCards.Count > 0)
        {
            if (CFL.playerCards.Count > 0)
            {
                if (CFL.enemyTable.Count == 0)
                {
                    // The opening lead is a non-trump whenever the hand holds one, since
                    // ChooseLessCard never trades a non-trump pick for a trump.
                    CardId card = CL.ChooseLessCard(CFL.enemyCards);
                    PC.ChangeListAndTransform(card, CFL.enemyCards, CFL.enemyTable, GL.EnemyCards_Place, GL.EnemyTable_Place);
                    SC.SortByPlace(CFL.enemyCards, GL.EnemyCards_Place);
                    SC.SortByPlace(CFL.enemyTable, GL.EnemyTable_Place);
                }
                else
                {
                    List<int> tableNums = new List<int>();
                    // Reads enemyTable at the same index, relying on the human having covered
                    // every enemy card so both tables are the same length.
                    for (int j = 0; j < CFL.playerTable.Count; j++)
                    {
                        tableNums.Add(CFL.playerTable[j].nums);
                        tableNums.Add(CFL.enemyTable[j].nums);
                    }

                    CardId bestCard = null;
                    // Scanning from the end, each match overwrites bestCard, so the match nearest
                    // the front of the hand is kept. A trump counts only once the trump pile is
                    // empty.
                    for (int i = CFL.enemyCards.Count - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < tableNums.Count; j++)
                        {
                            if (CFL.enemyCards[i].nums == tableNums[j])
                            {
                                if (CFL.enemyCards[i].cols != GL.kozyr)
                                {
                                    bestCard = CFL.enemyCards[i];
                                }
                                else
                                {
                                    if (CFL.kozyr.Count == 0)
                                    {
                                        bestCard = CFL.enemyCards[i];
                                    }                                    
                                }
                            }
                        }
                    }

                    // Nothing can be added, so the round ends as beaten.
                    if (bestCard == null)
                    {
                        DIA.DoneIt();
                    }
                    else
                    {
                        PC.ChangeListAndTransform(bestCard, CFL.enemyCards, CFL.enemyTable, GL.EnemyCards_Place, GL.EnemyTable_Place);
                        SC.SortByPlace(CFL.enemyCards, GL.EnemyCards_Place);
                        SC.SortByPlace(CFL.enemyTable, GL.EnemyTable_Place);

                        for (int i = 0; i < CFL.playerTable.Count; i++)
                        {
                            // Shifts the human's table cards 2 units along their local left axis
                            // after the enemy table is laid out again.
                            CFL.playerTable[i].myCard.transform.Translate(-Vector3.right * 2);
                        }
                    }
                }
            }
            else
            {
                // The human has no cards left, so the round ends.
                DIA.DoneIt();
            }
        }
        else if (CFL.enemyCards.Count == 0)
        {
            DIA.DoneIt();
            // Covering with its last card while the deck lasts, the enemy draws and leads.
            if (!GL.yourTurn && CFL.enemyCards.Count > 0)
                EnemyActs();
        }
    }
}
