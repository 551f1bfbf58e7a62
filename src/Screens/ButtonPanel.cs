using System;
using UnityEngine;

/// <summary>
/// A screen whose buttons report their object's names as one result.
/// </summary>
public class ButtonPanel : SimpleMovement, IGameComponent
{
    public tk2dSimpleButton[] buttons = new tk2dSimpleButton[0];

    /// <summary>
    /// The name of the result each button raises, with the button's name as its argument.
    /// </summary>
    public string resultName = "button";

    public override event DLogicEvent OnResult;

    protected virtual void Awake()
    {
        Initialization();
        foreach (var button in buttons)
        {
            button.OnClickEnable += HandleOnClickEnable;
        }
    }

    protected virtual void HandleOnClickEnable(object sender, EventArgs e)
    {
        Report(resultName, ((tk2dSimpleButton)sender).name);
    }

    protected void Report(string eventName, params object[] args)
    {
        if (OnResult != null)
        {
            OnResult(this, new LogicEventArgs(eventName, args));
        }
    }

    /// <summary>
    /// Shows a music state on a label.
    /// </summary>
    protected static void ShowMusic(TextMesh label, bool music)
    {
        if (label != null)
        {
            label.text = music ? GameTextManager.textMusicOn : GameTextManager.textMusicOff;
        }
    }
}

/// <summary>
/// The lobby: its buttons report on_button, and a label shows whether music is on.
/// </summary>
public class LobbyController : ButtonPanel
{
    public TextMesh music;

    public void SwitchMusic(bool on)
    {
        ShowMusic(music, on);
    }
}

/// <summary>
/// The choice of Sevens or Nines.
/// </summary>
public class SelectGameController : ButtonPanel
{
}

/// <summary>
/// Settings: music on or off and the card input mode, each shown on a label.
/// </summary>
public class SettingsController : ButtonPanel
{
    public TextMesh music;
    public TextMesh moves;

    public override void Show(params object[] args)
    {
        RefrechState();
        base.Show(args);
    }

    public void RefrechState()
    {
        ShowMusic(music, MainSettings.Music);
        moves.text = MainSettings.CardClick ? GameTextManager.textClick
            : MainSettings.CardDoubleClick ? GameTextManager.textDoubleClick : GameTextManager.textMove;
    }
}
