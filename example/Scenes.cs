/*
 * Builds each scene in code as a tree of GameObjects whose components are joined by setting their
 * public fields directly. Common must run first in every scene: it makes the camera and the shared
 * show and hide transforms that Screen and Message read, and puts hide at x = Offscreen. Screen
 * and Message create top objects parked at hide, add a controller and its assigner, and point the
 * controller at show and hide. Every button is built the same way, as a text object with a
 * collider and a tk2dSimpleButton, so Host can read a label off each button.
 */
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The scenes, as short tables: each object's name, its components, its buttons and texts, and
    /// the inspector fields a scene would set. Screens wait off screen until they are shown.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Hidden screens sit this far along x; Host counts only objects within half of it as
        /// shown.
        /// </summary>
        public const float Offscreen = 1000f;

        /// <summary>
        /// Shared by every screen built after the last Common call; before Common they are null,
        /// and Screen or Message would fail at hide.localPosition.
        /// </summary>
        private static Transform show;
        private static Transform hide;

        /// <summary>
        /// The full game: every screen with its controllers and services, with GameMainLogic, whose
        /// controller the assigners look up, added last.
        /// </summary>
        public static void Game()
        {
            Common();
            Obj("MainSettings").AddComponent<MainSettings>();
            // The text manager gets an empty array of meshes.
            Obj("GameTextManager").AddComponent<GameTextManager>().meshes = new TextMesh[0];
            var curtain = Curtain();
            curtain.gameObject.AddComponent<CurtainAssigner>();
            Obj("GameUnit").AddComponent<GameUnitAssigner>();

            // Buttons are created in the order given, so each controller's buttons array follows
            // these names.
            var lobby = Screen<LobbyController, LobbyAssigner>("lobby", "new_game", "multiplayer", "rules", "records", "options", "shop", "exit");
            lobby.resultName = "on_button";
            // Music is a plain text on the lobby, not a button.
            lobby.music = Text(lobby.gameObject, "music");
            Screen<SelectGameController, SelectGameAssigner>("select_game", "seven", "nine", "help", "close");

            var table = Screen<SimpleMovement, GameplayAssigner>("table");
            table.Initialization();
            // The menu button lives on the table but is put first in game_menu's buttons, so music
            // is buttons[1] and its label is that button's own TextMesh.
            var menuButton = Button(table.gameObject, "menu");
            var players = Child(table.gameObject, "players").AddComponent<PlayerController>();
            players.gameObject.AddComponent<PlayerAssigner>();
            players.gameObject.AddComponent<ScreenPlayerAssigner>();
            // Four seats, numbered 0 to 3, each with a name text and a hand transform.
            players.names = Enumerable.Range(0, 4).Select(i => Text(players.gameObject, "player" + i)).ToArray();
            players.hands = Enumerable.Range(0, 4).Select(i => Child(players.gameObject, "hand" + i).transform).ToArray();
            players.turn = Text(players.gameObject, "turn");
            var deck = Child(table.gameObject, "deck").AddComponent<DeckController>();
            deck.gameObject.AddComponent<DeckAssigner>();
            deck.deckName = deck.gameObject.AddComponent<TextMesh>();
            var field = Child(table.gameObject, "field").AddComponent<FieldController>();
            field.gameObject.AddComponent<FieldAssigner>();
            // The field object itself is made clickable; it gets no TextMesh.
            field.field = AddButton(field.gameObject);
            // One row per suit, as many rows as Card.CountSuit.
            field.rows = Enumerable.Range(0, SevensConsole.Card.CountSuit).Select(i => Child(field.gameObject, "row" + i).transform).ToArray();
            var bank = Child(table.gameObject, "bank").AddComponent<BankController>();
            bank.gameObject.AddComponent<BankAssigner>();
            bank.credits = Enumerable.Range(0, 4).Select(i => Text(bank.gameObject, "credits" + i).gameObject.AddComponent<Digital>()).ToArray();
            bank.bank = Text(bank.gameObject, "bank").gameObject.AddComponent<Digital>();
            var timer = Child(table.gameObject, "timer").AddComponent<TimerController>();
            timer.gameObject.AddComponent<TimerAssigner>();
            timer.seconds = Text(timer.gameObject, "seconds");

            var menuObject = Obj("game_menu");
            // Built by hand rather than through Screen, but parked at hide in the same way.
            menuObject.transform.localPosition = hide.localPosition;
            menuObject.AddComponent<SmoothMovement>();
            var menu = menuObject.AddComponent<GameMenuController>();
            menuObject.AddComponent<GameMenuAssigner>();
            menu.positionShow = show;
            menu.positionHide = hide;
            menu.buttons = new[] { menuButton }.Concat(new[] { "music", "restart", "exit", "close" }.Select(b => Button(menuObject, b))).ToArray();
            menu.music = menu.buttons[1].GetComponent<TextMesh>();

            // The buttons are lobby then revenge, so buttons[1] is revenge.
            var over = Screen<TableCreditsController, TableCreditsAssigner>("game_over", "lobby", "revenge");
            over.seats = Enumerable.Range(0, 4).Select(i => Text(over.gameObject, "seat" + i)).ToArray();
            over.result = Text(over.gameObject, "result");
            over.revenge = over.buttons[1];

            var rules = Screen<RulesController, RulesAssigner>("rules");
            // The rules buttons are built here rather than through names passed to Screen.
            rules.buttons = Buttons(rules.gameObject, "arrow_left", "arrow_right", "close");
            rules.mesh = Text(rules.gameObject, "text");
            var settings = Screen<SettingsController, SettingsAssigner>("settings", "music", "moves", "account", "close");
            // buttons[0] and buttons[1] are music and moves, in the order passed to Screen.
            settings.music = settings.buttons[0].GetComponent<TextMesh>();
            settings.moves = settings.buttons[1].GetComponent<TextMesh>();

            // A button and the statistic child are both named local; they are separate objects.
            var records = Screen<RecordsController, RecordsAssigner>("records", "global", "local", "close");
            records.playerName = Text(records.gameObject, "name");
            records.nameEdit = Child(records.gameObject, "name_edit");
            records.nameInput = Text(records.nameEdit, "input");
            Text(records.nameEdit, "prompt").text = "Your name:";
            records.ok = Button(records.nameEdit, "ok");
            records.statistic = Child(records.gameObject, "local").AddComponent<StatisticPlayer>();
            // UniversalAssigner builds its event names from the object's name, so this panel
            // answers on_local_show and on_local_hide.
            records.statistic.gameObject.AddComponent<UniversalAssigner>();
            records.statistic.positionShow = show;
            records.statistic.positionHide = hide;
            // This position is local, so the panel sits 1000 to the right of the records screen
            // and Host leaves it out until it moves.
            records.statistic.transform.localPosition = hide.localPosition;
            // The statistic panel shares the records screen's close button, buttons[2].
            records.statistic.buttonClose = records.buttons[2];
            records.statistic.credits = Text(records.statistic.gameObject, "credits");
            records.statistic.totalGames = Text(records.statistic.gameObject, "games");
            records.statistic.totalWin = Text(records.statistic.gameObject, "won");
            records.statistic.totalLose = Text(records.statistic.gameObject, "lost");
            records.statistic.coeficient = Text(records.statistic.gameObject, "ratio");
            var top = Screen<TopScoreController, TopScoreAssigner>("top_score");
            top.background = Child(top.gameObject, "background").AddComponent<SpriteRenderer>();
            top.buttonClose = Button(top.gameObject, "close");
            top.meshNames = new[] { Text(top.gameObject, "name") };
            top.meshScore = new[] { Text(top.gameObject, "score") };
            top.positionUp = Child(top.gameObject, "up").transform;
            // Up sits 5 units above the list; down stays at its origin.
            top.positionUp.localPosition = new Vector3(0, 5, 0);
            top.positionDown = Child(top.gameObject, "down").transform;
            top.selectColor = Color.yellow;
            var net = Obj("NetController");
            var rpc = net.AddComponent<AFJsonRpc>();
            net.AddComponent<NetController>().jsonRPC = rpc;
            net.AddComponent<JsonRpcAssigner>();

            var socket = Obj("Socket");
            socket.AddComponent<Logic.Sevens.Connections.SocketClient>();
            socket.AddComponent<MultiplayerAssigner>();
            Obj("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();

            Obj("VkApi").AddComponent<com.playGenesis.VkUnityPlugin.VkApi>();
            Obj("FbApi").AddComponent<FbApi>();
            var auth = Obj("SocialAuth");
            auth.AddComponent<com.playGenesis.VkUnityPlugin.Downloader>();
            auth.AddComponent<SocialAuthController>();
            auth.AddComponent<SocialAuthAssigner>();
            auth.AddComponent<AvatarController>();
            // These account buttons are made only if AccountController is a ButtonPanel, as Screen
            // decides.
            Screen<AccountController, AccountAssigner>("account", "VkBtn", "FbBtn", "GglBtn", "TwBtn", "CloseAccountBtn", "CreateAccountBtn", "OkAccountMessBtn");

            var shop = Screen<ShopController, ShopAssigner>("shop", "restore", "close");
            shop.balance = Text(shop.gameObject, "balance");
            shop.gameObject.AddComponent<ShopBilling>();
            var afApi = Obj("AfApi");
            afApi.AddComponent<AfApiRoulette>();
            afApi.AddComponent<AfApiAssigner>();

            var mp = Message<MpMessageAssigner>("mp_message");
            // The spinner is a text of three dots that Rotator turns; the message's assigner is
            // handed its object.
            var spinner = Text(mp.gameObject, "spinner");
            spinner.text = "...";
            spinner.gameObject.AddComponent<Rotator>();
            mp.GetComponent<MpMessageAssigner>().spinner = spinner.gameObject;
            Message<MessageAssigner>("message");

            Obj("GameMainLogic").AddComponent<GameMainLogic>();
        }

        /// <summary>
        /// DemoCurtainTests' scene: a curtain, a UI text and the demo.
        /// </summary>
        public static UnityEngine.UI.Text DemoCurtain()
        {
            Common();
            var curtain = Curtain();
            var demo = curtain.gameObject.AddComponent<DemoCurtainTests>();
            demo.text = Obj("text").AddComponent<UnityEngine.UI.Text>();
            return demo.text;
        }

        /// <summary>
        /// DemoNetController's scene: the score server's client and the demo's buttons.
        /// </summary>
        public static void DemoNet()
        {
            Common();
            Obj("MainSettings").AddComponent<MainSettings>();
            var net = Obj("NetController");
            var rpc = net.AddComponent<AFJsonRpc>();
            var controller = net.AddComponent<NetController>();
            controller.jsonRPC = rpc;
            net.AddComponent<DemoNetController>().netController = controller;
        }

        private static void Common()
        {
            // A new GameObject starts at the origin, so show marks where shown screens go.
            Obj("Main Camera").AddComponent<Camera>();
            show = Obj("show").transform;
            hide = Obj("hide").transform;
            hide.localPosition = new Vector3(Offscreen, 0, 0);
        }

        private static CurtainController Curtain()
        {
            var curtain = Obj("curtain").AddComponent<CurtainController>();
            curtain.background = Child(curtain.gameObject, "background").AddComponent<SpriteRenderer>();
            curtain.foreground = Child(curtain.gameObject, "foreground").AddComponent<SpriteRenderer>();
            return curtain;
        }

        private static T Screen<T, TAssigner>(string name, params string[] buttons) where T : SimpleMovement where TAssigner : Component
        {
            var screen = Obj(name);
            // Screens start hidden, at hide's position.
            screen.transform.localPosition = hide.localPosition;
            var component = screen.AddComponent<T>();
            screen.AddComponent<TAssigner>();
            component.positionShow = show;
            component.positionHide = hide;
            // The button names are used only when the controller is a ButtonPanel; for any other
            // controller no buttons are made.
            var panel = component as ButtonPanel;
            if (panel != null)
            {
                panel.buttons = Buttons(screen, buttons);
            }
            return component;
        }

        private static SmallMessage Message<TAssigner>(string name) where TAssigner : Component
        {
            var message = Obj(name);
            message.transform.localPosition = hide.localPosition;
            var small = message.AddComponent<SmallMessage>();
            message.AddComponent<TAssigner>();
            small.positionShow = show;
            small.positionHide = hide;
            // Every message has one text and a close button.
            small.meshMessage = Text(message, "text");
            small.simpleButton = Button(message, "close");
            return small;
        }

        /// <summary>
        /// Objects made here have no parent, so Host treats them as candidate screens.
        /// </summary>
        private static GameObject Obj(string name)
        {
            return new GameObject(name);
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            // Passing false keeps the child's local position at zero, so it starts exactly at its
            // parent.
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static TextMesh Text(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<TextMesh>();
        }

        private static tk2dSimpleButton[] Buttons(GameObject parent, params string[] names)
        {
            return names.Select(b => Button(parent, b)).ToArray();
        }

        private static tk2dSimpleButton Button(GameObject parent, string name)
        {
            // The button's label is a TextMesh on the same object, which is what Host prints after
            // the name.
            return AddButton(Text(parent, name).gameObject);
        }

        private static tk2dSimpleButton AddButton(GameObject gameObject)
        {
            // The collider is the clickable area the button needs.
            gameObject.AddComponent<BoxCollider>();
            return gameObject.AddComponent<tk2dSimpleButton>();
        }
    }
}
