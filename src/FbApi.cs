/*
 * Wraps Facebook SDK login, feed sharing and profile queries, and reports every outcome through
 * FbAuthStateChanged as pipe-separated strings such as "auth|ok", "auth|fail",
 * "get_user_data|error" or "get_user_data|ok|...". Login and share each initialize the SDK with
 * their own completion callback (SetInit or SetShare), which then continues the flow once the SDK
 * is ready.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class FbApi : MonoBehaviour
{
  
		public delegate void FbAuthEventHandler(object sender, string e);
	
		public event FbAuthEventHandler FbAuthStateChanged;

	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Once the SDK is initialized this does nothing, so a later login check has to go through
	/// loginOnFb, which reports only an existing session and never starts a login.
	/// </summary>
	public void openDialogForlogin ()
	{
		if (!FB.IsInitialized) {
			
			FB.Init (SetInit, OnHideUnity);
		}
	}

	public void loginOnFb ()
	{
		if (FB.IsLoggedIn) {
			Debug.Log ("IS LOGGED IN");
			string result = "auth|ok";
			this.FbAuthStateChanged (this, result);
		}
	}
	
	void Feed ()
	{
		string message = TextManager.GetString("It's your turn. Roll the dice.");
		// Caption and description are empty, and the localized turn message serves as the link
		// name.
		FB.Feed(
			linkCaption: string.Empty,
			link: "https://app.example/invite",
			linkName: message,
			linkDescription: string.Empty,
			picture: "https://images.example/feed.jpg");
	}

	public void Share ()
	{
		if (!FB.IsInitialized) {
			
			FB.Init (SetShare, OnHideUnity);
		} else {
			this.Feed ();
		}
	}

	private void SetInit ()
	{
		if (FB.IsLoggedIn) {
			Debug.Log ("IS LOGGED IN");
			string result = "auth|ok";
			this.FbAuthStateChanged (this, result);
		} else {
			// The callback judges success by FB.IsLoggedIn, not by the result object.
			FB.Login ("email,publish_actions,user_friends", LoginCallback);
		}
	}

	/// <summary>
	/// If the user is not logged in after init, nothing is posted.
	/// </summary>
	private void SetShare ()
	{
		if (FB.IsLoggedIn) {
			this.Feed ();
		}
	}

	void OnHideUnity (bool isGameShown)
	{
		Debug.Log ("ON HIDE UNITY");
	}

	void LoginCallback (FBResult result)
	{
		FbDebug.Log ("LOGIN CALLBACK");
		Debug.Log ("LOGIN CALLBACK");
		if(FB.IsLoggedIn)
		{ 
			Debug.Log ("Loggin OK");
			string resultStr = "auth|ok";
			this.FbAuthStateChanged (this, resultStr);
		}else
		{
			Debug.Log ("Loggin FAIL");
			string resultStr = "auth|fail";
			this.FbAuthStateChanged (this, resultStr);
		}
	}

	public void GetUserData ()
	{
		FB.API("/me?fields=id,first_name,last_name,picture",Facebook.HttpMethod.GET,GetUserDataCallback);
	}

	void GetUserDataCallback (FBResult result)
	{
		Debug.Log (result);
		string resultStr ; 
		if (result.Error != null) {
			Debug.LogError (result.Error);
			resultStr = "get_user_data|error";
			this.FbAuthStateChanged (this, resultStr);
			return;
		} else {
			resultStr = "get_user_data|ok";
			// Fields are appended in the order id, first_name, last_name and picture.data.url,
			// each after a "|", e.g. "get_user_data|ok|<id>|<first>|<last>|<url>". A missing field
			// is skipped, which shifts the positions of later fields.
			var dict = Facebook.MiniJSON.Json.Deserialize (result.Text) as Dictionary<string, object>;
			object v;
			if (dict.TryGetValue ("id", out v)) {
				resultStr += "|" + (string)v;
			}
			
			
			if (dict.TryGetValue ("first_name", out v)) {
				resultStr += "|" + (string)v;
			}
			
			if (dict.TryGetValue ("last_name", out v)) {
				resultStr += "|" + (string)v;
			}
			if (dict.ContainsKey ("picture")) {
				Dictionary<string, object> picture = (Dictionary<string,object>)dict ["picture"];
				Dictionary<string, object> pictureData = (Dictionary<string,object>)picture ["data"];
				resultStr += "|" + (string)pictureData ["url"];
			}
		}
		this.FbAuthStateChanged (this, resultStr);
	}
}
