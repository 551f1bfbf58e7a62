/*
 * Holds the state that every logic block shares and routes frame updates and actions to the active
 * block. Its properties are backed by plain fields, by the GameSaveData store created in Init, or
 * by PlayerPrefs, and some setters also raise a global event so the UI can follow. The constructor
 * registers each block under the name that SetActiveLogic calls use. Init must run before any
 * SaveData-backed property is read, because SaveData is null until then. CardDeck turns the chosen
 * board item into a deck name for the game scenes.
 */
using Logic.BaseBlocksLogic;
using Logic.IosStore;
using Logic.Sevens.Connections;
using Logic.Sevens.Helper;
using UnityEngine;

namespace Logic.Sevens
{
    public class SevensController : LogicControllerAdvancedBase
    {
        public ItemCollection shop;
        public ReceiptCollection receipts;
        public string UserAvatarUrl
        {
            // Read and written through SaveData on each access with no cached copy; empty when
            // unset.
            get { return SaveData.Get("user_avatar_url", string.Empty); }
            set { SaveData.Set("user_avatar_url", value); }
        }

        public GameMainLogic Initializer { get; protected set; }

        public string UserID
        {
            get { return SaveData.Get("user_id", string.Empty); }
            set { SaveData.Set("user_id", value); }
        }

        public string UserName
        {
            get { return SaveData.Get("my_name", string.Empty); }
            set
            {
                SaveData.Set("my_name", value);
                Debug.Log("Set user name: " + value);
            }
        }

        /// <summary>
        /// The name passed to start_game on restart; Sync overwrites it with the restored game's
        /// name.
        /// </summary>
        public string NameGame { get; set; }

        /// <summary>
        /// Whether the in-game menu is open; BaseGameBlock.IsWait.
        /// </summary>
        public bool IsMenuOpen { get; set; }

        public string RoomID { get; set; }

        public int PlayerCount { get; set; }

        public int PvpScore
        {
            // Defaults to 0 when nothing is stored.
            get { return SaveData.Get("multiplayer_score", 0); }
            set { SaveData.Set("multiplayer_score", value); }
        }

        public AuthType AuthType { get; set; }

        public GameSaveData SaveData { get; set; }

        public SevensConsole.SevensManager Manager { get; set; }

        public SevensConsole.MpStateGame MManager { get; set; }

        public PlayerAccount Account { get; set; }

        /// <summary>
        /// The getter returns only this cached field; nothing here reads game_balance back from
        /// PlayerPrefs.
        /// </summary>
        private int balance;
        public int Balance
        {
            get
            {
                return this.balance;
            }
            set
            {
                // Every set saves at once and notifies the UI, even when the value is unchanged.
                this.balance = value;
                PlayerPrefs.SetInt("game_balance", this.balance);
                PlayerPrefs.Save();
                this.DoGlobalEvent(this, "on_balance_changed", new object[] { this.balance });
            }
        }

        private ItemModel chooseBoard;
        public ItemModel ChooseBoard
        {
            get
            {
                return chooseBoard;
            }
            set
            {
                this.chooseBoard = value;
                // value must not be null, because its ItemId is read here.
                PlayerPrefs.SetString("choose_game_board", value.ItemId);
                PlayerPrefs.Save();
                this.DoGlobalEvent(this, "on_game_board_changed", new object[] { value.ItemId });
            }
        }

        private ItemModel chooseBg;
        public ItemModel ChooseBg
        {
            get
            {
                return chooseBg;
            }
            set
            {
                this.chooseBg = value;
                PlayerPrefs.SetString("choose_game_bg", value.ItemId);
                PlayerPrefs.Save();
                this.DoGlobalEvent(this, "on_game_bg_changed", new object[] { value.ItemId });
            }
        }

        public delegate void DChanged(params object[] args);

        public override void OnUpdate(float deltaTime, params object[] args)
        {
            // With no active block, the update is dropped.
            if (this.Active != null)
            {
                this.UnityActive.OnUpdate(deltaTime, args);
            }
        }

        public override void Do(params object[] args)
        {
            if (this.Active != null)
            {
                this.UnityActive.Do(args);
            }
        }

        public override void Init()
        {
            // SaveData must exist before the init block runs, since blocks read it through the
            // controller.
            this.SaveData = new GameSaveData();
            SetActiveLogic("init");
        }

        public SevensController(GameMainLogic initializer, string nameGame)
        {
            this.Initializer = initializer;
            NameGame = nameGame;
            this.RoomID = string.Empty;
            this.receipts = new ReceiptCollection();
            // Each block is created once here and registered under its name, so SetActiveLogic
            // calls elsewhere must use exactly these names.
            AddLogicBlocks();
        }

        protected void AddLogicBlocks()
        {
            Add("init", new Init());
            Add("lobby", new Lobby());
            Add("select_game", new SelectGame());

            Add("account", new SevensAccount());

            Add("mp_init", new MpInit());
            Add("mp_connect", new MpConnect());
            Add("mp_opponent_wait", new MpOpponentWait());
            Add("mp_r", new MpR());
            Add("mp_30", new Mp30());
            Add("mp_31", new Mp31());
            Add("mp_32", new Mp32());
            Add("mp_33", new Mp33());
            Add("mp_select_run", new MpSelectRun());
            Add("mp_rival_run", new MpRivalRun());
            Add("mp_player_run", new MpPlayerRun());
            Add("mp_start_tournament", new MpTournamentStart());
            Add("mp_wait_revenge", new MpWaitRevenge());
            Add("mp_game_over", new MpGameOver());
            Add("mp_tournament_over", new MpTournamentOver());
            Add("mp_disconnect", new MpDisconnect());

            Add("rules", new Rules());
            Add("records", new Records());
            Add("shop", new AppShopInit());
            Add("appshopready", new AppShopReady());
            Add("appshopglobalbuy", new AppShopGlobalBuy());
            Add("appshoplocalbuy", new AppShopLocalBuy());
            Add("appshopsendreceipt", new AppShopSendReceipt());
            Add("appshoptransactionrestore", new AppShopTransactionsRestore());
            Add("appshoprestorelocalbuy", new AppShopRestoreLocalBuy());
            Add("appshopmessage", new AppShopMessage());
            Add("appfastbuy", new AppShopFastBuy());
            Add("settings", new Settings());

            //game
            Add("start_game", new StartGame());
            Add("start_tournament", new StartTournament());
            Add("sync", new Sync());
            Add("top_score", new TopScore());
            Add("main_block", new MainBlock());
            Add("player_run", new PlayerRun());
            Add("rival_run", new RivalRun());
            Add("game_over", new GameOver());
            Add("tournament_over", new TournamentOver());
        }

        public string CardDeck
        {
            get
            {
                // Four known board ids map to deck names; any other value, including no stored
                // choice, yields satin.
                switch (SaveData.Get("choose_game_board", string.Empty))
                {
                    case "ru.evrevex.sevens.rococo":
                        return "rococo";
                    case "ru.evrevex.sevens.atlasnaya":
                        return "satin";
                    case "ru.evrevex.sevens.eezsee":
                        return "easesee";
                    case "ru.evrevex.sevens.russian":
                        return "russtile";
                }
                return "satin";
            }
        }
    }

}
