// The host's part, which the editor's scene and the Unity player did: builds the game's scene with
// blank placeholder art and sounds, runs its frames through the engine stand-in in stubs/, turns
// typed commands into the pointer's moves, clicks and button presses, and prints what the engine
// would draw.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns one game scene built in code. The constructor wires every script's fields and runs the
/// first frame. Do turns one typed command into input and a single frame, and Draw reads the lists
/// and labels back as text. Building a Table resets the engine's one shared scene, so only the
/// latest Table is live.
/// </summary>
public class Table
{
    /// <summary>The seconds of game time that one frame stands for.</summary>
    const float FrameTime = 1;

    /// <summary>
    /// This object carries all the game scripts, and the tests read its components with
    /// GetComponent.
    /// </summary>
    public GameObject logic;
    public CardsFromList CFL;
    public GameLogic GL;
    public UIScript UIS;
    /// <summary>
    /// The effects source is the only AudioSource on logic, and music sits on AudioManager, so Draw
    /// can list effects and soundtrack apart.
    /// </summary>
    readonly AudioSource sounds;
    readonly AudioSource music;

    /// <summary>Builds the scene as the editor held it, loads it and runs its first frame.</summary>
    public Table()
    {
        // Reset empties the shared scene list, the timers and the clock, so a second Table (the
        // tests build many) starts without the last one's objects or Invoke calls.
        Engine.Reset();
        // The tag lets Camera.main find it. With no rotation it looks along +z from z = -20, so
        // cards laid near z = 0 sit about 20 units ahead.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -20);

        // The engine sends messages to a GameObject's components in the order they were added, so
        // this list sets the order in which Awake, Start and Update reach the scripts.
        logic = new GameObject("GameLogic");
        CFL = logic.AddComponent<CardsFromList>();
        CreateColoda createColoda = logic.AddComponent<CreateColoda>();
        logic.AddComponent<ChooseKozyr>();
        logic.AddComponent<GiveCards>();
        logic.AddComponent<PutCards>();
        logic.AddComponent<SortCards>();
        logic.AddComponent<ChooseLess>();
        logic.AddComponent<EnActs>();
        logic.AddComponent<DoneItAll>();
        sounds = logic.AddComponent<AudioSource>();
        AudioScript audioScript = logic.AddComponent<AudioScript>();
        // GameLogic updates before UIScript, so the labels drawn after a frame are that frame's.
        GL = logic.AddComponent<GameLogic>();
        UIS = logic.AddComponent<UIScript>();

        CFL.cols = new List<string> { "S", "C", "D", "H" };
        CFL.nums = new List<string> { "A", "K", "Q", "J", "10", "9", "8", "7", "6" };
        // Names go rank first, then suit, such as "10H". The loops add 9 × 4 = 36 materials in the
        // order AS, AC, AD, AH, KS and so on.
        foreach (string num in CFL.nums)
            foreach (string col in CFL.cols)
                CFL.newMaterial.Add(new Material { name = num + col });

        GameObject card = new GameObject("Card");
        // The prefab is an asset, no part of the scene.
        Engine.scene.Remove(card);
        card.AddComponent<CardId>().interactable = true;
        card.AddComponent<Renderer>();
        // A thin 2 by 3 box, which PointOn samples and the ray casts hit.
        card.AddComponent<Collider>().size = new Vector3(2, 3, 0.01f);
        createColoda.Card = card;

        GL.Coloda_Place = Place("Coloda_Place", -16, 0, 0);
        GL.Kozyr_Place = Place("Kozyr_Place", -15, 0, 0.1f);
        GL.EnemyCards_Place = Place("EnemyCards_Place", 0, 8, 0);
        GL.EnemyTable_Place = Place("EnemyTable_Place", 0, 1.5f, 0);
        GL.PlayerTable_Place = Place("PlayerTable_Place", 0, 0.5f, 0);
        GL.PlayerCards_Place = Place("PlayerCards_Place", 0, -8, 0);
        GL.Done_Place = Place("Done_Place", 16, 0, 0);
        GL.YouTurn = new GameObject("YouTurn");
        GL.OppTurn = new GameObject("OppTurn");
        GL.cardBack = new Material { name = "back" };

        audioScript.audioToPlay = Clips("discarded", "played", "taken", "dealt", "error");
        UIS.messageBox = Label("MessageBox");
        UIS.option = Label("Option");
        UIS.info = Label("Info");
        UIS.cards = Label("Cards");
        UIS.Panel = new GameObject("Panel");
        UIS.MenuPanel = new GameObject("MenuPanel");

        GameObject audioManager = new GameObject("AudioManager");
        music = audioManager.AddComponent<AudioSource>();
        audioManager.AddComponent<AudioManager>().soundtrack = Clips("soundtrack 1", "soundtrack 2", "soundtrack 3");

        // Awake is sent only after every field above is set. The first Frame then runs Start and
        // Update, so the menu is up before any command.
        Engine.Load();
        Engine.Frame(FrameTime);
    }

