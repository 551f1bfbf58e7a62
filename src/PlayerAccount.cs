/*
 * Holds a player's credit balances and per-game win/loss counts, and converts them to and from one
 * string. The string looks like "total_tournament_resets|code:win_loss_twin_tloss|...", with the
 * account header first and then one statistics record per game code. ToData writes this form and
 * Parse reads it back, so each save and load round-trips through these methods.
 */
using System.Collections.Generic;
using System.Text;

public class PlayerAccount
{
    public const int CreditDefault = 500;
    public const int CreditGames = 500;
    public const int Bet = 50;

    public int CreditTotal { get; set; }

    public int CreditTournament { get; set; }

    public int NumberResetCredits { get; set; }

    /// <summary>
    /// Keyed by game code, and each value stores the same code in CodeGame.
    /// </summary>
    public Dictionary<int, AccountStatistics> Statistics;

    public AccountStatistics this[int index]
    {
        get { return Statistics[index]; }
        set { Statistics[index] = value; }
    }

    public PlayerAccount(params int[] codeGames)
    {
        Statistics = new Dictionary<int, AccountStatistics>();
        for (int i = 0; i < codeGames.Length; i++)
        {
            // Dictionary.Add throws on a repeated game code, so each code may be passed only once.
            Statistics.Add(codeGames[i], new AccountStatistics(codeGames[i]));
        }
    }

    /// <summary>
    /// Parse fills the empty dictionary; the string must follow ToData's format, or int.Parse or
    /// array indexing throws.
    /// </summary>
    public PlayerAccount(string data)
    {
        Statistics = new Dictionary<int, AccountStatistics>();
        Parse(data);
    }

    public int StartGame()
    {
        // The chained assignment first sets CreditTournament to 500, then subtracts that from
        // CreditTotal: 1200 becomes 700. No check stops the total from going negative.
        CreditTotal -= CreditTournament = CreditGames;
        return CreditGames;
    }

    public void Parse(string stringParse)
    {
        string[] args = stringParse.Split(new char[] { '|' });
        // The first '|' segment is always the account header; every later segment is one game
        // record.
        ParseCurrent(args[0]);

        for (int i = 1; i < args.Length; i++)
        {
            AccountStatistics accountStatistics = new AccountStatistics(args[i]);
            // Duplicate game codes in the string throw here as well.
            Statistics.Add(accountStatistics.CodeGame, accountStatistics);
        }
    }

    private void ParseCurrent(string stringParse)
    {
        string[] args = stringParse.Split(new char[] { '_' });
        CreditTotal = int.Parse(args[0]);
        CreditTournament = int.Parse(args[1]);
        NumberResetCredits = int.Parse(args[2]);
    }

    public string ToData()
    {
        // The underscore-joined header matches the field order that ParseCurrent reads back.
        StringBuilder sb = new StringBuilder(string.Format("{0}_{1}_{2}", CreditTotal, CreditTournament, NumberResetCredits));
        foreach (var item in Statistics)
        {            
            // Records are written in dictionary enumeration order, and Parse does not depend on
            // that order.
            sb.Append("|" + item.Value.ToData());
        }

        return sb.ToString();
    }
    

    public override string ToString()
    {
        return string.Format("[PlayerAccount: CreditTotal={0}, CreditTournament={1}, NumberResetCredits={2}]", CreditTotal, CreditTournament, NumberResetCredits);
    }
    
    public class AccountStatistics
    {
        public string NameGame { get; set; }

        public int CodeGame { get; set; }

        public int nGameWin { get; set; }

        public int nGameLoss { get; set; }

        public int nTournamentWin { get; set; }

        public int nTournamentLoss { get; set; }
        
        public AccountStatistics(int codeGame)
        {
            this.CodeGame = codeGame;
            this.NameGame = "Game " + codeGame;
        }

        public AccountStatistics(string data)
        {
            Parse(data);
        }

        public void Parse(string parsestring)
        {
            // Splitting on both ':' and '_' turns "3:10_2_1_0" into code 3, game win/loss 10 and
            // 2, tournament win/loss 1 and 0.
            string[] args = parsestring.Split(new char[] { '_', ':' });
            CodeGame = int.Parse(args[0]);

            nGameWin = int.Parse(args[1]);
            nGameLoss = int.Parse(args[2]);

            nTournamentWin = int.Parse(args[3]);
            nTournamentLoss = int.Parse(args[4]);

            // NameGame is not stored in the string; it is rebuilt from the code, as in the other
            // constructor.
            this.NameGame = "Game " + CodeGame;
        }

        public string ToData()
        {
            return string.Format("{0}:{1}_{2}_{3}_{4}", CodeGame, nGameWin, nGameLoss, nTournamentWin, nTournamentLoss);
        }

        public override string ToString()
        {
            return string.Format("[AccountStatistics: NameGame={0}, CodeGame={1}, GameWin={2}, GameLoss={3}, TournamentWin={4}, TournamentLoss={5}]", NameGame, CodeGame, nGameWin, nGameLoss, nTournamentWin, nTournamentLoss);
        }
    }
}
