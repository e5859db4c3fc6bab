/*
 * Picks cards for the computer player and decides who leads. A card beats another if it is a trump
 * over a non-trump, or the same suit with a smaller nums. Both ChooseLessCard overloads prefer a
 * non-trump over a trump and, within a suit, the larger nums.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChooseLess : MonoBehaviour
{
    private CardsFromList CFL;
    private GameLogic GL;

    private void Awake()
    {
        CFL = GetComponent<CardsFromList>();
        GL = GetComponent<GameLogic>();
    }

    /// <summary>
    /// Returns the card in list that beats card at the least cost, or card itself when none can;
    /// EnActs compares the result with card to detect that case.
    /// </summary>
    public CardId ChooseLessCard(CardId card, List<CardId> list)
    {
        List<CardId> less = new List<CardId>();

        for (int i = 0; i < list.Count; i++)
        {
            if ((list[i].cols == GL.kozyr && card.cols != GL.kozyr) || (list[i].cols == card.cols && list[i].nums < card.nums))
            {
                less.Add(list[i]);
            }
        }    

        if (less.Count != 0)
        {
            CardId lessCard = less[0];
            for (int i = 1; i < less.Count; i++)
            {
                // Example: card is (nums 6, suit 0), trump is suit 2, and the candidates are
                // (3,2), (1,0), (4,0). The trump gives way to (1,0), then (4,0) replaces it, so
                // (4,0) is returned.
                if ((lessCard.cols == less[i].cols && lessCard.nums < less[i].nums) || (lessCard.cols == GL.kozyr && less[i].cols != GL.kozyr))
                {
                    lessCard = less[i];
                }
            }            
            return lessCard;
        }
        else
        {
            return card;
        }
    }

    public CardId ChooseLessCard(List<CardId> list)
    {
        // Expects at least one card. Non-trumps are compared only with the current pick's suit, so
        // the result can depend on list order.
        CardId lessCard = list[0];
        for (int i = 1; i < list.Count; i++)
        {
            if ((lessCard.cols == list[i].cols && lessCard.nums < list[i].nums) || (lessCard.cols == GL.kozyr && list[i].cols != GL.kozyr))
            {
                lessCard = list[i];
            }
        }
        return lessCard;
    }

    public void ChooseLessKozyr(List<CardId> player, List<CardId> enemy)
    {
        List<CardId> lessKozyr = new List<CardId>();

        for (int i = 0; i < player.Count; i++)
        {
            if (player[i].cols == GL.kozyr)
            {
                lessKozyr.Add(player[i]);
            }
        }

        int playerLen = lessKozyr.Count;

        for (int i = 0; i < enemy.Count; i++)
        {
            if (enemy[i].cols == GL.kozyr)
            {
                lessKozyr.Add(enemy[i]);
            }
        }

        // With no trumps in either hand, the player leads.
        if (lessKozyr.Count == 0)
        {
            GL.yourTurn = true;
        }
        else
        {
            CardId lessCard = lessKozyr[0];
            int index = 0;

            for (int i = 1; i < lessKozyr.Count; i++)
            {
                // Keeps the trump with the largest nums; indices below playerLen came from the
                // player's hand, so in that case the player leads.
                if (lessKozyr[i].nums > lessCard.nums)
                {
                    lessCard = lessKozyr[i];
                    index = i;
                }
            }
        
            if (index < playerLen)
            {
                GL.yourTurn = true;
            }
            else
            {
                GL.yourTurn = false;
            }
        }
    }
}
