using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Records: the player's name, a name editor that takes typed text, and the local statistics.
/// </summary>
public class RecordsController : ButtonPanel
{
    public TextMesh playerName;
    public GameObject nameEdit;
    public TextMesh nameInput;
    public tk2dSimpleButton ok;
    public StatisticPlayer statistic;

    private PlayerAccount account;

    protected override void Awake()
    {
        base.Awake();
        ok.OnClickEnable += (sender, e) => Report("end_records_name", nameInput.text);
        nameEdit.SetActive(false);
    }

    /// <summary>
    /// args: the name and the account.
    /// </summary>
    public override void Show(params object[] args)
    {
        playerName.text = (string)args[0];
        account = (PlayerAccount)args[1];
        base.Show(args);
    }

    public void ShowNameEdit(string name)
    {
        nameInput.text = name;
        nameEdit.SetActive(true);
    }

    public void HideNameEdit()
    {
        nameEdit.SetActive(false);
    }

    public void GlobalGetTop()
    {
        statistic.Hide();
    }

    public void LocalStatistic(bool show)
    {
        if (show)
        {
            playerName.text = PlayerPrefs.GetString("my_name", string.Empty);
            statistic.Show(account);
        }
        else
        {
            statistic.Hide();
        }
    }

    void Update()
    {
        if (!nameEdit.activeSelf)
        {
            return;
        }
        foreach (char c in Input.inputString)
        {
            if (c == '\b')
            {
                nameInput.text = nameInput.text.Length > 0 ? nameInput.text.Substring(0, nameInput.text.Length - 1) : string.Empty;
            }
            else if (!char.IsControl(c))
            {
                nameInput.text += c;
            }
        }
    }
}

/// <summary>
/// The account screen: a button for each sign-in service. Each button's object is named by its id
/// (VkBtn, FbBtn, ...) and reports the key the logic reads.
/// </summary>
public class AccountController : ButtonPanel
{
    private static readonly string[][] Keys =
    {
        new[] { "VkBtn", "vkontakte" },
        new[] { "FbBtn", "facebook" },
        new[] { "GglBtn", "google" },
        new[] { "TwBtn", "twitter" },
        new[] { "CloseAccountBtn", "close_account" },
        new[] { "CreateAccountBtn", "btn_CreateAccountBtn" },
        new[] { "OkAccountMessBtn", "btn_OkAccountMessBtn" },
    };

    /// <summary>
    /// Enables just the buttons whose ids are given.
    /// </summary>
    public void EnableButtons(params object[] ids)
    {
        foreach (var button in buttons)
        {
            button.Enabled = ids.Contains(button.name);
        }
    }

    public void DisableButtons()
    {
        EnableButtons();
    }

    protected override void HandleOnClickEnable(object sender, EventArgs e)
    {
        string id = ((tk2dSimpleButton)sender).name;
        Report(resultName, Keys.First(k => k[0] == id)[1]);
    }
}
