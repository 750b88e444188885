using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public abstract class GCServerCall
{
    protected const string ACCEPTS_HEADER = "Accepts";
    protected const string QUERY_PARAM_DELIMITER = "&";
    protected const string QUERY_PARAM_ASSIGN = "=";
    protected const string QUERY_DELIMITER = "?";
    protected const string NONCE_KEY = "nonce";
    protected const int KEY_STR_REMAIN_LEN = 16;
    protected const string KEY_STR_NO_COMMA = "\"key\"";
    protected const string KEY_STR_COMMA = ",\"key\"";
    protected const string KEY_KEY = "key";
    // server weirdness; errorstrs are always returned in an error
    protected const string ERROR_STR_KEY = "errorstr";
    // server error msg
    protected const string ERROR_MSG = "msg";
    // server error
    protected const string ERROR_KEY = "err";
    // server error code
    protected const string ERROR_CODE = "code";
    protected const string DATA_KEY = "data";
    protected const string CONTENT_TYPE = "application/json";
    protected const string CONTENT_HEADER = "Content-type";
    protected const string APPID_KEY = "appid";
    protected const string ACCEPTS_TYPE = "application/json";
    protected const string SUCCESS_KEY = "success";

	public Action<object> m_call_finished;

    protected Hashtable m_server_params = new Hashtable();
    protected Hashtable m_server_data = new Hashtable();
    protected string m_base_server_url = Environment.GetEnvironmentVariable("GAME_DATA_PORTAL_URL");
    public string BaseUrl
    {
        get
        {
            return m_base_server_url;
        }
        set
        {
            m_base_server_url = value;
        }
    }

    public Hashtable Data
    {
        get
        {
            return m_server_data;
        }
        set
        {
            if(value != null)
            {
                m_server_data = value;
            }
        }
    }

    public Hashtable Params
    {
        get
        {
            return m_server_params;
        }
        set
        {
            if(value != null)
            {
                m_server_params = value;
            }
        }
    }

    public GCServerCall()
    {
    }

    public GCServerCall(string server_url, Hashtable query_params, Hashtable server_data)
    {
        if(query_params != null)
        {
            Params = query_params;
        }

        if(server_data != null)
        {
            Data = server_data;
        }

        if(!string.IsNullOrEmpty(server_url))
        {
            BaseUrl = server_url;
        }
    }

    protected string build_query_params()
    {
        StringBuilder query_str_builder = new StringBuilder();
        foreach(System.Collections.DictionaryEntry pair in m_server_params)
        {
            query_str_builder.Append(QUERY_PARAM_DELIMITER + pair.Key.ToString() + QUERY_PARAM_ASSIGN + pair.Value.ToString());
        }

        return query_str_builder.ToString();
    }

    protected bool Connect()
    {
        if (string.IsNullOrEmpty(m_base_server_url))
        {
            return false;
        }

        // set up our required server params
        m_server_params[APPID_KEY] = AppIDs.InternalCrossPromotionID;
        m_server_params[NONCE_KEY] = CryptoUtilities.gc_md5(DeviceUtilities.get_vendor_id() + DateTimeUtilities.get_epoch_utc_timestamp());

        // get the keys for the sign
        // start by copying the data passed in so we don't modify it
        Hashtable keys = new Hashtable(m_server_data);
        // set the http call
        HttpCallRequest request = new HttpCallRequest();
        if (m_server_data.Count > 0)
        {
			string json_data = string.Empty;
            json_data = MiniJsonExtensions.to_json(m_server_data);

			// hash the post data
			string hashed_data = CryptoUtilities.gc_md5(json_data);
            keys[hashed_data] = hashed_data;

            request.HttpMethod = HttpCallRequest.HttpMethods.POST;
            request.DataStr = json_data;
        }

        // add the query params to be verified because we need a sign over everything that is asserted in the call
        foreach (System.Collections.DictionaryEntry pair in m_server_params)
        {
            keys[pair.Value] = pair.Value;
        }

        // an extra salt is appended to the string for verification on the server
        string salt = CryptoUtilities.generate_crypt_salt();
        // we verify against all the keys that are passed in the call and the salt
        string[] keys_str = get_keys_as_str_array(keys);
        string ours = CryptoUtilities.gc_hash_crypt(salt, keys_str);
        // add the key of our keys
        m_server_params[KEY_KEY] = ours;
        string uri = m_base_server_url + "?" + build_query_params();
        request.UrlStr = uri;
        request.m_call_succeeded = server_call_succeeded;
        request.m_call_failed = response => server_call_failed(response);

        // pass it along
        return request.Connect();
    }

    protected string extract_key(string the_str)
    {
        // lengths are how long the strings are from the server and we need their same representation to calculate our key
        // both with comma or without comma
        // first store the strings
        int idx = the_str.IndexOf(KEY_STR_COMMA);
        int str_len = KEY_STR_COMMA.Length;
        if (idx == -1)
        {
            idx = the_str.IndexOf(KEY_STR_NO_COMMA);
            str_len = KEY_STR_NO_COMMA.Length;
            if (idx == -1)
            {
                // bug, none of our strings are there to calculate with
                return the_str;
            }
        }

        // otherwise we have our string, move it forward to the full length
        // the remaining length, to remove the rest
        str_len += KEY_STR_REMAIN_LEN;
        // get the substr from our location
        string sub_str = the_str.Substring(idx, str_len);
        // remove it from the str
        return the_str.Replace(sub_str, string.Empty);
    }

    protected string[] get_keys_as_str_array(Hashtable table)
    {
        string[] keys = new string[table.Keys.Count];
        int i = 0;
        foreach (System.Collections.DictionaryEntry key_val in table)
        {
            keys[i++] = key_val.Key.ToString();
        }

        return keys;
    }

    void server_call_failed(HttpCallResponse response, int server_error_code = int.MinValue)
    {
        Hashtable error_table = new Hashtable();
        error_table[SUCCESS_KEY] = false;
        if (response == null)
        {
            error_table[ERROR_STR_KEY] = "Was passed a null response object";
        }
        else
        {
            error_table[ERROR_STR_KEY] = response.ErrorStr;
        }
        error_table[ERROR_CODE] = server_error_code;

        process_server_response(error_table);
    }

    void server_call_succeeded(HttpCallResponse response)
    {
        if (response == null)
        {
            server_call_failed(response, int.MinValue);
            return;
        }

        // check and make sure the status code was a successful one
        if (response.StatusCode >= HttpCallResponse.HttpStatus.NotFound) // pretty much If the status was a 404 or greater then something went wrong on the web service side, e.g. 500
        {
            response.ErrorStr = "Server returned a failed status code of:" + response.StatusCode;
            server_call_failed(response, int.MinValue);
            return;
        }

        // the server should return us some json always
        if (string.IsNullOrEmpty(response.DataStr))
        {
            response.ErrorStr = "No data returned from the server.";
            server_call_failed(response, int.MinValue);
            return;
        }

        // get our hashtable
        Hashtable json_hash = JSONUtility.decode_json(response.DataStr) as Hashtable;
        if (json_hash == null)
        {
            response.ErrorStr = "Failed to decode the json data. data:" + response.DataStr;
            server_call_failed(response, int.MinValue);
            return;
        }

        if (json_hash.ContainsKey(ERROR_KEY))
        {
            int error_code = int.MinValue;
            Hashtable errors = json_hash[ERROR_KEY] as Hashtable;
            if (errors == null)
            {
                response.ErrorStr = "Server returned error but error key was not hashtable.";
            }
            else
            {
                response.ErrorStr = string.Empty;
                if (errors.ContainsKey(ERROR_CODE))
                {
                    try
                    {
                        error_code = Convert.ToInt32(errors[ERROR_CODE]);
                    }
                    catch
                    {
                        response.ErrorStr = string.Format("Server returned error code that wasn't convertible to int: '{0}'", errors[ERROR_CODE]);
                    }
                }
                if (errors.ContainsKey(ERROR_MSG))
                {
                    string error_msg = string.Format("{0}", errors[ERROR_MSG]);
                    if (!string.IsNullOrEmpty(error_msg))
                    {
                        response.ErrorStr = string.Format("Server returned error message: '{0}', error code {1}", error_msg, error_code);
                    }
                }

                if (string.IsNullOrEmpty(response.ErrorStr))
                {
                    if (error_code != int.MinValue)
                    {
                        response.ErrorStr = string.Format("Server returned error code: {0}", error_code);
                    }
                    else
                    {
                        response.ErrorStr = "Server returned error but no code or msg";
                    }
                }
            }
            server_call_failed(response, error_code);
            return;
        }

        // check for the server data in the response
        if (!json_hash.ContainsKey(DATA_KEY))
        {
            response.ErrorStr = "Data key is missing from the returned data";
            server_call_failed(response, int.MinValue);
            return;
        }

        // the server should have sent us a sign
        if (!json_hash.ContainsKey(KEY_KEY))
        {
            response.ErrorStr = "Key is missing from the returned data";
            server_call_failed(response, int.MinValue);
            return;
        }

        // construct our response
        Hashtable processed_data = new Hashtable();
        processed_data[SUCCESS_KEY] = true;
        processed_data[DATA_KEY] = json_hash[DATA_KEY];
        if (!(processed_data[DATA_KEY] is Hashtable))
        {
            response.ErrorStr = "Data returned from server was not converted to hashtable.";
            server_call_failed(response, int.MinValue);
            return;
        }

        string calculated_str = CryptoUtilities.gc_md5(extract_key(response.DataStr));
        Hashtable data_hash = processed_data[DATA_KEY] as Hashtable;
        if (data_hash == null)
        {
            response.ErrorStr = "Data didn't convert to a hashtable.";
            server_call_failed(response, int.MinValue);
            return;
        }

        // now compare it to our locally calculated version
        string server_key = json_hash[KEY_KEY].ToString();
        json_hash.Remove(KEY_KEY);

        // the fun thing would be add our hashed key to see if we match
        // add our hash
        data_hash[calculated_str] = calculated_str;
        // get the keys as 
        string[] keys = get_keys_as_str_array(data_hash);
        // compare hashes
        string our_key = CryptoUtilities.gc_hash_crypt(server_key, keys);
        // remove our hash so it isn't accessible
        data_hash.Remove(calculated_str);
        // compare
        if (server_key != our_key)
        {
            response.ErrorStr = "Keys failed to compute correctly.";
            server_call_failed(response, int.MinValue);
            return;
        }

        process_server_response(processed_data);
        return;
    }

    protected abstract void process_server_response(Hashtable ret_data);
}
