/*
 * Drives the game's own scripts through Table, mostly with the typed commands the console takes,
 * and checks the card lists, labels and messages they leave. Arrange and PlayOut set up exact
 * hands with the game's PutCards and SortCards, so each case starts from known cards instead of a
 * random deal. Cards are found by their scene-object names, rank then suit, such as "10C". Each
 * command's frame is one second of game time, and the message-timer test counts on that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the scene the console start builds, with its typed commands. Trump is
/// hearts (H) in the arranged positions; the suits are S, C, D, H.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new GameTests for each test, so each one starts with its own Table. Tests that
    /// need several games assign t again, and each new Table resets the shared scene.
    /// </summary>
    Table t = new Table();
    CardsFromList CFL => t.CFL;
    GameLogic GL => t.GL;
    string Message => t.UIS.messageBox.text;

    /// <summary>
    /// Reads components of the GameLogic object, so Part&lt;AudioSource&gt;() is the effects
    /// source.
    /// </summary>
    T Part<T>() => t.logic.GetComponent<T>();

    static CardId Card(string name) =>
        Engine.scene.Select(g => g.GetComponent<CardId>()).First(c => c != null && c.gameObject.name == name);

    static List<CardId> Cards(string names) => names.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Card).ToList();

    static string Names(IEnumerable<CardId> cards) => string.Join(" ", cards.Select(c => c.gameObject.name));

    /// <summary>Weaker cards come first: non-trumps before trumps, then higher nums before lower.</summary>
    int Strength(CardId card) => (card.cols == GL.kozyr ? 100 : 0) - card.nums;

    void Move(CardId card, List<CardId> to)
    {
        // The lists are searched in this order, and playerTable is not among them, so a card
        // already on your table cannot be moved this way.
        List<CardId> from = new[] { CFL.coloda, CFL.kozyr, CFL.playerCards, CFL.enemyCards, CFL.enemyTable, CFL.done }.First(l => l.Contains(card));
        // Any target list other than the four named gets the deck's place.
        Transform place = to == CFL.playerCards ? GL.PlayerCards_Place : to == CFL.enemyCards ? GL.EnemyCards_Place
            : to == CFL.kozyr ? GL.Kozyr_Place : to == CFL.done ? GL.Done_Place : GL.Coloda_Place;
        Part<PutCards>().ChangeListAndTransform(card, from, to, GL.Coloda_Place, place);
    }

    /// <summary>
    /// Plays a new game, then with the game's own code puts every dealt card back in the deck, lays
    /// the named trump under it and deals the named hands; with deck given, only those cards stay in
    /// the deck and the rest are discarded.
    /// </summary>
    void Arrange(bool yourTurn, string player, string enemy, string deck = null, string trump = "9H")
    {
        t.Do("play");
        CFL.kozyr[0].transform.Rotate(Vector3.forward, 90);
        // The list is copied with ToList because Move takes each card out of the lists being read.
        foreach (CardId card in CFL.kozyr.Concat(CFL.playerCards).Concat(CFL.enemyCards).Concat(CFL.enemyTable).ToList())
            Move(card, CFL.coloda);
        Move(Card(trump), CFL.kozyr);
        // The chosen card is turned by the same angle in the opposite direction from the dealt
        // trump at the start.
        Card(trump).transform.Rotate(Vector3.forward, -90);
        // The trump suit is read from the chosen card, so GL.kozyr matches the arranged trump.
        GL.kozyr = Card(trump).cols;
        GL.yourTurn = yourTurn;
        Cards(player).ForEach(c => Move(c, CFL.playerCards));
        Cards(enemy).ForEach(c => Move(c, CFL.enemyCards));
        if (deck != null)
            CFL.coloda.Except(Cards(deck)).ToList().ForEach(c => Move(c, CFL.done));
        SortCards SC = Part<SortCards>();
        // The hands are sorted and laid out the way the game's deal does, so the order and
        // position checks below hold.
        CFL.playerCards = SC.SortFromMinToMax(CFL.playerCards);
        SC.SortByPlace(CFL.playerCards, GL.PlayerCards_Place);
        CFL.enemyCards = SC.SortFromMinToMax(CFL.enemyCards);
        SC.SortByPlace(CFL.enemyCards, GL.EnemyCards_Place);
        t.UIS.SendSpace();
    }

    /// <summary>
    /// Calls the opponent's move directly, without running a frame.
    /// </summary>
    void OpponentLeads() => Part<EnActs>().EnemyActs();

    [Fact]
    public void PlayDealsSortedHandsAndTheLowestTrumpLeads()
    {
        // The deal is random, so twenty games give the checks a spread of hands.
        for (int game = 0; game < 20; game++)
        {
            t = new Table();
            t.Do("play");
            Assert.False(t.UIS.MenuPanel.activeSelf);
            // 36 cards, less two hands of 6 and the trump card, leaves 23.
            Assert.Equal(23, CFL.coloda.Count);
            Assert.Equal(6, CFL.playerCards.Count);
            // The opponent may already have led one card, so its hand and its table are counted
            // together.
            Assert.Equal(6, CFL.enemyCards.Count + CFL.enemyTable.Count);
            CardId trump = Assert.Single(CFL.kozyr);
            Assert.NotEqual(0, trump.nums);
            Assert.Equal(GL.kozyr, trump.cols);
            Assert.Same(trump.cardMat, trump.GetComponent<Renderer>().material);
            Assert.True((trump.transform.position - GL.Kozyr_Place.position).magnitude < 1e-3f);
            // The label reads 24 while the deck list holds 23, so the label counts the trump card
            // too.
            Assert.Equal("Cards in the deck: <color=yellow>24</color>", t.UIS.cards.text);
            foreach (List<CardId> hand in new[] { CFL.playerCards, CFL.enemyCards })
                Assert.Equal(hand.OrderBy(Strength), hand);

            // Gives the highest nums among the trumps, or -1 with no trump. The player leads when
            // its value is at least the opponent's, so with no trumps on either side (-1 against
            // -1) the player leads.
            int Lowest(IEnumerable<CardId> cards) => cards.Where(c => c.cols == GL.kozyr).Select(c => c.nums).DefaultIfEmpty(-1).Max();
            Assert.Equal(Lowest(CFL.playerCards) >= Lowest(CFL.enemyCards.Concat(CFL.enemyTable)), GL.yourTurn);
            if (GL.yourTurn)
                Assert.Empty(CFL.enemyTable);
            else
                Assert.DoesNotContain(CFL.enemyCards, c => Strength(c) < Strength(Assert.Single(CFL.enemyTable)));
        }
    }

    [Fact]
    public void YourAttackIsCoveredWithTheWeakestBeatingCardOrTaken()
    {
        // With hearts as trump, 8S is the weakest card that beats 7S. The opponent holds no club
        // or heart, so it cannot beat 7C and must take.
        Arrange(true, "7S 7C 9D", "AS 8S KD QD JD 10D");
        t.Do("click 7S");
        Assert.Equal("7S", Names(CFL.playerTable));
        Assert.Equal("8S", Names(CFL.enemyTable));
        Assert.Equal("Card beaten", t.UIS.option.text);

        t.Do("click 7C");
        Assert.Equal("7S 7C", Names(CFL.playerTable));
        Assert.Equal("8S", Names(CFL.enemyTable));
        Assert.Equal(t.UIS.enemyTakes, Message);
        Assert.Equal("Take away", t.UIS.option.text);
    }

    [Fact]
    public void OnlyARankOnTheTableCanBeAdded()
    {
        Arrange(true, "7S 7C 9D", "AS 8S KD QD JD 10D");
        t.Do("click 7S");
        // Only 7s are on the table, so 9D is refused with the error sound and stays in the hand.
        t.Do("click 9D");
        Assert.Equal(t.UIS.forbidden, Message);
        Assert.Equal("error", Part<AudioSource>().played.Last().name);
        Assert.Contains(Card("9D"), CFL.playerCards);

        t.Do("click 7C");
        Assert.Contains(Card("7C"), CFL.playerTable);
    }

    [Fact]
    public void CardBeatenDiscardsTheTableAndTheAttackerDrawsFirst()
    {
        // After the round the deck holds 6D with 9H under it, and you draw both, 6D first. The
        // opponent finds nothing left to draw and, now leading, plays its last card AS.
        Arrange(true, "7S", "AS 8S", deck: "6D");
        t.Do("click 7S");
        t.Do("option");
        Assert.Contains(Card("7S"), CFL.done);
        Assert.Contains(Card("8S"), CFL.done);
        Assert.Equal("6D 9H", Names(CFL.playerCards));
        Assert.Empty(CFL.enemyCards);
        Assert.False(GL.yourTurn);
        Assert.Equal("AS", Names(CFL.enemyTable));

        // Covering a whole attack with its last card ends the round, and the opponent leads from
        // the cards it draws.
        t = new Table();
        // Each attack is covered by the next rank of its suit, so all twelve cards are discarded.
        // You then draw six, and the opponent draws and leads one.
        Arrange(true, "6S 7C 8D 9S 10C JD", "7S 8C 9D 10S JC QD");
        foreach (string card in new[] { "6S", "7C", "8D", "9S", "10C", "JD" })
            t.Do("click " + card);
        Assert.Equal(12, CFL.done.Count);
        Assert.Equal(6, CFL.playerCards.Count);
        Assert.Empty(CFL.playerTable);
        Assert.Single(CFL.enemyTable);
        Assert.False(GL.yourTurn);
    }

    [Fact]
    public void TakeAwayGivesTheWholeTableToTheOpponent()
    {
        Arrange(true, "7S 7C 9D", "AS 8S KD QD JD 10D");
        t.Do("click 7S");
        t.Do("click 7C");
        t.Do("option");
        Assert.Empty(CFL.playerTable);
        Assert.Empty(CFL.enemyTable);
        // Intersect keeps the first list's order, so this checks that all three cards reached the
        // opponent's hand, whatever order it holds them in.
        Assert.Equal("7C 7S 8S", Names(Cards("7C 7S 8S").Intersect(CFL.enemyCards)));
        // You played two of your three cards and draw back to six. The attack stays yours because
        // the opponent took.
        Assert.Equal(6, CFL.playerCards.Count);
        Assert.True(GL.yourTurn);
        Assert.Equal("Card beaten", t.UIS.option.text);
    }

    [Fact]
    public void YouDefendAndTheOpponentAddsOrEndsTheRound()
    {
        // The opponent leads its weakest card, 6S, and 8C, being neither a spade nor a trump,
        // cannot beat it.
        Arrange(false, "8C 7S 9D", "6S 7D KC QC JC 10C");
        OpponentLeads();
        Assert.Equal("6S", Names(CFL.enemyTable));

        t.Do("click 8C");
        Assert.Equal(t.UIS.forbidden, Message);
        Assert.Contains(Card("8C"), CFL.playerCards);

        t.Do("click 7S");
        // Covering with 7S lets the opponent add 7D, a rank already on the table.
        Assert.Equal("6S 7D", Names(CFL.enemyTable));
        // The covering card lies at the same x as the card it covers, to three decimal places.
        Assert.Equal(Card("6S").transform.position.x, Card("7S").transform.position.x, 3);

        // 9D beats 7D. The opponent holds no 6, 7 or 9 to add, so the round ends and you lead.
        t.Do("click 9D");
        Assert.Empty(CFL.enemyTable);
        Assert.Empty(CFL.playerTable);
        Assert.True(GL.yourTurn);
    }

    [Fact]
    public void ITakeGivesYouTheTableAndTheOpponentLeadsAgain()
    {
        Arrange(false, "8C 7S 9D", "6S 7D KC QC JC 10C");
        OpponentLeads();
        // Option while defending takes the table: your 3 cards plus 6S make 4. The opponent
        // refills to six and leads again.
        t.Do("option");
        Assert.Contains(Card("6S"), CFL.playerCards);
        Assert.Equal(4, CFL.playerCards.Count);
        Assert.Equal(6, CFL.enemyCards.Count + CFL.enemyTable.Count);
        Assert.Single(CFL.enemyTable);
        Assert.False(GL.yourTurn);
    }

    /// <summary>Arranges an ending with the deck and the trump gone and plays it out.</summary>
    string PlayOut(bool yourTurn, string player, string enemy, params string[] commands)
    {
        t = new Table();
        Arrange(yourTurn, player, enemy, deck: "");
        // With the trump card also discarded, nothing is left to draw, so the game ends once a
        // hand is empty.
        Move(CFL.kozyr[0], CFL.done);
        if (!yourTurn)
            OpponentLeads();
        foreach (string command in commands)
            t.Do(command);
        Assert.True(t.UIS.Panel.activeSelf);
        return t.UIS.info.text;
    }

    [Fact]
    public void TheResultPanelNamesTheWinner()
    {
        // Win: 8S covers 7S, and "option" ends the round with your hand empty and AS left to the
        // opponent. Loss: you cover 6S with 7S and keep 9D. Draw: both hands end empty.
        Assert.Equal("You win!", PlayOut(true, "7S", "8S AS", "click 7S", "option"));
        Assert.Equal("You lose...", PlayOut(false, "7S 9D", "6S", "click 7S"));
        Assert.Equal("Draw :)", PlayOut(false, "7S", "6S", "click 7S"));

        // The click that ends the game is not taken once more as a defence with 7C, which the
        // pointer now rests on.
        TextWriter stderr = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        // 9C covers 8C, leaving the opponent with no cards and you with eight.
        Assert.Equal("You lose...", PlayOut(true, "6C 7C 8C 9C 10C JC QC KC AC", "9C", "click 8C"));
        Console.SetError(stderr);
        Assert.Empty(errors.ToString());
    }

    [Fact]
    public void PlayAgainDealsAFreshGame()
    {
        PlayOut(false, "7S 9D", "6S", "click 7S");
        // These are all the cards from the ended game, and none may remain in the scene after Play
        // again.
        List<GameObject> old = Engine.scene.Where(g => g.GetComponent<CardId>() != null).ToList();
        t.Do("play");
        Assert.False(t.UIS.Panel.activeSelf);
        Assert.DoesNotContain(Engine.scene, old.Contains);
        // 36 cards, one for each material the Table built.
        Assert.Equal(36, Engine.scene.Count(g => g.GetComponent<CardId>() != null));
        Assert.Equal(6, CFL.playerCards.Count);
        Assert.Equal(23, CFL.coloda.Count);
    }

    [Fact]
    public void TheMessageClearsOneAndAHalfSecondsAfterTheLastOne()
    {
        Arrange(true, "7S 7C 9D", "AS 8S KD QD JD 10D");
        // With one-second frames, the second click repeats the message one frame after the first.
        // The first empty command comes 1 s after that repeat, short of 1.5, so the message stays.
        // The second comes at 2 s and clears it.
        t.Do("click 7S");
        t.Do("click 9D");
        t.Do("click 9D");
        t.Do("");
        Assert.Equal(t.UIS.forbidden, Message);
        t.Do("");
        Assert.Equal("", Message);
    }

    [Fact]
    public void AHoveredHandCardComesTowardTheCamera()
    {
        Arrange(true, "7S 9D", "AS 8S");
        Vector3 camera = Camera.main.transform.position, mine = Card("7S").transform.position, theirs = Card("8S").transform.position;
        t.Do("point 7S");
        // Pointing at 7S moves it 3 units nearer the camera.
        Assert.Equal(3, (mine - camera).magnitude - (Card("7S").transform.position - camera).magnitude, 3);
        t.Do("point 8S");
        // Moving the pointer to 8S puts 7S back in place, and 8S, an opponent's card, does not
        // move.
        Assert.True((Card("7S").transform.position - mine).magnitude < 1e-3f);
        Assert.Equal(theirs, Card("8S").transform.position);
    }

    [Fact]
    public void PatreonOpensItsAddressAndQuitEndsTheProgram()
    {
        // A new Table opens on the menu, where the Patreon button is shown.
        t.Do("patreon");
        Assert.Equal("http://patreon.com/samplecreator", Application.openedURL);

        // Main builds its own Table, and "quit" ends its loop, so "play" must be left unread.
        // SetOut hides the drawn screens.
        StringReader input = new StringReader("quit\nplay\n");
        Console.SetIn(input);
        Console.SetOut(TextWriter.Null);
        Program.Main();
        Assert.Equal("play", input.ReadLine());
    }

    [Fact]
    public void TheOpponentDefendsWithTheWeakestCardThatBeats()
    {
        t.Do("play");
        // 3 is hearts, the fourth suit in the S, C, D, H order the Table gives CFL.cols.
        GL.kozyr = 3;
        ChooseLess CL = Part<ChooseLess>();
        // ChooseLessCard returns the weakest card that beats the attack. Against 10S, 9S is too
        // low, and AS, a non-trump, is weaker than the trumps 7H and 6H.
        Assert.Same(Card("AS"), CL.ChooseLessCard(Card("10S"), Cards("7H 6H 9S AS KD")));
        // Against 10C only trumps beat, and 6H is the weaker of them.
        Assert.Same(Card("6H"), CL.ChooseLessCard(Card("10C"), Cards("7H 6H AS KD")));
        // When nothing beats the attack, the attacking card itself comes back.
        Assert.Same(Card("10C"), CL.ChooseLessCard(Card("10C"), Cards("AS KD")));
        // Nothing here beats the trump ace, so AH comes back.
        Assert.Same(Card("AH"), CL.ChooseLessCard(Card("AH"), Cards("7H 6H AS")));
    }

    [Fact]
    public void WithNoTrumpDealtYouLead()
    {
        t.Do("play");
        GL.kozyr = 3;
        GL.yourTurn = false;
        // Neither hand holds a heart, so you lead.
        Part<ChooseLess>().ChooseLessKozyr(Cards("6S 7C"), Cards("AS KD"));
        Assert.True(GL.yourTurn);
    }

    [Fact]
    public void SevenCardsOrMoreShareFifteenUnitsAndOverlapInOrder()
    {
        Arrange(true, "6S 7S 8S 9S 10S JS QS KS", "AS AC");
        for (int i = 0; i < 8; i++)
        {
            // The eight cards spread over 15 units centred on the hand's place, at x = -7.5 + 15 ×
            // i / 7: -7.5 for the first, about -5.357 for the second and 7.5 for the last. Each
            // next card is 0.01 nearer the camera, so it lies over the one before.
            Assert.Equal(-7.5f + 15f * i / 7, CFL.playerCards[i].transform.position.x, 3);
            Assert.Equal(-0.01f * i, CFL.playerCards[i].transform.position.z, 3);
        }
    }

    [Fact]
    public void YouCannotAttackWithMoreCardsThanTheOpponentCanCover()
    {
        // 8S covers 7S and leaves the opponent holding only KD. With 7C already uncovered, a third
        // attack card would leave more to cover than the opponent holds.
        Arrange(true, "7S 7C 7D", "8S KD");
        t.Do("click 7S");
        t.Do("click 7C");
        t.Do("click 7D");
        Assert.Equal(t.UIS.restricted, Message);
        Assert.Contains(Card("7D"), CFL.playerCards);
    }

    [Fact]
    public void TheOpponentAddsATrumpOnlyOnceTheTrumpCardIsDealt()
    {
        foreach (bool dealt in new[] { false, true })
        {
            t = new Table();
            // The opponent leads 6S. After 7S covers it, 7H shares the rank 7 but is a trump, and
            // it is added only in the run where the trump card was discarded.
            Arrange(false, "7S 8C", "6S 7H KC");
            if (dealt)
                Move(CFL.kozyr[0], CFL.done);
            OpponentLeads();
            t.Do("click 7S");
            Assert.Equal(dealt, CFL.enemyTable.Contains(Card("7H")));
        }
    }
}
