/*
 * Sends API requests either as a GET with URL-encoded arguments to host or as a POST with a
 * hand-built JSON object to hostPost. Each outcome reaches OnAfApiResponse as an AfApiResponse: a
 * status of 200 or 201 carries the body text, other statuses carry only the code, and a transport
 * exception becomes status 500. Send starts the _send coroutine and returns the request id before
 * any response arrives. A second POST path built on HttpWebRequest passes wp8Request and
 * wp8Response between callbacks, and isPostProcess tells PostWP8 when to read the result.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using HTTP;
using ru.evrevex.utils;
using System.IO;
using System.Text;
using LitJson;

public class AfApi : MonoBehaviour {

	public delegate void DAfApiResponse (AfApiResponse apiresponse);
	public event DAfApiResponse OnAfApiResponse;

	#region request
	public class AfApiRequest {

		public enum AfApiHttpMethod
		{
			GET = 0,
			POST = 1
		}
		public AfApiHttpMethod HttpMethod;

		/// <summary>
		/// Shared by every request; each constructor call takes the next value, counting up from a
		/// random start between 0 and 9999.
		/// </summary>
		private static int lastId = UnityEngine.Random.Range (0, 10000);

		public AfApiRequest (string method, Dictionary<string,object> args) {
			Method = method;
			Args = args;
			Id = lastId++;
		}
		
		public AfApiRequest (string method) : this(method, new Dictionary<string, object>()) {}
		
		public string Method { get; set; }
		
		public Dictionary<string,object> Args { get; protected set; }
		
		public int Id { get; set; }

		/// <summary>
		/// Writes the id into Args as a string before encoding, so the id is always in the query
		/// and replaces any caller-supplied id entry. Values are escaped with Uri.EscapeDataString
		/// but keys are not; for example, user "a b" with Id 5 yields user=a%20b and id=5 joined by
		/// &amp;.
		/// </summary>
		public string ToUrlArgs () {
			if (Args == null) Args = new Dictionary<string, object>();
			Args["id"] = Id.ToString();
			List<string> args = new List<string>();
			foreach (string key in Args.Keys) args.Add(string.Format("{0}={1}", key, Uri.EscapeDataString(Args[key].ToString())));
			return string.Join("&", args.ToArray());
		}

		/// <summary>
		/// Writes id first, then one member per argument. Ints go in as written, JsonData uses its
		/// own ToJson, arrays of string, int, float or double go through JsonMapper, and strings
		/// and other values go through ToJson below.
		/// </summary>
		public string ToPOST () {
			string result = "{";
			result += string.Format ("\"id\":{0},", Id);
			List<string> req_param = new List<string>();
			foreach (string key in Args.Keys)
			{
				if (Args[key].GetType() == typeof(int)) req_param.Add(string.Format("\"{0}\":{1}", key, Args[key]));
				else if(Args[key].GetType() == typeof(string)) req_param.Add(string.Format("\"{0}\":{1}", key, ToJson(Args[key])));
				else if(Args[key].GetType() == typeof(string[]) || Args[key].GetType() == typeof(int[]) || Args[key].GetType() == typeof(float[]) || Args[key].GetType() == typeof(double[])) req_param.Add(string.Format("\"{0}\":{1}", key, JsonMapper.ToJson(Args[key])));
				else if(Args[key].GetType() == typeof(JsonData)) req_param.Add(string.Format("\"{0}\":{1}", key, ((JsonData)Args[key]).ToJson()));
				else req_param.Add(string.Format("\"{0}\":{1}", key, ToJson(Args[key])));
			}
			result += string.Join(",", req_param.ToArray());
			// TrimEnd drops the comma left after id when Args is empty, giving {"id":3} rather
			// than {"id":3,}.
			result = result.TrimEnd(',') + "}";
			return result;
		}
		// A value alone, as the mapper writes it inside an object.
		private static string ToJson (object value) {
			JsonWriter writer = new JsonWriter ();
			writer.Validate = false;
			JsonMapper.ToJson (value, writer);
			return writer.ToString ();
		}
		public string ToPOST (string par) {
			
			string result = "{";
			result += string.Format ("\"id\":{0},", Id);
			Debug.Log(" RESULT = " + result + "}");
			return result;
		}
	}
	#endregion
	#region response
	public class AfApiResponse {

		public AfApiResponse (string text)
		{
			Result = new AfApiResult(text);
			StatusCode = 200;
		}

		/// <summary>
		/// Leaves Result null, so readers must check StatusCode before using Result.
		/// </summary>
		public AfApiResponse (int code)
		{
			StatusCode = code;
		}

		public AfApiResponse (int code, string text)
		{
			StatusCode = code;
			Result = new AfApiResult(text);
		}

		public int Id { get; protected set; }

		public AfApiResult Result { get; protected set; }
		
		public string Error { get; protected set; }

		public int StatusCode { get; protected set; }
		#region result
		public class AfApiResult {
			
			public AfApiResult (string result)
			{
				Result = result;
			}
			
			public string Result { get; protected set; }

			private JsonData _toJson = null;
			public JsonData ToJson ()
			{
				// Parses once and caches the result; if parsing fails, nothing is cached and each
				// call throws again.
				return _toJson ?? (_toJson = JsonMapper.ToObject (Result));
			}
		}
		#endregion
	}
	#endregion

	#region Request



	
	private AfApiRequest wp8Request;
	
	private HttpWebResponse wp8Response;

	public string host = "";

	public string hostPost = "";
	
	private IEnumerator _send (AfApiRequest apirequest)
	{

		// Both branches poll once per frame with no timeout until the transfer finishes.
		if (apirequest.HttpMethod == AfApiRequest.AfApiHttpMethod.GET) {
						string url = host + "?" + apirequest.ToUrlArgs ();
				Debug.LogError ("GET url = " + url);
						HTTP.Request webrequest = new HTTP.Request ("GET", url);
						webrequest.Send ();
						
						while (!webrequest.isDone) {
								yield return new WaitForEndOfFrame();
						}
						
						AfApiResponse apiresponse;
						
						if (webrequest.exception == null) {
								HTTP.Response webresponse = webrequest.response;
								switch (webresponse.status) {
								case 200:
								case 201:
										apiresponse = new AfApiResponse (webresponse.Text);
										break;

								default:
										apiresponse = new AfApiResponse (webresponse.status);
										break;
								}
								OnAfApiResponse (apiresponse);
						} else {
								apiresponse = new AfApiResponse (500);
								OnAfApiResponse (apiresponse);
						}

		} else {
			// POST requests go to hostPost, not host.
			string url = this.hostPost;
			HTTP.Request webrequest = new HTTP.Request ("POST", url);
			webrequest.Text = apirequest.ToPOST ();
			
			webrequest.Send ();
			
			while (!webrequest.isDone) {
				yield return new WaitForEndOfFrame ();
			}
			
			AfApiResponse apiresponse;
			if (webrequest.exception == null) {
				HTTP.Response webresponse = webrequest.response;
				switch (webresponse.status) {
				case 200:
				case 201:
					apiresponse = new AfApiResponse (webresponse.Text);
					break;
					
				default:
					apiresponse = new AfApiResponse (webresponse.status);
					break;
				}
				
				OnAfApiResponse (apiresponse);
			} else {
				apiresponse = new AfApiResponse (500);
				OnAfApiResponse (apiresponse);
			}
		}
	}
	/// <summary>
	/// Returns the id at once; the response arrives later through OnAfApiResponse.
	/// </summary>
	public int Send (AfApiRequest apirequest)
	{
		StartCoroutine (_send (apirequest));
		return apirequest.Id;
	}

	/// <summary>
	/// A method string other than GET or POST leaves HttpMethod unchanged, and for a new request
	/// that is GET, the enum's zero value.
	/// </summary>
	public int Send (AfApiRequest apirequest, string method)
	{
		switch (method) {
						case "GET":
								apirequest.HttpMethod = AfApiRequest.AfApiHttpMethod.GET;
								break;
						case "POST":
								apirequest.HttpMethod = AfApiRequest.AfApiHttpMethod.POST;
								break;
				}

		StartCoroutine (_send (apirequest));
		return apirequest.Id;
	}

	/// <summary>
	/// POSTs to host with a body taken from wp8Request in GetRequestStreamCallback. isPostProcess
	/// is set here and cleared by GetRequestCallback, so PostWP8 waits until a response or a
	/// failure is recorded.
	/// </summary>
	private void WebRequest ()
	{
		HttpWebRequest request = System.Net.WebRequest.Create (host) as HttpWebRequest;
		request.ContentType = "application/json";
		request.Method = "POST";
		request.BeginGetRequestStream (GetRequestStreamCallback, request);
		
		isPostProcess = true;
		StartCoroutine("PostWP8");
	}
	
	private void GetRequestStreamCallback (System.IAsyncResult ar)
	{
		HttpWebRequest request = (HttpWebRequest)ar.AsyncState;
		Stream postStream = request.EndGetRequestStream(ar);
		byte[] byteArray = Encoding.UTF8.GetBytes(wp8Request.ToPOST ());

		postStream.Write(byteArray, 0, byteArray.Length);
		postStream.Close();
		
		request.BeginGetResponse(GetRequestCallback, request);
	}
	
	private void GetRequestCallback (IAsyncResult result) {
		HttpWebRequest request = result.AsyncState as HttpWebRequest;
		if (request != null)
		{
			try 
			{
				// Get the response
				HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(result);
				Debug.Log("OK!");
				wp8Response = response;
			}
			catch (WebException)
			{
				// A null response makes PostWP8 report status 500.
				wp8Response = null;
			}
			finally
			{
				isPostProcess = false;
			}
		}
	}
	
	private bool isPostProcess = false;

	private IEnumerator PostWP8 ()
	{
		while (isPostProcess) { yield return new WaitForEndOfFrame(); }
		AfApiResponse apiresponse;
		if (wp8Response != null) {
			// Get the response stream
			using (StreamReader reader = new StreamReader(wp8Response.GetResponseStream()))
			{
				// Read the response
				string text = reader.ReadToEnd();
				Debug.Log(text);
				switch (wp8Response.StatusCode) {
				case HttpStatusCode.OK:
				case HttpStatusCode.Created:
					apiresponse = new AfApiResponse(text);
					break;
					
				default:
					apiresponse = new AfApiResponse((int)wp8Response.StatusCode);
					break;
				}
				OnAfApiResponse(apiresponse);
			}
		} else {
			apiresponse = new AfApiResponse(500);
			OnAfApiResponse(apiresponse);
		}
	}

	public int Send (string method)
	{
		return Send (new AfApiRequest (method));
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion
		
}
