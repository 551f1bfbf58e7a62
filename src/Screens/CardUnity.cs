using SevensConsole;
using UnityEngine;

/// <summary>
/// A card on the table: the logic's card, its place in the deck that dealt it, and its face,
/// shown on its text mesh and as its object's name once it is open.
/// </summary>
public class CardUnity : MonoBehaviour
{
    private static readonly string[] Ranks = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };
    private static readonly string[] Suits = { "S", "C", "D", "H" };

    public int Id { get; set; }

    public Card Card { get; set; }

    public bool IsOpen { get; private set; }

    public bool IsSelected { get; private set; }

    public static string Face(Card card)
    {
        return Ranks[card.Meaning] + Suits[card.Suit];
    }

    public void SetCard(Card card, bool open)
    {
        Card = card;
        IsOpen = open;
        IsSelected = false;
        Refresh();
    }

    public void Select(bool selected)
    {
        IsSelected = selected;
        Refresh();
    }

    private void Refresh()
    {
        name = IsOpen ? Face(Card) : "card";
        GetComponent<TextMesh>().text = !IsOpen ? "##" : IsSelected ? "[" + name + "]" : name;
    }
}
