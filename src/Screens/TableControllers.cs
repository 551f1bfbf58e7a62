/*
 * These Unity components move card objects between a deck, the seats and the field, and report the
 * end of each step through their OnResult event. DeckController builds numbered CardUnity objects
 * and pulls them from the front of its undealt list. PlayerController and FieldController take
 * CardUnity lists as arguments: the first parents them under seat hands, and the second files them
 * into suit rows ordered by Meaning. BankController and TimerController drive the credit counters
 * and the countdown. The per-seat lists and stored counter values are built in Awake from the
 * inspector arrays, so the public methods expect Awake to have run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SevensConsole;
using UnityEngine;

/// <summary>
/// The seats: names, hands and whose turn it is. Seat 0 is this player's, dealt face up; its cards
/// report on_button_card when pressed (hand not yet clicked) and when released.
/// </summary>
public class PlayerController : GameComponent
{
    /// <summary>
    /// Seat i's cards are parented under hands[i]. SetPlayersCount indexes names with the same i,
    /// so names must be at least as long as hands.
    /// </summary>
    public Transform[] hands = new Transform[0];
    public TextMesh[] names = new TextMesh[0];
    public TextMesh turn;
    /// <summary>
    /// Seconds between showing a pulled card and reporting on_player_pull.
    /// </summary>
    public float pullTime = 0.3f;

    /// <summary>
    /// One list per hand, in the order the cards were taken.
    /// </summary>
    private List<CardUnity>[] cards;
    private int countPlayers;

    public override event DLogicEvent OnResult;

    void Awake()
    {
        cards = hands.Select(h => new List<CardUnity>()).ToArray();
        countPlayers = hands.Length;
    }

    public void SetPlayersCount(int count)
    {
        // countPlayers only limits which names PlayerCurrentInfo shows. A card list is kept for
        // every hand either way.
        countPlayers = count;
        for (int i = 0; i < hands.Length; i++)
        {
            hands[i].gameObject.SetActive(i < count);
            names[i].gameObject.SetActive(i < count);
        }
    }

    public void SetPlayerName(int id, string name)
    {
        names[id].text = name;
    }

    public void PlayerCardInit(int id, List<Card> hand, List<CardUnity> unities, float delay)
    {
        PlayerCardSync(id, hand, unities);
        // Reports on_player_init with the seat id after delay seconds.
        Pause(delay, () => OnResult(this, new LogicEventArgs("on_player_init", id)));
    }

    public void PlayerCardSync(int id, List<Card> hand, List<CardUnity> unities)
    {
        // hand and unities are paired by index, so hand must hold at least unities.Count cards.
        // Cards are appended to the seat's list without clearing it first.
        for (int i = 0; i < unities.Count; i++)
        {
            Take(id, unities[i]);
            unities[i].SetCard(hand[i], id == 0);
        }
    }

    /// <summary>
    /// Takes the card from the seat's hand (any card of a hand dealt blank) and shows it.
    /// </summary>
    public void PlayerCardPull(int id, Card card)
    {
        // When no card matches, the seat's first card is used. If the hand is empty, First throws
        // InvalidOperationException.
        var unity = cards[id].FirstOrDefault(c => c.Card.Equals(card)) ?? cards[id].First();
        cards[id].Remove(unity);
        unity.SetCard(card, true);
        // The card has already left the seat's list here, so later presses on it report nothing
        // (see Press).
        Pause(pullTime, () => OnResult(this, new LogicEventArgs("on_player_pull", card, unity)));
    }

    public void PlayerCurrentInfo(int id, List<Card> available)
    {
        // An id out of range clears the turn text, e.g. -1, or 3 when countPlayers is 3.
        turn.text = id >= 0 && id < countPlayers ? names[id].text : string.Empty;
    }

    public void PlayerCardShow(int id, List<Card> hand)
    {
        // Shows as many cards as the shorter of the two lists, in list order. Any extra cards on
        // either side are left unchanged.
        for (int i = 0; i < cards[id].Count && i < hand.Count; i++)
        {
            cards[id][i].SetCard(hand[i], true);
        }
    }

    public void SelectCard(int id)
    {
        // Only seat 0's cards take part. Since DeckController numbers cards from 0, SelectReset's
        // -1 deselects them all.
        foreach (var unity in cards[0])
        {
            unity.Select(unity.Id == id);
        }
    }

    public void SelectReset()
    {
        SelectCard(-1);
    }

    public void PlayerReset()
    {
        // Only the lists are emptied: the card objects stay parented, and DeckReset destroys them.
        // Their handlers stay attached, but Press then ignores them.
        foreach (var hand in cards)
        {
            hand.Clear();
        }
        turn.text = string.Empty;
    }

    public void PlayerCardSort(int id)
    {
        // Sorts by Suit, then by Meaning, e.g. (1,5) before (1,9) before (2,0). Positions are then
        // re-laid at x 0, 1, 2 and so on.
        cards[id].Sort((a, b) => a.Card.Suit != b.Card.Suit ? a.Card.Suit - b.Card.Suit : a.Card.Meaning - b.Card.Meaning);
        for (int i = 0; i < cards[id].Count; i++)
        {
            cards[id][i].transform.localPosition = new Vector3(i, 0, 0);
        }
    }

    public void ReverseCard(CardUnity unity)
    {
    }

    private void Take(int id, CardUnity unity)
    {
        cards[id].Add(unity);
        unity.transform.parent = hands[id];
        // The new card goes to the next slot: the third card taken sits at x 2.
        unity.transform.localPosition = new Vector3(cards[id].Count - 1, 0, 0);
        if (id == 0)
        {
            var button = unity.GetComponent<tk2dSimpleButton>();
            button.OnDown += (sender, e) => Press(unity, false);
            button.OnClickEnable += (sender, e) => Press(unity, true);
        }
    }

    private void Press(CardUnity unity, bool released)
    {
        // Cards not in seat 0's list report nothing. The released flag is sent as both the second
        // and the third argument.
        if (cards[0].Contains(unity))
        {
            OnResult(this, new LogicEventArgs("on_button_card", unity, released, released));
        }
    }
}

/// <summary>
/// Makes the cards of a deal, each clickable, and hands them out; a new deal or a reset clears the
/// last one's cards.
/// </summary>
public class DeckController : GameComponent
{
    public TextMesh deckName;

    /// <summary>
    /// cards holds every object of the current deal so DeckReset can destroy them. undealt holds
    /// the cards not yet pulled, front first.
    /// </summary>
    private readonly List<CardUnity> cards = new List<CardUnity>();
    private readonly List<CardUnity> undealt = new List<CardUnity>();

    public override event DLogicEvent OnResult;

    public void DeckInit(int count, string deck)
    {
        DeckSync(count, deck);
        // Report waits one frame, so handlers see end_deck_init only after DeckInit has returned.
        StartCoroutine(Report("end_deck_init"));
    }

    public void DeckSync(int count, string deck)
    {
        DeckReset();
        deckName.text = deck;
        // Ids run from 0 to count-1 and are the values SelectCard compares.
        for (int i = 0; i < count; i++)
        {
            var card = new GameObject("card");
            card.transform.parent = transform;
            card.AddComponent<TextMesh>();
            card.AddComponent<BoxCollider>();
            card.AddComponent<tk2dSimpleButton>();
            var unity = card.AddComponent<CardUnity>();
            unity.Id = i;
            cards.Add(unity);
        }
        undealt.AddRange(cards);
    }

    public void DeckPull(int count)
    {
        // Take stops at the end of the list: pulling 5 with 3 undealt gives those 3. RemoveRange
        // then removes only that many.
        var pulled = undealt.Take(count).ToList();
        undealt.RemoveRange(0, pulled.Count);
        StartCoroutine(Report("end_deck_pull", pulled));
    }

    public void DeckReset()
    {
        foreach (var card in cards)
        {
            // Unity defers Destroy to the end of the frame, so the old objects briefly coexist
            // with the new ones made by DeckSync.
            Destroy(card.gameObject);
        }
        cards.Clear();
        undealt.Clear();
    }

    private IEnumerator Report(string eventName, params object[] args)
    {
        yield return null;
        // For end_deck_pull, args holds the single pulled list. For end_deck_init, args is an
        // empty array.
        OnResult(this, new LogicEventArgs(eventName, args));
    }
}

/// <summary>
/// The four suit rows; a click on the field reports end_field_click.
/// </summary>
public class FieldController : GameComponent
{
    /// <summary>
    /// rows is indexed directly by Card.Suit, so it needs an entry for every suit value that is
    /// laid.
    /// </summary>
    public Transform[] rows = new Transform[0];
    public tk2dSimpleButton field;
    public float addTime = 0.3f;

    private List<CardUnity>[] rowCards;

    public override event DLogicEvent OnResult;

    void Awake()
    {
        rowCards = rows.Select(r => new List<CardUnity>()).ToArray();
        field.OnClickEnable += (sender, e) => OnResult(this, new LogicEventArgs("end_field_click"));
    }

    /// <summary>
    /// Only the row lists are emptied. Cards already laid keep their parents and positions.
    /// </summary>
    public void FieldInit(int countCards)
    {
        foreach (var row in rowCards)
        {
            row.Clear();
        }
    }

    public void FieldAdd(Card card, CardUnity unity)
    {
        Lay(card, unity);
        Pause(addTime, () => OnResult(this, new LogicEventArgs("end_field_add", card, unity)));
    }

    public void FieldSync(LinkedList<Card>[] field, List<CardUnity> unities)
    {
        FieldInit(0);
        int next = 0;
        // Rows are read in array order, and each card takes the next unity. For example, rows of 2
        // and 3 cards use unities 0 to 4.
        foreach (var card in field.SelectMany(row => row))
        {
            Lay(card, unities[next++]);
        }
    }

    private void Lay(Card card, CardUnity unity)
    {
        unity.SetCard(card, true);
        var row = rowCards[card.Suit];
        row.Add(unity);
        // Each add re-sorts its row by Meaning and moves every card to x equal to its index, so a
        // lower card shifts the others right.
        row.Sort((a, b) => a.Card.Meaning - b.Card.Meaning);
        unity.transform.parent = rows[card.Suit];
        for (int i = 0; i < row.Count; i++)
        {
            row[i].transform.localPosition = new Vector3(i, 0, 0);
        }
    }
}

/// <summary>
/// Each seat's credits and the bank, on Digital counters; int.MinValue, or no value, marks an
/// empty seat. A set counts to its values and then reports end_bank_change.
/// </summary>
public class BankController : GameComponent
{
    public Digital[] credits = new Digital[0];
    public Digital bank;
    public float countTime = 0.5f;

    /// <summary>
    /// Holds the last number shown per seat and for the bank, so the next count starts from it.
    /// </summary>
    private int[] values;
    private int bankValue;

    public override event DLogicEvent OnResult;

    void Awake()
    {
        values = new int[credits.Length];
    }

    public void Sync(int credit, int bankCredit)
    {
        // A single credit is repeated for every counter, e.g. 500 with three counters gives {500,
        // 500, 500}.
        Sync(Enumerable.Repeat(credit, credits.Length).ToArray(), bankCredit);
    }

    public void Sync(int[] seats, int bankCredit)
    {
        for (int i = 0; i < credits.Length; i++)
        {
            // Seats beyond the given array get int.MinValue, which hides their counters.
            Show(i, i < seats.Length ? seats[i] : int.MinValue, 0f);
        }
        // The bank is set at once and its stored start is updated. Sync reports nothing.
        bank.SetValue(bankValue = bankCredit);
    }

    public void Set(int[] seats, int bankCredit)
    {
        for (int i = 0; i < credits.Length; i++)
        {
            Show(i, i < seats.Length ? seats[i] : int.MinValue, countTime);
        }
        SetBank(bankCredit);
    }

    public void Set(int seat, int credit, int bankCredit)
    {
        Show(seat, credit, countTime);
        SetBank(bankCredit);
    }

    private void SetBank(int bankCredit)
    {
        // Counts the bank from its last value to the new one over countTime, then reports
        // end_bank_change after the same time.
        bank.SetValueTo(bankValue, bankCredit, 10, countTime);
        bankValue = bankCredit;
        Pause(countTime, () => OnResult(this, new LogicEventArgs("end_bank_change")));
    }

    private void Show(int seat, int credit, float time)
    {
        // A hidden seat keeps its stored value, so a later count starts from the number shown
        // before it was hidden.
        credits[seat].gameObject.SetActive(credit != int.MinValue);
        if (credit != int.MinValue)
        {
            if (time == 0f)
            {
                credits[seat].SetValue(credit);
            }
            credits[seat].SetValueTo(values[seat], credit, 10, time);
            values[seat] = credit;
        }
    }
}

/// <summary>
/// The move timer: counts down the seconds it is shown with and reports end_timer at zero.
/// </summary>
public class TimerController : GameComponent
{
    public TextMesh seconds;

    private float left;

    public override event DLogicEvent OnResult;

    public override void Show(params object[] args)
    {
        // args[0] may be a number or a numeric string, e.g. 30 or "30". With no arguments,
        // indexing throws.
        left = Convert.ToSingle(args[0]);
        seconds.gameObject.SetActive(true);
        base.Show(args);
    }

    public override void Hide(params object[] args)
    {
        seconds.gameObject.SetActive(false);
        base.Hide(args);
    }

    public void ResetTimer()
    {
        Hide();
    }

    void Update()
    {
        if (!IsShow)
        {
            return;
        }
        left -= Time.deltaTime;
        // Whole seconds are shown rounded up and never below zero: 2.3 left shows 3, and -0.01
        // shows 0.
        seconds.text = Mathf.CeilToInt(Mathf.Max(left, 0f)).ToString();
        if (left <= 0f)
        {
            // The counter hides and end_timer is sent once the time left reaches zero, e.g. 0.2
            // left minus a 0.25 s frame.
            Hide();
            OnResult(this, new LogicEventArgs("end_timer"));
        }
    }
}
