/*
 * Builds the deck with one face-down card for each pair of suit name and rank name. Each card is
 * tagged with its indices and its face material, then added to the deck list.
 */
using UnityEngine;

public class CreateColoda : MonoBehaviour
{
    public CardsFromList CFL;
    public GameLogic GL;

    public GameObject Card;

    private void Awake()
    {
        CFL = GetComponent<CardsFromList>();
        GL = GetComponent<GameLogic>();
    }

    public void CrColoda()
    {
        for (int i = 0; i < CFL.cols.Count; i++)
        {
            for (int j = 0; j < CFL.nums.Count; j++)
            {
                GameObject card = Instantiate(Card, GL.Coloda_Place.position, Quaternion.identity);
                card.GetComponent<CardId>().cols = i;
                card.GetComponent<CardId>().nums = j;
                card.GetComponent<CardId>().myCard = card;

                // Materials are laid out rank-major: with 4 suits, rank index 2 of suit 1 uses
                // entry 2*4+1 = 9.
                card.GetComponent<CardId>().cardMat = CFL.newMaterial[j * CFL.cols.Count + i];
                card.name = CFL.nums[j] + CFL.cols[i];

                card.GetComponent<Renderer>().material = GL.cardBack;
                CFL.coloda.Add(card.GetComponent<CardId>());
            }
        }
    }
}
