/*
 * Runs the connection stage of multiplayer. Entry opens the curtains, shows a connecting message,
 * starts the heartbeat and asks for the balance. The server replies form a chain: a positive
 * balance leads to multiplayer_check, then to selecting or reconnecting a room, then to
 * connect_room, and finally to mp_opponent_wait. Failures show a message, and connection errors
 * past the threshold stop the heartbeat. Closing or escaping disconnects and closes the curtain
 * tagged curtain_back, and Mod then returns to the lobby.
 */
using System;

namespace Logic.Sevens
{
	public class MpConnect : SevensUnityLogicAdvanced, ILogic, IUnityLogic
	{
		public override void OnEnter(params object[] args)
		{
			base.DoGlobalEvent("on_curtain_back_set", new object[]
			{
				0.5f,
				3f
			});
			base.DoGlobalEvent("on_curtain_fore_set", new object[]
			{
				0f,
				1f,
				"curtain_enter"
			});
			base.DoGlobalEvent("on_message_mp_show", new object[]
			{
				GameTextManager.textEstablishingConnection,
				false
			});
			base.DoGlobalEvent("on_socket", new object[]
			{
				"hard_bit",
				true
			});
			base.DoGlobalEvent("on_socket", new object[]
			{
				"check_balance"
			});
			base.DoGlobalEvent("on_socket_queue", new object[]
			{
				true
			});
			base.DoGlobalEvent("on_admob_load", new object[0]);
		}

		public override void Button(params object[] args)
		{
			// Responds to both the close and escape button keys.
			if (args[1] as string == "close" || args[1] as string == "escape")
			{
				this.BackToLobby();
			}
		}

		public override void Mod(params object[] args)
		{
			switch (args[0] as string)
			{
			case "curtain_enter":
				base.DoGlobalEvent("on_socket_queue", new object[]
				{
					true
				});
				break;
			case "curtain_back":
				this.Close();
				break;
			}
		}

		public override void Response(params object[] args)
		{
			switch (args[1] as string)
			{
			case "init_ok":
				base.DoGlobalEvent("on_socket", new object[]
				{
					"check_balance"
				});
				break;
			case "check_balance_ok":
				// args[2] holds the raw response text that CheckBalance splits.
				this.CheckBalance(args[2] as string);
				break;
			case "check_balance_fail":
				// 9000 is above the error threshold, so a balance failure always ends in the
				// no-connection message.
				this.MpConnectionError(9000);
				break;
			case "internet_error_count":
				// Passes the counted error number, which acts only once it exceeds 3.
				this.MpConnectionError((int)args[2]);
				break;
			case "internet_error":
				this.MpConnectionError(9000);
				break;
			case "multiplayer_check_ok":
				this.SelectGame();
				break;
			case "multiplayer_check_fail":
				base.DoGlobalEvent("on_message_mp", new object[]
				{
					args[1],
					false
				});
				break;
			case "multiplayer_select_ok":
				this.RoomConnection(args[2] as string);
				break;
			case "multiplayer_select_fail":
				base.DoGlobalEvent("on_message_mp", new object[]
				{
					args[1],
					false
				});
				break;
			case "multiplayer_new_ok":
				this.MultiplayerNew();
				break;
			case "multiplayer_new_fail":
				base.DoGlobalEvent("on_message_mp", new object[]
				{
					args[1],
					false
				});
				break;
			case "room_connect_ok":
				// Room connect and reconnect successes take the same path as a new-game success.
				this.MultiplayerNew();
				break;
			case "room_connect_fail":
				// A failed connect goes back through SelectGame, which tries to reconnect if
				// RoomID is still set or asks for a new game otherwise.
				this.SelectGame();
				break;
			case "room_reconnection_ok":
				this.MultiplayerNew();
				break;
			case "room_reconnection_fail":
				// Clearing RoomID makes the next SelectGame send select_game instead of trying the
				// same reconnect again.
				this.Controller.RoomID = string.Empty;
				this.SelectGame();
				break;
			}
		}

		private void CheckBalance(string response)
		{
			// Reads the third '|' field as an integer. For "x|y|0" the value is 0 and the
			// not-enough-money message appears, while "x|y|15" continues to multiplayer_check. A
			// non-numeric or missing field makes int.Parse or the index throw.
			if (int.Parse(response.Split(new char[]
			{
				'|'
			})[2]) > 0)
			{
				base.DoGlobalEvent("on_socket", new object[]
				{
					"multiplayer_check"
				});
			}
			else
			{
				base.DoGlobalEvent("on_message_mp", new object[]
				{
					GameTextManager.textNotEnoughMoney,
					false
				});
			}
		}

		public override void End(params object[] args)
		{
			if (args[0] as string == "end_message_close")
			{
				this.BackToLobby();
			}
		}

		private void MpConnectionError(int count)
		{
			// Only counts above 3 act. A count of 2 does nothing, while 4 stops the heartbeat and
			// shows the no-connection message.
			if (count > 3)
			{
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
		}

		private void SelectGame()
		{
			// A stored room id means a reconnect with "-1" as its last argument. Otherwise a fresh
			// game is requested with the game number, player count and bet.
			if (this.Controller.RoomID.Length > 0)
			{
				base.DoGlobalEvent("on_socket", new object[]
				{
					"reconnect_room",
					this.Controller.RoomID,
					"-1"
				});
			}
			else
			{
				base.DoGlobalEvent("on_socket", new object[]
				{
					"select_game",
					this.MManager.NumberGame,
					this.MManager.CountPlayer.ToString(),
					PlayerAccount.Bet
				});
			}
		}

		private void RoomConnection(string response)
		{
			// The room id is the third '|' field. It is stored so that later reconnects can use
			// it.
			this.Controller.RoomID = response.Split(new char[]
			{
				'|'
			})[2];
			base.DoGlobalEvent("on_socket", new object[]
			{
				"connect_room",
				this.Controller.RoomID
			});
		}

		private void MultiplayerNew()
		{
			base.DoGlobalEvent("on_message_mp", new object[]
			{
				string.Empty,
				true,
				GameTextManager.textSearchonOpponent
			});
			// "mp_connect" is passed to mp_opponent_wait as the calling state.
			base.SetActiveLogic("mp_opponent_wait", new object[]
			{
				"mp_connect"
			});
		}

		private void BackToLobby()
		{
			base.DoGlobalEvent("on_socket", new object[]
			{
				"disconnect"
			});
			// The curtain_back tag comes back through Mod, which calls Close.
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
		}

		private void Close()
		{
			base.DoGlobalEvent("on_message_mp_hide", new object[0]);
			base.SetActiveLogic("lobby", new object[0]);
		}
	}
}
