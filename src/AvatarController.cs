/*
 * Tracks the opponent's avatar sprite. An "on_download_opp_avatar" global event asks the shared
 * Downloader to fetch a URL tagged "avatar". When a matching download succeeds, its texture
 * becomes a sprite that is stored in StaticHelpers.OppAvatar and broadcast as "on_set_avatar".
 */
using System;
using UnityEngine;
using com.playGenesis.VkUnityPlugin;

public class AvatarController : AssignerBase, IAssigner
{
	public Sprite DefaultAvatar;
	
	#region IAssigner implementation
	public Downloader downl;

	public override void Start ()
	{
		if (null == downl) {
			downl = GameObject.Find ("SocialAuth").GetComponent<Downloader> ();
		}
		// Any request code starting with "avatar" matches, and a download with an error is
		// ignored.
		downl.DownloadFinished += (s1, e1) => {
			if(string.IsNullOrEmpty(e1.www.error)&&e1.reqcode.StartsWith("avatar"))
			{
				Debug.Log("Entered Here Ava Controller");
				// The rect spans the whole texture, and the pivot (0.5, 0.5) centres the sprite.
				StaticHelpers.OppAvatar = Sprite.Create(e1.www.texture,new Rect(0,0,e1.www.texture.width,e1.www.texture.height),new Vector2(0.5f,0.5f));
				Controller.DoGlobalEvent (this, new LogicEventArgs ("on_set_avatar", StaticHelpers.OppAvatar));
			}
		};

		StaticHelpers.MyAvatar = StaticHelpers.LoadTextureFromFile ("myava",DefaultAvatar);
		// The opponent shows the default sprite until a download replaces it.
		StaticHelpers.OppAvatar = DefaultAvatar;
		StaticHelpers.DefaultAvatar = DefaultAvatar;

		base.Start ();
	}

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch(args.EventName)
		{
		case "on_download_opp_avatar":
			DownloadAvatar(args.Args[0]);
			break;
		}
	}
	#endregion
	void DownloadAvatar(params object[] args)
	{
		var avatarPath = args[0] as string;
		// A null, empty or non-string argument starts no download.
		if(!string.IsNullOrEmpty(avatarPath))
		{
			downl.download(avatarPath,"avatar");
		}
	}
}
