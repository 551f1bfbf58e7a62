/*
 * Prepares a multiplayer session. It resets the scene, fixes the game name and a two-player count,
 * and builds a new SevensManager and MpStateGame using parameters chosen by game name. It then
 * fills in names, credits and bet, and raises the start, bank, field and curtain events. On the
 * first update it moves to mp_connect.
 */
using System;
using SevensConsole;

namespace Logic.Sevens
{
	public class MpInit : SevensUnityLogicAdvanced, ILogic, IUnityLogic
	{
		public override void OnEnter(params object[] args)
		{
			base.DoGlobalEvent("on_reset", new object[0]);
			this.Controller.NameGame = "nine";
			this.Controller.PlayerCount = 2;
			string nameGame = this.Controller.NameGame;
			// "nine" uses game code 9, 36 cards and Card(3, 0, 7). "seven" uses 7, 52 cards and
			// Card(5, 0, 5). Any other name builds no manager.
			if (nameGame != null)
			{
				if (!(nameGame == "seven"))
				{
					if (nameGame == "nine")
					{
						this.StartGameParams(9, 36, new Card(3, 0, 7));
					}
				}
				else
				{
					this.StartGameParams(7, 52, new Card(5, 0, 5));
				}
			}
			// Copied after StartGameParams so it lands on the newly built manager.
			this.Manager.NameGame = this.Controller.NameGame;
		}

		public override void OnUpdate(float deltaTime, params object[] args)
		{
			// OnEnter has finished all setup by the time this runs, so the switch to mp_connect
			// happens on the first frame.
			base.SetActiveLogic("mp_connect", new object[0]);
		}

		private void StartGameParams(int codeGame, int countCards, Card firstCard)
		{
			this.Controller.Manager = new SevensManager(codeGame, firstCard, countCards, this.Controller.PlayerCount);
			this.Controller.MManager = new MpStateGame(1, this.Controller.PlayerCount, countCards);
			// Default player names come from one text resource separated by ';'.
			this.Manager.SetNames(GameTextManager.textPlayersName.Split(new char[]
			{
				';'
			}));
			// The local name replaces the default only when a user name is set.
			if (this.Controller.UserName.Length > 0)
			{
				this.Manager.SetMyName(this.Controller.UserName);
			}
			this.Manager.SetCredits(PlayerAccount.CreditGames);
			// The local player is seat 0, which is also the seat MpTournamentStart deals the real
			// cards to.
			this.Manager.IndexPlayer = 0;
			this.Manager.Bet = PlayerAccount.Bet;
			base.DoGlobalEvent("on_game_start", new object[]
			{
				this.Manager.CodeGame
			});
			base.DoGlobalEvent("on_bank", new object[]
			{
				"sync",
				0,
				0
			});
			base.DoGlobalEvent("on_field_init", new object[]
			{
				countCards
			});
			base.DoGlobalEvent("on_curtain_fore_set", new object[]
			{
				0f,
				0.5f,
				"end_curtain"
			});
			base.DoGlobalEvent("on_players_count", new object[]
			{
				this.Controller.PlayerCount
			});
		}
	}
}
