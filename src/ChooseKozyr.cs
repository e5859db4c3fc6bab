/*
 * Takes a random deck card whose nums is not 0 and moves it to the trump pile. It then turns the
 * card sideways; its suit becomes the game's trump.
 */
using UnityEngine;

public class ChooseKozyr : MonoBehaviour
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

    public CardId WhatIsKozyr()
    {
        CardId kozyr;
        do
        {
            kozyr = CFL.coloda[Random.Range(0, CFL.coloda.Count)];
        } while (kozyr.nums == 0);

        PC.ChangeListAndTransform(kozyr, CFL.coloda, CFL.kozyr, GL.Coloda_Place, GL.Kozyr_Place);
        // Rotated after the move because Translate works in local axes; GiveCards turns the card
        // back before moving it again.
        kozyr.myCard.transform.Rotate(Vector3.forward, -90);
        return kozyr;
    }
}
