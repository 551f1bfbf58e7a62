/*
 * Picks a computer move: it gets the field's open and empty slots, asks the player for the cards
 * that fit them, and returns one of those at random.
 */
using System.Collections.Generic;

namespace SevensConsole
{
    /// <summary>
    /// Контроллер алгоритма.
    /// </summary>
    public class AlgorithmController : AlgorithmUtills
    {
        public AlgorithmController()
        {
        }

        public Card GetOptimalChoice(FieldCollection field, Player player)
        {
            List<Card> fieldAvailable = field.GetAvailable();
            List<Card> fieldEmpty = field.GetEmpty();
            List<Card> playerAvailable = player.GetAvailable(fieldAvailable, fieldEmpty);

            return playerAvailable.SelectRandom();
        }
    }
}
