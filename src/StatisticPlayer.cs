/*
 * Displays a player's statistics: Show sums wins and losses over every entry in the account's
 * statistics, fills the text meshes, then defers to the base Show, while the close button raises a
 * close result.
 */
using UnityEngine;

public class StatisticPlayer : SimpleMovement, IGameComponent
{
	public tk2dSimpleButton buttonClose;
	
	public TextMesh credits,
					totalGames,
					totalWin,
					totalLose,
					coeficient;
	
	public override event DLogicEvent OnResult;

	public override void Show (params object[] args)
	{
		PlayerAccount account = args[0] as PlayerAccount;
		
		int win = 0, loss = 0, games = 0;
		foreach (var s in account.Statistics)
		{
			win  += s.Value.nGameWin;
			loss += s.Value.nGameLoss;
		}
		
		games = win + loss;
		
		// Negative credit totals are displayed as 0.
		credits.text	  =  (account.CreditTotal < 0 ? 0 : account.CreditTotal).ToString();
		totalGames.text	  = games.ToString();
		totalWin.text	  = win.ToString();
		totalLose.text	  = loss.ToString();
		// Win ratio to two decimals, or 0.00 when no games were played; 3 wins out of 4 games
		// shows 0.75.
		coeficient.text	  = (games == 0 ? 0f : (float)win / games).ToString("0.00");

		base.Show(args);
	}

	#region MonoBehaviour implementation
	
	// Use this for initialization
	void Start ()
	{
		Initialization();
		buttonClose.OnClickEnable += HandleOnClickEnable;
		return;
	}
	
	// Update is called once per frame
	void Update ()
	{
		return;
	}
	
	#endregion

	private void HandleOnClickEnable (object sender, System.EventArgs e)
	{
		OnResult(this, new LogicEventArgs("close"));
	}
}
