/*
 * Sends JSON-RPC 2.0 calls as POST bodies and signed GET queries from a Unity component. Each
 * exchange runs as a coroutine and reports its outcome through the OnHttpError, OnJsonRpcError and
 * OnJsonRpcResponse events. JsonRpcRequest either sends a call at once or queues it while busy is
 * set. Update takes queued calls once busy clears, and it also advances the timeout counter that
 * the send coroutines poll. WebRequest and Get reset the attempt counters before starting a
 * coroutine, and a failed transfer restarts the same coroutine until currentRequestCount reaches
 * requestCount.
 */
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using UnityEngine;
using LitJson;
using ru.evrevex.utils;


public class AFJsonRpc : MonoBehaviour {

		public Queue<AFJsonRpcRequest> requestQueue = new Queue<AFJsonRpcRequest>();
		private bool busy = false;
		/// <summary>
		/// Static, so every instance shares one id sequence; it starts null and the Id getter seeds
		/// it on first read.
		/// </summary>
		private static long? id;
		public string host = "http://203.0.113.86:9010/lb/nardi/";
		public long? Id {
			
			get {
				// Range with int bounds excludes the upper one, so the first id is a random number
				// from 1 to 999.
				if (id == null)
						id = UnityEngine.Random.Range (1, 1000);
				return id;
			}

			set {
				id = value;
			}
		}

		public bool Busy {
			get { return busy; }
		}
		
		private string lastRequest = string.Empty;
		public delegate void DUniWebHttpError (int statusCode, Exception error);

		public delegate void DUniWebJsonRpcResponse (LitJson.JsonData data);

		public event DUniWebHttpError OnHttpError;
		public event DUniWebJsonRpcResponse OnJsonRpcError;
		public event DUniWebJsonRpcResponse OnJsonRpcResponse;

		/// <summary>
		/// Limits attempts per request. The first attempt counts 1 and a retry starts only while
		/// the count is below this, so with 5 a request is sent at most five times.
		/// </summary>
		public int requestCount = 5;
		private int currentRequestCount = 0;

		private string urlUpdate = string.Empty;


		/// <summary>
		/// Seconds spent on the request in flight; only Update advances it, and only while
		/// activeTimeRequest is true.
		/// </summary>
		private float counterTimeRequest = 0;
		private bool activeTimeRequest = false;

		public static string DeviceUID {
			get {
				// Lowercase hex MD5 of the device model followed by the device name, so the value
				// stays the same as long as both strings do.
				return GetMD5 (string.Empty + UnityEngine.SystemInfo.deviceModel + UnityEngine.SystemInfo.deviceName);
			}
		}
	
