/*
 * Holds the table anchors, trump suit and turn flags, starts a game and handles the human's
 * clicks. StartGame builds the deck, picks the trump, deals both hands and lets ChooseLessKozyr
 * decide who leads. Each frame, Update shows whose turn it is and raycasts to a clicked card. When
 * attacking, the card must fit the table limits and the nums rule; when defending, it must beat
 * the last enemy table card. Accepted cards go through PutCards and SortCards, then EnActs
 * answers.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLogic : MonoBehaviour
{
    private CreateColoda crcol;
    private ChooseKozyr chkoz;
    private GiveCards GC;
    private CardsFromList CFL;
    private SortCards SC;
    private ChooseLess CL;
    private PutCards PC;
    private EnActs EA;
    private UIScript UIS;
    private AudioScript AS;

    public Transform Coloda_Place;
    public Transform Kozyr_Place;
    public Transform PlayerCards_Place;
    public Transform PlayerTable_Place;
    public Transform EnemyCards_Place;
    public Transform EnemyTable_Place;
    public Transform Done_Place;

    public GameObject YouTurn;
    public GameObject OppTurn;

    public Material cardBack;
    /// <summary>
    /// Suit index of the trump card, set in StartGame.
    /// </summary>
    public int kozyr;

    /// <summary>
    /// True while the human attacks and the enemy defends.
    /// </summary>
    public bool yourTurn;
    /// <summary>
    /// Set by EnActs when the enemy gives up defending; while true, cards the human adds get no
    /// enemy reply.
    /// </summary>
    public bool addable;

    private void Awake()
    {
        // Keeps the device screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void Start()
    {
        // References are gathered in Start, so StartGame must not run before this object's Start.
        crcol = GetComponent<CreateColoda>();
        chkoz = GetComponent<ChooseKozyr>();
        GC = GetComponent<GiveCards>();
        CFL = GetComponent<CardsFromList>();
        SC = GetComponent<SortCards>();
        CL = GetComponent<ChooseLess>();
        PC = GetComponent<PutCards>();
        EA = GetComponent<EnActs>();
        UIS = GetComponent<UIScript>();
        AS = GetComponent<AudioScript>();
    }

    public void StartGame()
    {
        crcol.CrColoda();
        // The trump card leaves the deck before dealing, so it reaches a hand only when GiveCards
        // takes it after the deck runs out.
        kozyr = chkoz.WhatIsKozyr().cols;

        GC.GiveCardsToList(CFL.enemyCards, EnemyCards_Place);
        MakeAccurate(CFL.enemyCards, EnemyCards_Place);

        GC.GiveCardsToList(CFL.playerCards, PlayerCards_Place);
        MakeAccurate(CFL.playerCards, PlayerCards_Place);

        CL.ChooseLessKozyr(CFL.playerCards, CFL.enemyCards);

        if (!yourTurn)
        {
            EA.EnemyActs();
        }        
    }

    private void MakeAccurate(List<CardId> list, Transform position)
    {
        // Copies the sorted order back into the same list object, because PutCards and SortCards
        // recognise piles by reference.
        List<CardId> sorted = SC.SortFromMinToMax(list);
        list.Clear();
        list.AddRange(sorted);
        SC.SortByPlace(list, position);
    }

    private void Update()
    {
        if (yourTurn)
        {
            YouTurn.SetActive(true);
            OppTurn.SetActive(false);
        }
        else
        {
            YouTurn.SetActive(false);
            OppTurn.SetActive(true);
        }

        if (yourTurn && Input.GetMouseButtonDown(0))
        {
            // The enemy must hold a card, its table must stay under 6 cards, and its hand plus
            // table must exceed the human's table count. Example: 1 card in hand, 2 on its table,
            // 2 human cards down gives 3 > 2, so one more card is allowed; after it, 3 > 3 fails.
            if (CFL.enemyCards.Count > 0 && CFL.enemyTable.Count < 6 && CFL.enemyCards.Count + CFL.enemyTable.Count > CFL.playerTable.Count)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                // PutCards clears interactable on every card it moves anywhere other than the
                // human's hand.
                if (Physics.Raycast(ray, out hit) && hit.collider.GetComponent<CardId>().interactable)
                {
                    // The first attacking card may be any card.
                    if (CFL.playerTable.Count == 0)
                    {
                        PC.ChangeListAndTransform(hit.collider.GetComponent<CardId>(), CFL.playerCards, CFL.playerTable, PlayerCards_Place, PlayerTable_Place);
                        SC.SortByPlace(CFL.playerCards, PlayerCards_Place);
                        SC.SortByPlace(CFL.playerTable, PlayerTable_Place);
                        if (!addable)
                        {
                            EA.EnemyActs();
                        }
                    }
                    else
                    {
                        // Later attacking cards must share a nums with some card on either table.
                        bool helpful = false;
                        List<int> tableNums = new List<int>();
                        for (int i = 0; i < CFL.playerTable.Count; i++)
                        {
                            tableNums.Add(CFL.playerTable[i].nums);
                        }
                        for (int i = 0; i < CFL.enemyTable.Count; i++)
                        {
                            tableNums.Add(CFL.enemyTable[i].nums);
                        }

                        for (int i = 0; i < tableNums.Count; i++)
                        {
                            if (hit.collider.GetComponent<CardId>().nums == tableNums[i])
                            {
                                helpful = true;
                            }
                        }

                        if (helpful)
                        {
                            PC.ChangeListAndTransform(hit.collider.GetComponent<CardId>(), CFL.playerCards, CFL.playerTable, PlayerCards_Place, PlayerTable_Place);
                            SC.SortByPlace(CFL.playerCards, PlayerCards_Place);
                            SC.SortByPlace(CFL.playerTable, PlayerTable_Place);
                            if (!addable)
                            {
                                EA.EnemyActs();
                            }                                
                        }
                        else
                        {
                            UIS.messageBox.text = UIS.forbidden;
                            AS.PlaySound(AS.audioToPlay[4]);
                            UIS.ClearBox();
                        }
                    }
                }
            }
            else
            {
                // Shown for any click once the limits above are reached, whether or not a card was
                // hit.
                UIS.messageBox.text = UIS.restricted;
                AS.PlaySound(AS.audioToPlay[4]);
                UIS.ClearBox();
            }
        }

        else if (!yourTurn && Input.GetMouseButtonDown(0))
        {
            // Defending: the clicked card must beat the last enemy table card.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit) && hit.collider.GetComponent<CardId>().interactable)
            {
                // It beats that card with the same suit and a smaller nums, or as a trump over a
                // non-trump.
                if ((hit.collider.GetComponent<CardId>().cols == CFL.enemyTable[CFL.enemyTable.Count - 1].cols && hit.collider.GetComponent<CardId>().nums < CFL.enemyTable[CFL.enemyTable.Count - 1].nums) ||
                    (CFL.enemyTable[CFL.enemyTable.Count - 1].cols != kozyr && hit.collider.GetComponent<CardId>().cols == kozyr))
                {
                    PC.ChangeListAndTransform(hit.collider.GetComponent<CardId>(), CFL.playerCards, CFL.playerTable, PlayerCards_Place, PlayerTable_Place);
                    SC.SortByPlace(CFL.playerCards, PlayerCards_Place);
                    SC.SortByPlace(CFL.playerTable, PlayerTable_Place);
                    EA.EnemyActs();
                }
                else
                {
                    UIS.messageBox.text = UIS.forbidden;
                    AS.PlaySound(AS.audioToPlay[4]);
                    UIS.ClearBox();
                }
            }
        }
    }
}
