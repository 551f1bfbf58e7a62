/*
 * Runs the main menu state of the game. On entry it applies the saved theme if it changed, drops
 * any multiplayer state, shows the lobby and opens the curtains. A button press only closes the
 * fore curtain and attaches an end tag. End later receives that tag and switches to the matching
 * logic state, so each transition waits for the curtain animation. Quitting saves the account data
 * before the application closes.
 */
using UnityEngine;

namespace Logic.Sevens
{
	public class Lobby : SevensUnityLogicAdvanced, ILogic, IUnityLogic
	{
		/// <summary>
		/// Seconds passed with every fore-curtain change in this state, both when opening on entry
		/// and when closing before a transition.
		/// </summary>
		private float timeCurtain = 0.5f;

		/// <summary>
		/// Last theme value sent with on_theme. Comparing it with the saved choose_game_bg value
		/// means re-entering the lobby with an unchanged theme does not send it again.
		/// </summary>
		private string selectTheme = string.Empty;

		public override void OnEnter(params object[] args)
		{
			// The assignment inside the array updates the cache and passes the new value in one
			// step.
			if (this.selectTheme != SaveData.Get("choose_game_bg", string.Empty))
			{
				base.DoGlobalEvent("on_theme", new object[]
				{
					"set",
					this.selectTheme = SaveData.Get("choose_game_bg", string.Empty)
				});
			}
			// Clears the multiplayer state, so MpInit has to build a new MpStateGame before any
			// multiplayer block reads MManager.
			this.Controller.MManager = null;
			base.DoGlobalEvent("on_avatar_hide", new object[0]);
			base.DoGlobalEvent("on_game_end", new object[0]);
			base.DoGlobalEvent("on_lobby_set_enable", new object[]
			{
				false
			});
			base.DoGlobalEvent("on_lobby_show", new object[0]);
			base.DoGlobalEvent("on_socket_queue", new object[]
			{
				true
			});
			base.DoGlobalEvent("on_socket", new object[]
			{
				"hard_bit",
				false
			});
			// Fore curtain goes to 0 here; Button uses 1f with the same duration before leaving.
			base.DoGlobalEvent("on_curtain_fore_set", new object[]
			{
				0f,
				this.timeCurtain
			});
			base.DoGlobalEvent("on_curtain_back_set", new object[]
			{
				0f,
				2.5f
			});
		}

		public override void Button(params object[] args)
		{
			// args[1] holds the button key. An unknown key matches no case, so nothing happens.
			switch (args[1] as string)
			{
			case "new_game":
				base.DoGlobalEvent("on_curtain_fore_set", new object[]
				{
					1f,
					this.timeCurtain,
					"end_curtain_new_game"
				});
				break;
			case "multiplayer":
				base.DoGlobalEvent("on_curtain_fore_set", new object[]
				{
					1f,
					this.timeCurtain,
					"end_curtain_multiplayer"
				});
				break;
			case "rules":
				base.DoGlobalEvent("on_curtain_fore_set", new object[]
				{
					1f,
					this.timeCurtain,
					"end_curtain_rules"
				});
				break;
			case "records":
				base.DoGlobalEvent("on_curtain_fore_set", new object[]
				{
					1f,
					this.timeCurtain,
					"end_curtain_records"
				});
				break;
			// The "options" and "settings" keys go through different end tags, and End sends both
			// to Settings().
			case "options":
				base.DoGlobalEvent("on_curtain_fore_set", new object[]
				{
					1f,
					this.timeCurtain,
					"end_curtain_options"
				});
				break;
			case "shop":
				base.DoGlobalEvent("on_curtain_fore_set", new object[]
				{
					1f,
					this.timeCurtain,
					"end_curtain_shop"
				});
				break;
			case "settings":
				base.DoGlobalEvent("on_curtain_fore_set", new object[]
				{
					1f,
					this.timeCurtain,
					"end_curtain_settings"
				});
				break;
			// Exit and escape share one path and one end tag.
			case "exit":
			case "escape":
				base.DoGlobalEvent("on_curtain_fore_set", new object[]
				{
					1f,
					this.timeCurtain,
					"end_curtain_exit"
				});
				break;
			}
		}

		public override void End(params object[] args)
		{
			// args[0] is the tag that Button attached to the curtain event. An unmatched tag is
			// ignored.
			switch (args[0] as string)
			{
			case "end_curtain_new_game":
				this.NewGame();
				break;
			case "end_curtain_multiplayer":
				this.Multiplayer();
				break;
			case "end_curtain_rules":
				this.Rules();
				break;
			case "end_curtain_records":
				this.Records();
				break;
			case "end_curtain_options":
			case "end_curtain_settings":
				this.Settings();
				break;
			case "end_curtain_shop":
				this.Shop();
				break;
			case "end_curtain_exit":
				this.ApplicationQuit();
				break;
			}
		}

		public override void OnExit(params object[] args)
		{
			// Reverses the entry settings for the back curtain, which was 0f at entry and is 1f on
			// exit.
			base.DoGlobalEvent("on_curtain_back_set", new object[]
			{
				1f,
				0f
			});
			base.DoGlobalEvent("on_lobby_hide", new object[0]);
			base.DoGlobalEvent("on_admob_load", new object[0]);
		}

		private void NewGame()
		{
			base.SetActiveLogic("select_game", new object[0]);
		}

		private void Multiplayer()
		{
			base.SetActiveLogic("mp_init", new object[0]);
		}

		private void Rules()
		{
			base.SetActiveLogic("rules", new object[0]);
		}

		private void Records()
		{
			base.SetActiveLogic("records", new object[0]);
		}

		private void Settings()
		{
			base.SetActiveLogic("settings", new object[0]);
		}

		private void Shop()
		{
			base.SetActiveLogic("shop", new object[0]);
		}

		private void ApplicationQuit()
		{
			// Account data is written before Application.Quit so the latest state persists.
			SaveData.Set("account_data", Account.ToData());
			Application.Quit();
		}
	}
}
