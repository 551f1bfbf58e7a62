using System;
using UnityEngine;

/// <summary>
/// The in-game menu: a panel that slides in and out; its buttons, and the table's menu button,
/// report menu_button with their names.
/// </summary>
public class GameMenuController : ComponentMovement, IGameComponent
{
    public tk2dSimpleButton[] buttons = new tk2dSimpleButton[0];
    public TextMesh music;

    public override event DLogicEvent OnResult;

    void Awake()
    {
        Initialization();
        foreach (var button in buttons)
        {
            button.OnClickEnable += HandleOnClickEnable;
        }
    }

    public void SwitchMusic(bool on)
    {
        if (music != null)
        {
            music.text = on ? GameTextManager.textMusicOn : GameTextManager.textMusicOff;
        }
    }

    void HandleOnClickEnable(object sender, EventArgs e)
    {
        OnResult(this, new LogicEventArgs("menu_button", ((tk2dSimpleButton)sender).name));
    }
}

/// <summary>
/// The table at the end of a match: each seat's name and credits, who won, and the way back to the
/// lobby or, after an online game, a rematch.
/// </summary>
public class TableCreditsController : ButtonPanel
{
    public TextMesh[] seats = new TextMesh[0];
    public TextMesh result;
    public tk2dSimpleButton revenge;

    /// <summary>
    /// args: the players, this player's seat, whether this player won, and the mode (2 after an
    /// online game that can be played again).
    /// </summary>
    public override void Show(params object[] args)
    {
        var players = (SevensConsole.PlayerCollection)args[0];
        for (int i = 0; i < seats.Length; i++)
        {
            seats[i].text = i < players.Count ? players[i].Name + ": " + players[i].Credits : string.Empty;
        }
        result.text = (bool)args[2] ? GameTextManager.textYouWin : GameTextManager.textYouLoss;
        revenge.Enabled = (int)args[3] == 2;
        base.Show(args);
    }

    protected override void HandleOnClickEnable(object sender, EventArgs e)
    {
        Report(((tk2dSimpleButton)sender).name == "revenge" ? "end_revange" : "end_in_lobby");
    }
}
