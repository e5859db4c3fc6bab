/*
 * Tops a hand up to 6 cards, drawing at random from the deck and then taking the trump card.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiveCards : MonoBehaviour
{
    private CardsFromList CFL;
    private PutCards PC;
    private GameLogic GL;

    private void Awake()
    {
        CFL = GetComponent<CardsFromList>();
        PC = GetComponent<PutCards>();
        GL = GetComponent<GameLogic>();
    }

    public void GiveCardsToList(List<CardId> side, Transform Side_Place)
    {
        while (side.Count < 6)
        {
            if (CFL.coloda.Count > 0)
            {
                CardId card = CFL.coloda[Random.Range(0, CFL.coloda.Count)];

                PC.ChangeListAndTransform(card, CFL.coloda, side, GL.Coloda_Place, Side_Place);
            }
            else if (CFL.kozyr.Count > 0)
            {
                // Turned back upright before the move, because Translate works in local axes and
                // the card was rotated by -90 when chosen.
                CFL.kozyr[0].myCard.transform.Rotate(Vector3.forward, 90);
                PC.ChangeListAndTransform(CFL.kozyr[0], CFL.kozyr, side, GL.Kozyr_Place, Side_Place);
            }
            else
            {
                // The deck and trump pile are both empty, so the hand stays short.
                break;
            }
        }    
    }
}
