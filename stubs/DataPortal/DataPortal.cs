// Stand-in for the studio's data portal: a local HTTP server that checks a signed request and answers signed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class DataPortal
{
	/// The setting (environment variable) that holds the portal's address on this machine, e.g. http://localhost:8471/.
	public const string URL_SETTING = "GAME_DATA_PORTAL_URL";

	private static HttpListener s_listener;

	/// The metrics packets stored, as pushed (the JSON of each packet).
	public static readonly List<string> Packets = new List<string>();

	public static string Url { get { return Environment.GetEnvironmentVariable(URL_SETTING); } }

	/// Serves at the address the setting names; does nothing when it names none.
	public static void start()
	{
		string url = Url;
		if (string.IsNullOrEmpty(url) || s_listener != null)
			return;

		s_listener = new HttpListener();
		s_listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
		s_listener.Start();
		Task.Run(serve);
	}

	public static void stop()
	{
		if (s_listener != null)
		{
			s_listener.Close();
			s_listener = null;
		}
	}

	private static async Task serve()
	{
		HttpListener listener = s_listener;
		while (listener != null && listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }

			string body;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();

			byte[] reply = Encoding.UTF8.GetBytes(answer(context.Request.Url.Query, body));
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(reply, 0, reply.Length);
			context.Response.Close();
		}
	}

	/// The answer to one call: the query string as sent (with its "key" sign) and the posted JSON.
	public static string answer(string query, string body)
	{
		Dictionary<string, string> query_params = new Dictionary<string, string>();
		foreach (string pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int at = pair.IndexOf('=');
			query_params[Uri.UnescapeDataString(at < 0 ? pair : pair.Substring(0, at))] = at < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(at + 1));
		}

		string sign;
		if (!query_params.TryGetValue("key", out sign) || string.IsNullOrEmpty(sign))
			return error(11, "missing key");
		if (!query_params.ContainsKey("nonce"))
			return error(10, "missing nonce");
		if (!query_params.ContainsKey("appid"))
			return error(43, "missing appid");

		Hashtable data = new Hashtable();
		HashSet<string> keys = new HashSet<string>();
		if (!string.IsNullOrEmpty(body))
		{
			data = JSONUtility.decode_json(body) as Hashtable;
			if (data == null)
				return error(13, "invalid json");
			foreach (object key in data.Keys)
				keys.Add(key.ToString());
			keys.Add(CryptoUtilities.gc_md5(body));
		}
		foreach (KeyValuePair<string, string> pair in query_params)
		{
			if (pair.Key != "key")
				keys.Add(pair.Value);
		}

		if (CryptoUtilities.gc_hash_crypt(sign, new List<string>(keys).ToArray()) != sign)
			return error(14, "invalid key");

		Hashtable result = new Hashtable();
		if (data.ContainsKey("receipt"))
		{
			// No store stands behind this portal, so no receipt is genuine.
			result["valid"] = false;
		}
		else if (!data.ContainsKey("action"))
		{
			return error(16, "missing action");
		}
		else if ((data["action"] as string) == "push_metrics" && data.ContainsKey("packet_id"))
		{
			result["packet_id"] = data["packet_id"];
			lock (Packets) Packets.Add(data["data"] as string);
		}
		else
		{
			return error(48, "invalid action");
		}
		return signed(result);
	}

	private static string signed(Hashtable result)
	{
		string data_json = result.to_json();
		List<string> keys = new List<string>();
		foreach (object key in result.Keys)
			keys.Add(key.ToString());
		keys.Add(CryptoUtilities.gc_md5("{\"data\":" + data_json + "}"));

		string sign = CryptoUtilities.gc_hash_crypt(CryptoUtilities.generate_crypt_salt(), keys.ToArray());
		return "{\"data\":" + data_json + ",\"key\":\"" + sign + "\"}";
	}

	private static string error(int code, string message)
	{
		return "{\"err\":{\"code\":" + code + ",\"msg\":\"" + message + "\"}}";
	}
}