    static Transform Place(string name, float x, float y, float z)
    {
        Transform place = new GameObject(name).transform;
        place.position = new Vector3(x, y, z);
        return place;
    }

    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();

    static Text Label(string name) => new GameObject(name).AddComponent<Text>();

    /// <summary>Applies one typed command and runs a frame; returns what is wrong with the command, or null.</summary>
    public string Do(string line)
    {
        // Dropping empty entries lets "click   7s" count as two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length == 0 ? "" : words[0].ToLowerInvariant();
        // These are read before the switch, so the guards use the panels shown by the last Draw,
        // not the state the command's frame leaves.
        bool menu = UIS.MenuPanel.activeSelf, result = UIS.Panel.activeSelf;
        // Only click and point take a second word, so "click" alone or "play now" is refused here.
        // No frame runs for a refused command, and the clock stays where it was.
        if (words.Length > 2 || (words.Length == 2) != (command is "click" or "point"))
            return "Unknown command: " + line;
        switch (command)
        {
            // An empty line still runs a frame, which advances the clock one second and lets due
            // Invoke timers fire.
            case "":
                break;
            case "play" when menu || result:
                Press(UIS.PlayAgain);
                break;
            case "quit" when menu || result:
                Press(UIS.Quit);
                break;
            case "patreon" when menu:
                Press(UIS.Patreon);
                break;
            case "option" when !menu && !result:
                Press(UIS.Option);
                break;
            // Reached only when the guard above failed, such as "option" while the menu shows.
            case "play": case "quit": case "patreon": case "option":
                return "That button is not shown";
            case "click": case "point":
                // The name is matched case-insensitively among scene objects with a CardId, which
                // leaves out the prefab taken out of the scene.
                GameObject card = Engine.scene.Find(g => g.GetComponent<CardId>() != null && string.Equals(g.name, words[1], StringComparison.OrdinalIgnoreCase));
                if (card == null)
                    return "No card named " + words[1];
                Vector3? point = PointOn(card);
                if (point == null)
                    return words[1] + " is covered";
                Input.mousePosition = point.Value;
                // Point only moves the pointer, so the frame's mouse pass sends OnMouseEnter and
                // OnMouseExit. Click also holds the button for that one frame, and Frame clears it
                // afterwards.
                Input.buttonDown = command == "click";
                break;
            default:
                return "Unknown command: " + line;
        }
        Engine.Frame(FrameTime);
        return null;
    }

    /// <summary>The pointer leaves the cards on its way to the button, then the button is pressed.</summary>
    static void Press(Action button)
    {
        // This is the screen corner (0, 0). Sending mouse events at once gives a hovered card its
        // OnMouseExit before the button's action runs, not on the next frame.
        Input.mousePosition = Vector3.zero;
        Engine.SendMouseEvents();
        button();
    }

