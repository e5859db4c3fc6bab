/*
 * Lays out a pile in a row around its anchor and orders cards by nums. SortByPlace recomputes
 * every position from the anchor, so it can run after any change. SortFromMinToMax builds and
 * returns new lists without changing the input.
 */
using System.Collections.Generic;
using UnityEngine;

public class SortCards : MonoBehaviour
{
    private GameLogic GL;
    private CardsFromList CFL;

    private void Start()
    {
        GL = GetComponent<GameLogic>();
        CFL = GetComponent<CardsFromList>();
    }

    public void SortByPlace(List<CardId> cards, Transform position)
    {
        int count = cards.Count;
        float step;

        // Table cards sit 4 units apart, hand cards 3.
        if (cards == CFL.enemyTable || cards == CFL.playerTable)
        {
            step = 4;
        }
        else
        {
            step = 3;
        }

        if (count < 7)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                cards[i].myCard.transform.Translate(position.position - cards[i].myCard.transform.position);                
                // Centres the row: start at -(count/2)*step with integer division, add step/2 for
                // even counts, then step per index. Example: count 4, step 3 gives -4.5, -1.5,
                // 1.5, 4.5; count 3 gives -3, 0, 3.
                cards[i].myCard.transform.Translate(-Vector3.right * (count / 2) * step);
                cards[i].myCard.transform.Translate(Vector3.right * step / 2 * ((count + 1) % 2));

                cards[i].myCard.transform.Translate(Vector3.right * step * i);

                // The defending side's table cards move 0.01 along Vector3.back, a depth apart
                // from the attacking side's cards.
                if ((GL.yourTurn && cards == CFL.enemyTable) || (!GL.yourTurn && cards == CFL.playerTable))
                {
                    cards[i].myCard.transform.Translate(Vector3.back * 0.01f);
                }
            }
        }
        else
        {
            for (int i = 0; i < cards.Count; i++)
            {
                cards[i].myCard.transform.Translate(position.position - cards[i].myCard.transform.position);
                cards[i].myCard.transform.Translate(-Vector3.right * 7.5f);
                // From 7 cards on, the row keeps a fixed 15-unit width; with 7 cards the gap is
                // 15/6 = 2.5.
                cards[i].myCard.transform.Translate(Vector3.right * i * 15 / (count - 1));

                if ((GL.yourTurn && cards == CFL.enemyTable) || (!GL.yourTurn && cards == CFL.playerTable))
                {
                    cards[i].myCard.transform.Translate(Vector3.back * 0.1f);
                }

                if(cards == CFL.enemyCards || cards == CFL.playerCards)
                {
                    // Hand cards step further back per index so overlapping cards keep distinct
                    // depths.
                    cards[i].myCard.transform.Translate(Vector3.back * i * 0.01f);
                }
            }
        }
    }

    public List<CardId> SortFromMinToMax(List<CardId> cards)
    {
        // Splits the cards into non-trump and trump groups and orders each by nums, largest first.
        // Non-trumps come first, with suits mixed. Example with trump suit 1:
        // (2,0),(5,1),(7,0),(1,1) becomes (7,0),(2,0),(5,1),(1,1).
        List<CardId> notKozyr = new List<CardId>();
        List<CardId> kozyr = new List<CardId>();

        for (int i = 0; i < cards.Count; i++)
        {
            if(cards[i].cols == GL.kozyr)
            {
                kozyr.Add(cards[i]);
            }
            else
            {
                notKozyr.Add(cards[i]);
            }
        }

        for (int i = 1; i < kozyr.Count; i++)
        {
            for (int j = 0; j < i; j++)
            {
                // Inserts element i before the first earlier element with a smaller nums, shifting
                // the rest right; equal values keep their order.
                if (kozyr[j].nums < kozyr[i].nums)
                { 
                    CardId tmp = kozyr[i];
                    for (int k = 0; k < i - j; k++)
                    {
                        kozyr[i - k] = kozyr[i - k - 1];
                    }
                    kozyr[j] = tmp;
                }
            }
        }

        for (int i = 1; i < notKozyr.Count; i++)
        {
            for (int j = 0; j < i; j++)
            {
                if (notKozyr[j].nums < notKozyr[i].nums)
                {
                    CardId tmp = notKozyr[i];
                    for (int k = 0; k < i - j; k++)
                    {
                        notKozyr[i - k] = notKozyr[i - k - 1];
                    }
                    notKozyr[j] = tmp;
                }
            }
        }

        List<CardId> listFromMinToMax = new List<CardId>();
        for (int i = 0; i < notKozyr.Count; i++)
        {
            listFromMinToMax.Add(notKozyr[i]);
        }
        for (int i = 0; i < kozyr.Count; i++)
        {
            listFromMinToMax.Add(kozyr[i]);
        }

        return listFromMinToMax;
    }
}
