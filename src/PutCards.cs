/*
 * Moves a card between two piles. It updates both lists and moves the object to the destination
 * anchor. It shows the card's face or back, sets whether the human can click it, and plays a clip
 * chosen by source and destination.
 */
using System.Collections.Generic;
using UnityEngine;

public class PutCards : MonoBehaviour
{
    private CardsFromList CFL;
    private GameLogic GL;
    private AudioScript AS;

    private void Awake()
    {
        CFL = GetComponent<CardsFromList>();
        GL = GetComponent<GameLogic>();
        AS = GetComponent<AudioScript>();
    }

    public void ChangeListAndTransform(CardId Card, List<CardId> from, List<CardId> to, Transform stPlace, Transform finPlace)
    {
        to.Add(Card);
        from.Remove(Card);

        Card.myCard.transform.Translate(finPlace.position - Card.myCard.transform.position);

        if (to == CFL.playerCards || to == CFL.playerTable || to == CFL.enemyTable || to == CFL.kozyr)
        {
            Card.GetComponent<Renderer>().material = Card.cardMat;
        }
        else
        {
            Card.GetComponent<Renderer>().material = GL.cardBack;
        }

        if (to == CFL.playerCards)
        {
            Card.interactable = true;
        }
        else
        {
            Card.interactable = false;
        }

        if (from == CFL.coloda || from == CFL.kozyr)
        {
            AS.PlaySound(AS.audioToPlay[3]);
        }

        // && binds before ||, and enemyTable is counted after the add, so the enemy's first card
        // on an empty table plays no clip here.
        if (from == CFL.playerCards || from == CFL.enemyCards && CFL.enemyTable.Count > 1)
        {
            AS.PlaySound(AS.audioToPlay[1]);
        }

        if (from == CFL.playerTable || from == CFL.enemyTable)
        {
            if (to == CFL.done)
            {
                // Table cards going to the discard pile use clip 0; any other move off a table
                // uses clip 2.
                AS.PlaySound(AS.audioToPlay[0]);
            }
            else
            {
                AS.PlaySound(AS.audioToPlay[2]);
            }
        }
    }
}
