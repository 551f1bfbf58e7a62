/*
 * Entered by MpR after a defense_ok response, it branches on whether the local seat is the active
 * one.
 */
namespace Logic.Sevens
{
	public class Mp32 : SevensUnityLogicAdvanced, ILogic, IUnityLogic
	{
		public override void OnEnter(params object[] args)
		{
			if (this.MManager.IndexPlayer == this.MManager.IndexActive)
			{
				this.AddBonePlayer();
			}
			else
			{
				this.AddBoneRival();
			}
		}

		private void AddBoneRival()
		{
		}

		private void AddBonePlayer()
		{
		}
	}
}