    /// <summary>A screen point on the card that no nearer card covers, or null.</summary>
    static Vector3? PointOn(GameObject card)
    {
        Camera camera = Camera.main;
        Vector3 size = card.GetComponent<Collider>().size;
        // Samples a 9 by 9 grid from -40% to 40% of the card's width and height, turned with the
        // card. For the 2 by 3 card, i = -4 gives an x offset of -0.8 and j = -4 a y offset of
        // -1.2. The left column is tried first, from bottom to top.
        for (int i = -4; i <= 4; i++)
            for (int j = -4; j <= 4; j++)
            {
                Vector3 point = camera.WorldToScreenPoint(card.transform.position + card.transform.rotation * new Vector3(size.x * i / 10, size.y * j / 10, 0));
                // A point counts only if the nearest collider on its ray is this card, since cards
                // laid over it hide parts of it.
                if (Physics.Raycast(camera.ScreenPointToRay(point), out RaycastHit hit) && hit.collider.gameObject == card)
                    return point;
            }
        return null;
    }

    /// <summary>What the engine would draw, and the sounds played since the last time.</summary>
    public string Draw()
    {
        StringBuilder screen = new StringBuilder();
        if (UIS.MenuPanel.activeSelf)
            screen.AppendLine("[ Menu ]  play | quit | patreon");
        if (UIS.Panel.activeSelf)
            screen.AppendLine($"[ {UIS.info.text} ]  play (Play again) | quit");
        screen.AppendLine((GL.YouTurn.activeSelf ? "Your turn " : "") + (GL.OppTurn.activeSelf ? "Opponent's turn" : ""));
        // Rich-text tags are stripped, so "Cards in the deck: <color=yellow>24</color>" prints as
        // "Cards in the deck: 24".
        screen.AppendLine(Regex.Replace(UIS.cards.text, "<[^>]*>", "") + "    Trump: " + Cards(CFL.kozyr));
        screen.AppendLine("Opponent's hand:  " + Cards(CFL.enemyCards));
        screen.AppendLine("Opponent's table: " + Cards(CFL.enemyTable));
        screen.AppendLine("Your table:       " + Cards(CFL.playerTable));
        screen.AppendLine("Your hand:        " + Cards(CFL.playerCards));
        screen.AppendLine("Message: " + UIS.messageBox.text);
        screen.AppendLine($"[ {UIS.option.text} ]  option");
        if (sounds.played.Count > 0)
            screen.AppendLine("Sounds: " + string.Join(", ", sounds.played.Select(c => c.name)));
        // The list is cleared on every Draw, so each screen lists only the effects played since
        // the previous one.
        sounds.played.Clear();
        // music.played is not cleared here, so once any track has played, this line shows the
        // current clip on every Draw.
        if (music.played.Count > 0)
            screen.AppendLine("Music: " + music.clip.name);
        if (Application.openedURL != null)
            screen.AppendLine("Opened: " + Application.openedURL);
        // Cleared so that an opened address is reported only once.
        Application.openedURL = null;
        return screen.ToString();
    }

    /// <summary>
    /// Cards are ordered left to right by x, each printed as its current material's name and its
    /// position, such as "7S(-2.0, -8.0, 0.0)". A card drawn with GL.cardBack prints as back.
    /// </summary>
    static string Cards(List<CardId> cards) =>
        string.Join("  ", cards.OrderBy(c => c.transform.position.x).Select(c => c.GetComponent<Renderer>().material.name + c.transform.position));
}

public static class Program
{
    public static void Main()
    {
        Table table = new Table();
        // Quit sets Application.hasQuit, which ends the loop after that command. The end of input,
        // where ReadLine gives null, also ends it.
        while (!Application.hasQuit)
        {
            Console.Write(table.Draw() + "> ");
            string line = Console.ReadLine();
            if (line == null)
                break;
            // After an error no frame has run, so the next screen is drawn from the same state.
            string error = table.Do(line);
            if (error != null)
                Console.WriteLine(error);
        }
    }
}
