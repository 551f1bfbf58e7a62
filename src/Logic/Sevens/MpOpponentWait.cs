/*
 * Keeps the socket queue on while waiting for an opponent and handles server replies until one of
 * two exits. An initialization reply goes on to mp_r with the raw reply. A close or escape button
 * disconnects and closes the fore curtain, and Mod moves to the lobby only after that curtain
 * ends. get_name_ok replies fill in player names and statistics before the game starts.
 */
using System;

namespace Logic.Sevens
{
	/// <summary>
	/// Waits for an opponent; any end-of-game or error reply before initialization counts as a lost
	/// connection.
	/// </summary>
	public class MpOpponentWait : SevensUnityLogicAdvanced, ILogic, IUnityLogic
	{
		/// <summary>
		/// Holds the raw names field from the latest get_name_ok and is cleared when initialization
		/// arrives.
		/// </summary>
		private string responseNames = string.Empty;

		public override void OnEnter(params object[] args)
		{
			base.DoGlobalEvent("on_socket_queue", new object[]
			{
				true
			});
		}

		public override void Button(params object[] args)
		{
			// Only "escape" or "close" in args[1] leaves this state; every other key is ignored.
			if (args[1] as string == "escape" || args[1] as string == "close")
			{
				this.BackToLobby();
			}
		}

		private void BackToLobby()
		{
			base.DoGlobalEvent("on_socket", new object[]
			{
				"disconnect"
			});
			base.DoGlobalEvent("on_socket", new object[]
			{
				"hard_bit",
				false
			});
			// The "curtain_back" tag comes back through Mod, which makes the switch, so the lobby
			// is entered only after the curtain has closed.
			base.DoGlobalEvent("on_curtain_fore_set", new object[]
			{
				1f,
				0.5f,
				"curtain_back"
			});
		}

		public override void Mod(params object[] args)
		{
			if (args[0] as string == "curtain_back")
			{
				base.DoGlobalEvent("on_message_mp_hide", new object[0]);
				base.SetActiveLogic("lobby", new object[0]);
			}
		}

		public override void Response(params object[] args)
		{
			// args[1] is the reply name and args[2] is its raw text.
			switch (args[1] as string)
			{
			case "multiplayer_initialization_ok":
				this.MultiplayerInit(args[2] as string);
				break;
			case "game_over_ok":
			case "game_over_win_ok":
			case "tournament_over_ok":
			case "multiplayer_timeout":
			case "disconnect_server":
			case "internet_error":
				this.InternetConnectionError();
				break;
			case "get_name_ok":
				this.SetPlayersName(args[2] as string);
				break;
			}
		}

		public override void OnExit(params object[] args)
		{
			base.DoGlobalEvent("on_message_mp_hide", new object[0]);
			base.DoGlobalEvent("on_socket_queue", new object[]
			{
				false
			});
		}

		private void InternetConnectionError()
		{
			// The heartbeat is stopped before the no-connection message is shown, so the socket
			// stops its regular beat while the message is up.
			base.DoGlobalEvent("on_socket", new object[]
			{
				"hard_bit",
				false
			});
			base.DoGlobalEvent("on_message_mp", new object[]
			{
				GameTextManager.textNoConnection,
				false
			});
		}

		/// <summary>
		/// Fields: [2] holds names, [3] the seat offset, [5] holds ':'-separated per-player stats,
		/// each "total,won,timedOut,credits".
		/// </summary>
		private void SetPlayersName(string response)
		{
			string[] fields = response.Split(new char[]
			{
				'|'
			});
			this.responseNames = fields[2];
			// The seat offset that GetRealId uses to map each local seat to an index in the
			// server's lists.
			int indexPlayer = int.Parse(fields[3]);
			this.MManager.PlayersName = this.responseNames.Split(new char[]
			{
				':'
			});
			string[][] statistic = this.GetStatistic(fields[5].Split(new char[]
			{
				':'
			}));
			// PlayersName and statistic must each hold at least Players.Count entries, or the
			// indexing throws.
			for (int i = 0; i < this.Manager.Players.Count; i++)
			{
				int realId = this.MManager.GetRealId(i, indexPlayer);
				string name = this.MManager.PlayersName[realId];
				if (name.Trim().Length > 0)
				{
					// Names are written at seat i, but stats at realId, and both read stats row i;
					// changing either index changes which player gets which data.
					this.Manager.Players[i].Name = this.MManager.PlayersName[realId];
				}
				this.Manager.Players[realId].TotalGames = int.Parse(statistic[i][0]);
				this.Manager.Players[realId].GamesWon = int.Parse(statistic[i][1]);
				this.Manager.Players[realId].AmountWonTimedOut = int.Parse(statistic[i][2]);
				this.Manager.Players[realId].Credits = int.Parse(statistic[i][3]);
			}
		}

		/// <summary>
		/// Splits each ':' entry on ','; for example, "10,4,1,500" becomes one row read as total
		/// 10, won 4, timed out 1, credits 500.
		/// </summary>
		private string[][] GetStatistic(string[] args)
		{
			string[][] statistic = new string[args.Length][];
			for (int i = 0; i < args.Length; i++)
			{
				statistic[i] = args[i].Split(new char[]
				{
					','
				});
			}
			return statistic;
		}

		private void MultiplayerInit(string response)
		{
			// The room is cleared once a game starts, so a later connect selects a new game and
			// does not reconnect.
			this.responseNames = string.Empty;
			this.Controller.RoomID = string.Empty;
			base.DoGlobalEvent("on_avatar_show", new object[0]);
			base.DoGlobalEvent("on_message_mp_hide", new object[0]);
			base.DoGlobalEvent("on_curtain_back_set", new object[]
			{
				0f,
				1f
			});
			// mp_r's OnEnter checks for "initialization" in args[0] and parses args[1], so this
			// argument order is required.
			base.SetActiveLogic("mp_r", new object[]
			{
				"initialization",
				response
			});
		}

		private void MultiplayerTournamentOver(string response)
		{
			this.MManager.Parse(response);
			base.SetActiveLogic("mp_tournament_over", new object[]
			{
				"mp_r"
			});
		}

		private void DisconnectTimeout()
		{
			base.DoGlobalEvent("on_reset", new object[0]);
			base.SetActiveLogic("mp_disconnect", new object[]
			{
				GameTextManager.textDisconnect
			});
		}
	}
}