		/// <summary>
		/// Hashes the text's bytes in the platform default encoding and writes each byte as two
		/// lowercase hex digits, giving 32 characters; FormUrl uses it for the sig parameter.
		/// </summary>
		private static string GetMD5 (string text)
		{
			System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create ();
			byte[] hash = md5.ComputeHash (System.Text.Encoding.Default.GetBytes (text));
			
			// StringBuilder for hash
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < hash.Length; i++) {
				sb.Append (hash [i].ToString ("x2"));
			}
			return sb.ToString ();
		}

		void Awake ()
		{
				// Runs on every Awake, so any value set for host in the inspector is replaced at
				// startup.
				host = "http://203.0.113.13:8086/lb/nardi/";
		}
		
		void Start ()
		{
		}

		/// <summary>
		/// Builds the envelope by string formatting: params is the args array serialized by
		/// JsonMapper, so it is a JSON array, and id is the current Id. For example, method roll
		/// with args (2, "a") and Id 7 gives params [2,"a"] and id 7, and Id then becomes 8.
		/// </summary>
		private string getJsonRpcRequest (string method, params object[] args)
		{
				string json = "{" + string.Format (@"
""jsonrpc"" : ""2.0"",
""method"" : ""{0}"",
""params"" : {1},
""id"" : {2}
", method, JsonMapper.ToJson (args), Id) + "}";

				if (Id != null) {
						Id += 1;
				}
		
				Debug.LogError (json);

				return json;
		}

		/// <summary>
		/// Wraps _webRequest. On a caught exception it counts one in retryCount and starts itself
		/// again until the count reaches five, then reports through OnJsonRpcError, or through
		/// OnHttpError with 10000 for exceptions that are not AfJsonRpcException.
		/// </summary>
		private IEnumerator webRequest (string json)
		{
				try {
						return _webRequest (json);
				} catch (AfJsonRpcException e) {
						Debug.LogError ("JSON Exception found");
						retryCount++;
						if (retryCount < 5) {
								StartCoroutine (webRequest (json));
						}
						else
							OnJsonRpcError (e.JsonData);
				} catch (Exception e) {
						Debug.LogError ("System Exception found:" + e.Message);
						retryCount++;
						if (retryCount < 5) {
								StartCoroutine (webRequest (json));
						} else {
								OnHttpError (10000, e);

								// Builds an error envelope with id -1, so OnJsonRpcError
								// subscribers get the same shape as a server error.
								JsonData err_data = JsonMapper.ToObject (@"{ ""error"": ""httperror"", ""id"": -1, ""result"": """" }");
								OnJsonRpcError (err_data);
						}
				}

				return null;
		}
		private int retryCount = 0;

		private string responseResult = string.Empty;
		private string exceptionResult = string.Empty;


		/// <summary>
		/// Issues a GET to urlUpdate through HttpWebRequest and checks each frame for
		/// GetRequestCallback to fill responseResult or exceptionResult. After 10 seconds of frame
		/// time with neither set, it writes a timeout message itself.
		/// </summary>
		private IEnumerator GetRequest ()
		{
			// Both are cleared first because the loop waits for either of them to become non-null.
			responseResult = null;
			exceptionResult = null;
			float timeoutLimit = 10f;
			HttpWebRequest httpWebRequest = (HttpWebRequest)System.Net.WebRequest.Create (this.urlUpdate);
			httpWebRequest.BeginGetResponse (new AsyncCallback (this.GetRequestCallback), httpWebRequest);
			while (this.responseResult == null && this.exceptionResult == null) {
				yield return new WaitForEndOfFrame ();
				if ((timeoutLimit -= Time.deltaTime) < 0f) {
					this.exceptionResult = "Exception timeout response";
				}
			}
			if (this.responseResult == null) {
				this.OnHttpError (11111, new SystemException (this.exceptionResult));
			} else {
				JsonData jsonData = JsonMapper.ToObject (this.responseResult);
				this.OnJsonRpcResponse (jsonData);
			}
		}

		/// <summary>
		/// Runs as the request's async callback and only stores strings; GetRequest raises the
		/// events from its coroutine.
		/// </summary>
		private void GetRequestCallback(IAsyncResult result) {
			HttpWebRequest request = result.AsyncState as HttpWebRequest;
			if (request != null)
			{
				try 
				{
					// Get the response
					WebResponse response = request.EndGetResponse(result);
					UnityEngine.Debug.Log("OK!");
					// Get the response stream
					using (StreamReader reader = new StreamReader(response.GetResponseStream()))
					{
						// Read the response
						string responseString = reader.ReadToEnd();
						UnityEngine.Debug.Log(responseString);
						responseResult=responseString;
					}
				}
				catch (WebException exc)
				{
					UnityEngine.Debug.Log("FAIL!");
					exceptionResult=exc.Message;
				}
			}
		}

		/// <summary>
		/// POSTs the JSON body to host, then waits frame by frame until the transfer finishes or
		/// MainSettings.SendTimeout milliseconds, converted to seconds, pass on the counter that
		/// Update drives.
		/// </summary>
		private IEnumerator _webRequest (string json)
		{
			busy = true;
			// Counts this attempt toward requestCount; WebRequest resets the count to zero, but
			// retries do not.
			this.currentRequestCount++;
			HTTP.Request www = null;
			bool sendFailed = false;
			try {
				www = new HTTP.Request ("POST", this.host);
				www.Text = json;
				www.AddHeader ("Content-Type", "application/json");
				www.Send ();
			} catch (Exception e) {
				Debug.LogError (e.Message);
				this.OnHttpError (10002, e);
				sendFailed = true;
			}
			// The flag is needed because C# does not allow a yield inside a try block that has a
			// catch. busy is cleared so Update can move on to queued requests.
			if (sendFailed) {
				busy = false;
				yield return false;
				yield break;
			}

			float maxTimeout = (float)MainSettings.SendTimeout / 1000;
			activeTimeRequest = true;
			counterTimeRequest = 0;
			while (!www.isDone && counterTimeRequest < maxTimeout) {
				
				yield return new WaitForEndOfFrame ();
				
			}
			
			this.activeTimeRequest = false;
			this.counterTimeRequest = 0;
			// Only a retry keeps the request busy.
			busy = www.isDone && www.exception != null && this.currentRequestCount < this.requestCount;
			if (!www.isDone) {
				OnHttpError (12345, null);
				Debug.LogError ("TimeOut!!!");
				yield return false;
				yield break;
			}
			
			if (www.exception != null) {
				if (this.currentRequestCount < this.requestCount) {
					// Restarts by name with the same body, so currentRequestCount keeps counting
					// across retries.
					base.StartCoroutine ("webRequest", json);
				} else {
					this.OnHttpError (10001, www.exception);
				}
			} else {
				HTTP.Response response = www.response;
				
				// Any status above 299 is reported as an HTTP failure and the body is not parsed.
				if (response.status > 299) {
					OnHttpError (response.status, null);
				} else {
					try {
						JsonData data = JsonMapper.ToObject (response.Text);
						// Reading a missing or null error field throws, so this inner catch is
						// what sends an ordinary result to OnJsonRpcResponse.
						try {
							string error = data ["error"].ToString ();
							Debug.LogError (error);
							OnJsonRpcError (data);
						} catch {
							OnJsonRpcResponse (data);
						}
					} catch (Exception e) {
						OnHttpError (10000, e);

						JsonData err_data = JsonMapper.ToObject (@"{ ""error"": ""httperror"", ""id"": -1, ""result"": """" }");
						OnJsonRpcError (err_data);
					}


					Debug.Log (response.Text);
				}
			}
		}

		/// <summary>
		/// GET counterpart of _webRequest for urlUpdate, with the same timeout loop and attempt
		/// limit. It does not set busy and does not check the status code, and it passes any body
		/// that parses as JSON to OnJsonRpcResponse, including one that carries an error key.
		/// </summary>
		private IEnumerator getRequest ()
		{

				currentRequestCount++;
				HTTP.Request www = null;
				bool sendFailed = false;
				try {
						www = new HTTP.Request ("GET", urlUpdate);
						www.Send ();
			
				}catch (Exception exp) {
						Debug.LogError (exp.Message);
						OnHttpError (11111, exp);
						sendFailed = true;
				}
				if (sendFailed) {
						yield return false;
						yield break;
				}


			
				float maxTimeout = (float)MainSettings.SendTimeout / 1000;
				activeTimeRequest = true;
				counterTimeRequest = 0;
				while (!www.isDone && counterTimeRequest < maxTimeout) {

					yield return new WaitForEndOfFrame ();
				
				}
		
				activeTimeRequest = false;
				counterTimeRequest = 0;
				if (!www.isDone) {
						OnHttpError (12345, null);
						Debug.LogError ("TimeOut!!!");
						yield return false;
						yield break;

				}

				if (www.exception != null) {
						if (currentRequestCount < requestCount) {
								// The retry reads urlUpdate again, so it fetches whatever URL is
								// stored at that moment.
								StartCoroutine ("getRequest");
						} else
								OnHttpError (10001, www.exception);
				} else {

						JsonData returnedData = null;
						try {

								returnedData = JsonMapper.ToObject (www.response.Text);
	
						} catch (Exception exp) {

								Debug.LogError (exp.Message + "\n" + www.response.Text);
								JsonData err_data = JsonMapper.ToObject (@"{ ""error"": ""httperror"", ""id"": -1, ""result"": """" }");
								OnJsonRpcError (err_data);

						}

						if (returnedData != null)
								OnJsonRpcResponse (returnedData);
				}
		}
	

		public void RetryLastRequest ()
		{
				WebRequest (lastRequest);
		}

		public void JsonRpcRequest (AFJsonRpcRequest request)
		{
				// Sends at once only when idle and the queue is empty; otherwise it appends the
				// request for Update to pick up.
				if (!Busy && requestQueue.Count == 0) {
						WebRequest (getJsonRpcRequest (request.Method, request.Args));
				} else {
						requestQueue.Enqueue (request);
				}
		}

		public void WebRequest (string json)
		{
				// Starts a fresh exchange: both counters are reset and the body is kept for
				// RetryLastRequest.
				currentRequestCount = 0;
				lastRequest = json;
				retryCount = 0;
				StartCoroutine ("webRequest", json);

		}

		void Update ()
		{
				if (activeTimeRequest)
						counterTimeRequest += Time.deltaTime;

				// Takes at most one request per frame, and only while idle.
				if ((!Busy) && (requestQueue.Count > 0)) {
						JsonRpcRequest (requestQueue.Dequeue ());
				}
		}
	
		public void Do (params object[] args)
		{

				// The first argument is the method name and the rest become params; for example,
				// Do("roll", 2, 3) sends method roll with params [2,3].
				JsonRpcRequest (new AFJsonRpcRequest () { Method=(string)args [0], Args=_Copy<object> (args, 1, null) });
		}

		/// <summary>
		/// Returns the slice from start up to, but not including, end. Null means the array's own
		/// bound and negative values count from the end: _Copy(a, 1, -1) on five items gives items
		/// 1 to 3. A start past end gives an empty array.
		/// </summary>
		public static T[] _Copy<T> (T[] array, int? start, int? end)
		{
				if (start == null)
						start = 0;
				else if (start < 0)
						start = array.Length + start;

				if (end == null)
						end = array.Length;
				else if (end < 0)
						end = array.Length + end;

				if (start > end)
						return new T[0];

				T[] result = new T[end.Value - start.Value];
				Array.Copy (array, start.Value, result, 0, result.Length);
				return result;
		}

		/// <summary>
		/// Holds one queued call; JsonRpcRequest reads only Method and Args.
		/// </summary>
		public class AFJsonRpcRequest
		{
				public string Method {
						get;
						set;
				}

				public object[] Args {
						get;
						set;
				}

				public int Tid {
						get;
						set;
				}

		
				public void SetArgs (params object[] args)
				{
						Args = args;
				}
		
		}

		public void DoHost (params object[] args)
		{
				// Ignores its arguments and only changes the POST target for later requests.
				host = "https://api.random.org/json-rpc/1/invoke";

		}


		//URL GET request
		public void Get (params object[] args)
		{
				currentRequestCount = 0;
				retryCount = 0;
				urlUpdate = FormUrl (args);
				StartCoroutine ("getRequest");
		}
		
		public void GetHost (params object[] args)
		{
				currentRequestCount = 0;
				retryCount = 0;
				// host is set before FormUrl because FormUrl builds the URL from it, and later
				// POSTs use the same value.
				host = MainSettings.host;
				urlUpdate = FormUrl (args);
				StartCoroutine ("getRequest");
		}


		/// <summary>
		/// Signs the query. Its &amp;-separated parts are sorted, joined with no separator,
		/// followed by MainSettings.Salt and hashed, while the URL keeps the query in its given
		/// order. For b=2&amp;a=1 the hashed text is a=1b=2 followed by the salt.
		/// </summary>
		private string FormUrl (object[] parameters)
		{
				
				string query = parameters [0].ToString ();
				string[] queryParts = query.Split (new char[] { '&' }); 
				Array.Sort (queryParts); 
				string urlUpdate = this.host + "?" + query + "&sig=" + GetMD5 (String.Join (string.Empty, queryParts) + MainSettings.Salt); 
				Debug.Log (urlUpdate);
				return urlUpdate;
		}


}
