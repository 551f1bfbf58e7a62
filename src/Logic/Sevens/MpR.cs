/*
 * Acts as the central multiplayer state. It keeps the socket queue open while active (true on
 * enter, false on exit) and sends each server response to the state that handles it. Game
 * responses are first parsed into MManager through Parse. Network errors show messages tagged
 * "INE", "BIN" or "RINE", and closing an "INE" message leads back to the lobby. Leaving for the
 * lobby disconnects and closes the curtain tagged curtain_back, which Mod turns into the lobby
 * switch.
 */
using System;
using UnityEngine;

namespace Logic.Sevens
{
	public class MpR : BaseGameBlock, ILogic, IUnityLogic
	{
		public override void OnEnter(params object[] args)
		{
			// A caller can pass "initialization" and a response to start the game directly,
			// without waiting for the server event.
			if (args.Length > 0 && args[0].ToString() == "initialization")
			{
				this.MultiplayerInit(args[1] as string);
			}
			else
			{
				base.DoGlobalEvent("on_socket_queue", new object[]
				{
					true
				});
			}
		}

		public override void Button(params object[] args)
		{
			switch (args[1] as string)
			{
			case "close":
				this.GotoLobby();
				break;
			case "bone":
				base.DoGlobalEvent("on_player_reverse", new object[0]);
				break;
			}
			base.Button(args);
		}

		public override void End(params object[] args)
		{
			if (args[0] as string == "end_message_close")
			{
				// Only the internet-error message ("INE") forces a return to the lobby. Messages
				// with other tags are just hidden.
				if (args[1] as string == "INE")
				{
					this.GotoLobby();
				}
				base.DoGlobalEvent("on_message_hide", new object[0]);
			}
			base.End(args);
		}

		public override void Mod(params object[] args)
		{
			if (args[0] as string == "curtain_back")
			{
				base.DoGlobalEvent("on_message_mp_hide", new object[0]);
				base.SetActiveLogic("lobby", new object[0]);
			}
			if (args[0] as string == "internet_close")
			{
				base.DoGlobalEvent("on_message_show", new object[]
				{
					GameTextManager.textBadInternet,
					"BIN"
				});
			}
			base.Mod(args);
		}

		public override void Response(params object[] args)
		{
			switch (args[1] as string)
			{
			case "multiplayer_initialization_ok":
				this.MultiplayerInit(args[2] as string);
				break;
			case "place_ok":
			// Both responses are parsed the same way and continue in mp_31.
			case "end_run_ok":
				this.MultiplayerPlace(args[2] as string);
				break;
			case "defense_ok":
				this.MultiplayerAdd(args[2] as string);
				break;
			case "turn_ok":
				this.MultiplayerSkip(args[2] as string);
				break;
			case "game_over_ok":
				this.MultiplayerGameOver(args[2] as string);
				break;
			case "game_over_win_ok":
				this.GameOverWin(args[2] as string);
				break;
			case "tournament_over_ok":
				this.MultiplayerTournamentOver(args[2] as string);
				break;
			case "multiplayer_timeout":
				this.DisconnectTimeout();
				break;
			case "rival_internet_error_ok":
				base.DoGlobalEvent("on_message_show", new object[]
				{
					GameTextManager.textRivalInternetError,
					"RINE"
				});
				break;
			case "disconnect_server":
			case "internet_error":
				this.InternetConnectionError(args[1] as string);
				break;
			case "get_name_ok":
				this.SetPlayersName(args[2] as string);
				break;
			}
		}

		public override void OnExit(params object[] args)
		{
			// The message stays visible only when the first argument is "game_over" and at least
			// one more argument follows.
			bool gameOver = args.Length > 1 && args[0].ToString() == "game_over";
			if (!gameOver)
			{
				base.DoGlobalEvent("on_message_hide", new object[0]);
			}
			base.DoGlobalEvent("on_socket_queue", new object[]
			{
				false
			});
		}

		private void InternetConnectionError(string responseName)
		{
			base.DoGlobalEvent("on_message_show", new object[]
			{
				GameTextManager.textInternetError,
				"INE"
			});
			base.DoGlobalEvent("on_message_mp_hide", new object[0]);
		}

		private void SetPlayersName(string response)
		{
			// The third '|' field holds the names separated by ':', and the fourth holds the local
			// player's server index. For "a|b|n0:n1|1" the names are ["n0", "n1"] and the index is
			// 1.
			string names = response.Split(new char[]
			{
				'|'
			})[2];
			int indexPlayer = int.Parse(response.Split(new char[]
			{
				'|'
			})[3]);
			this.MManager.PlayersName = names.Split(new char[]
			{
				':'
			});
			for (int i = 0; i < this.Manager.Players.Count; i++)
			{
				// Each local seat i reads its name through GetRealId(i, indexPlayer). A blank or
				// whitespace name keeps the existing one.
				string name = this.MManager.PlayersName[this.MManager.GetRealId(i, indexPlayer)];
				if (name.Trim().Length > 0)
				{
					this.Manager.Players[i].Name = this.MManager.PlayersName[this.MManager.GetRealId(i, indexPlayer)];
				}
			}
		}

		private void MultiplayerInit(string response)
		{
			if (MainSettings.googleAnalyticsV3 != null)
			{
				MainSettings.googleAnalyticsV3.LogScreen("Multiplayer");
			}
			// Both managers are reset before Parse, so values from a previous game are not mixed
			// into the new one.
			this.Manager.Initialization();
			this.MManager.Initialization();
			this.MManager.Parse(response);
			base.DoGlobalEvent("on_curtain_back_set", new object[]
			{
				0f,
				0.5f,
				"curtain_new_game"
			});
			base.SetActiveLogic("mp_start_tournament", new object[0]);
		}

		private void MultiplayerPlace(string response)
		{
			this.MManager.Parse(response);
			base.SetActiveLogic("mp_31", new object[]
			{
				"mp_r"
			});
		}

		private void MultiplayerAdd(string response)
		{
			this.MManager.Parse(response);
			base.SetActiveLogic("mp_32", new object[0]);
		}

		private void MultiplayerSkip(string response)
		{
			this.MManager.Parse(response);
			base.SetActiveLogic("mp_33", new object[0]);
		}

		private void MultiplayerGameOver(string response)
		{
			this.MManager.Parse(response);
			base.SetActiveLogic("mp_game_over", new object[]
			{
				"game_over",
				"end"
			});
		}

		protected override void GotoLobby()
		{
			base.DoGlobalEvent("on_socket", new object[]
			{
				"disconnect"
			});
			// The curtain_back tag comes back through Mod, which hides the multiplayer message and
			// switches to the lobby.
			base.DoGlobalEvent("on_curtain_fore_set", new object[]
			{
				1f,
				0.5f,
				"curtain_back"
			});
			base.DoGlobalEvent("on_curtain_fore_set", new object[]
			{
				1f,
				0.5f
			});
			base.GotoLobby();
		}

		private void GameOverWin(string response)
		{
			this.MManager.Parse(response);
			base.SetActiveLogic("mp_game_over", new object[]
			{
				"game_over",
				"win"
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
			// The scene is reset before the disconnect message appears.
			base.DoGlobalEvent("on_reset", new object[0]);
			base.SetActiveLogic("mp_disconnect", new object[]
			{
				GameTextManager.textDisconnect
			});
		}
	}
}
