/*
 * Holds one outgoing HTTP request: an absolute http or https URL, a method, a version, an optional
 * body, multi-valued headers and the success and failure callbacks. Header keys are lower-cased
 * and trimmed on every access, so "Accept " and "accept" share one list. Connect creates a
 * WWWHttpCall and an HttpCallResponse tagged with this request's call id, copies the call's
 * default timeout in, then hands both to the call's connect. Call ids come from a static counter
 * and are assigned only by the three-argument constructor; the parameterless one leaves the id at
 * -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class HttpCallRequest {
    public const string DEFAULT_THREAD_NAME = "HttpCallRequest";
    
    /// <summary>
    /// The response invokes these after the native call's complete or complete_with_error, and only
    /// while they are non-null.
    /// </summary>
    public Action<HttpCallResponse> m_call_succeeded;
    public Action<HttpCallResponse> m_call_failed;
    
    protected int m_call_id;
    protected byte[] m_data;
    protected Dictionary<string, List<String>> m_headers;
    protected HttpMethods m_method;
    protected string m_thread_name;
    protected int m_timeout;
    protected Uri m_uri;
    protected HttpVersions m_version;
    
    /// <summary>
    /// Taken and incremented by constructor_initializer, so the first request built with arguments
    /// gets 0, the next 1, and so on.
    /// </summary>
    private static int s_next_call_id;
    
    public enum HttpMethods {
        GET,
        POST,
        HEAD,
        OPTIONS,
        PUT,
        DELETE,
        TRACE,
        CONNECT,
        PATCH
    }
    
    public enum HttpVersions {
        HttpV09,
        HttpV10,
        HttpV11
    }
    
    /// <summary>
    /// Every HttpVersions member has an entry, so the lookup in HttpVersionStr cannot miss.
    /// </summary>
    private static readonly Dictionary<HttpVersions, string> VERSION_TO_STRING =
        new Dictionary<HttpVersions, string>(){
            {HttpVersions.HttpV09,"HTTP/0.9"},
            {HttpVersions.HttpV10,"HTTP/1.0"},
            {HttpVersions.HttpV11,"HTTP/1.1"}
        };
    
    static HttpCallRequest() {
        s_next_call_id = 0;
    }
    
    public HttpCallRequest() {
        m_version = HttpVersions.HttpV11;
        m_headers = new Dictionary<string, List<String>>();
        m_thread_name = DEFAULT_THREAD_NAME;
        m_call_id = -1;
    }
    
    /// <summary>
    /// The defaults are set first, so a null or empty thread_name keeps DEFAULT_THREAD_NAME,
    /// because the ThreadName setter ignores it.
    /// </summary>
    public HttpCallRequest(string uri, HttpMethods method, string thread_name) {
        m_version = HttpVersions.HttpV11;
        m_headers = new Dictionary<string, List<String>>();
        m_thread_name = DEFAULT_THREAD_NAME;
        m_call_id = -1;
        
        constructor_initializer(uri, null, method, thread_name);
    }
    
    /// <summary>
    /// Appends rather than replaces. For example, add_header("Accept", " a ") then
    /// add_header("accept", "b") leaves "accept" holding ["a", "b"]. A null key or value throws on
    /// ToLower or Trim.
    /// </summary>
    public void add_header(string hkey, string hvalue) {
        hkey = hkey.ToLower().Trim();
        hvalue = hvalue.Trim();
        if (!m_headers.ContainsKey(hkey)) {
            m_headers[hkey] = new List<String>();
        }
        m_headers[hkey].Add(hvalue);
    }
    
    public bool Connect() {
        INativeHttpCall call = null;
        call = new WWWHttpCall();
        if (call == null) {
            return false;
        }
        
        // The response's game object name and its id checks use m_call_id, which is -1 for a
        // parameterless request.
        var response = HttpCallResponse.create_response(m_call_id, this, call);
        if (response == null) {
            return false;
        }
        // Overwrites any timeout set before Connect, as long as the stored timeout is not
        // negative.
        ConnectTimeout = call.default_timeout();
        call.connect(this, response);
        return true;
    }
    
    /// <summary>
    /// Each key maps to its values joined by ", ". Keys created empty by get_header or get_headers
    /// map to "".
    /// </summary>
    public Hashtable consolidate_headers_for_json(){
        var responses = new Hashtable();
        foreach(var header in m_headers.Keys) {
            responses[header] = get_header_as_string(header);
        }
        return responses;
    }
    
    private void constructor_initializer(string uri, byte[] data, HttpMethods method, string thread_name) {
        UrlStr = uri;
        Data = data;
        HttpMethod = method;
        ThreadName = thread_name;
        m_call_id = s_next_call_id++;
    }
    
    /// <summary>
    /// As a side effect, looking up an unknown key adds it with an empty list. The method returns
    /// the first value, or null when the list is empty.
    /// </summary>
    public string get_header(string hkey) {
        hkey = hkey.ToLower().Trim();
        if (!m_headers.ContainsKey(hkey)) {
            m_headers[hkey] = new List<String>();
        }
        if (m_headers[hkey].Count == 0) {
            return null;
        }
        return m_headers[hkey][0];
    }
    
    protected string get_header_as_string(string hkey) {
        hkey = hkey.ToLower().Trim();
        if (!m_headers.ContainsKey(hkey)) {
            return string.Empty;
        }
        string results = string.Empty;
        foreach (var header in m_headers[hkey]) {
            // Separators are added only once results is non-empty, so ["", "b"] yields "b" and
            // ["a", "b"] yields "a, b".
            if (!string.IsNullOrEmpty(results)) {
                results += ", ";
            }
            results += header;
        }
        return results;
    }
    
    /// <summary>
    /// Returns the stored list itself, so a caller's changes alter the request's headers.
    /// </summary>
    public List<string> get_headers(string hkey) {
        hkey = hkey.ToLower().Trim();
        if (!m_headers.ContainsKey(hkey)) {
            m_headers[hkey] = new List<String>();
        }
        return m_headers[hkey];
    }
    
    public void set_header(string hkey, string hvalue) {
        hkey = hkey.ToLower().Trim();
        hvalue = hvalue.Trim();
        if (!m_headers.ContainsKey(hkey)) {
            m_headers[hkey] = new List<String>();
        }
        else {
            // Clearing before the Add leaves exactly one value under the key.
            m_headers[hkey].Clear();
        }
        m_headers[hkey].Add(hvalue);
    }
    public int ConnectTimeout {
        get {
            return m_timeout;
        }
        set {
            // Need to check timeout > -1 because
            // negative values mean they will 
            // never timeout
            if (m_timeout >= 0) {
                // The check reads the stored value, not the new one. m_timeout starts at 0, so
                // early writes land, but once a negative value is stored every later write is
                // skipped.
                m_timeout = value;
            }
        }
    }
    public byte[] Data {
        get {
            return m_data;
        }
        set {
            m_data = value;
        }
    }
    public string DataStr {
        get {
            if (m_data == null) {
                return string.Empty;
            }
            return System.Text.Encoding.UTF8.GetString(m_data);
        }
        set {
            // Null or empty strings are ignored, so the body can only be cleared through Data =
            // null.
            if (!string.IsNullOrEmpty(value)) {
                m_data = System.Text.Encoding.UTF8.GetBytes(value);
            }
        }
    }
    public HttpMethods HttpMethod {
        get {
            return m_method;
        }
        set {
            m_method = value;
        }
    }
    public string HttpMethodStr {
        get {
            // Yields the member name, for example "POST" for HttpMethods.POST.
            return Enum.GetName(typeof(HttpMethods), m_method);
        }
    }
    public HttpVersions HttpVersion {
        get {
            return m_version;
        }
        set {
            m_version = value;
        }
    }
    public string HttpVersionStr {
        get { 
            return VERSION_TO_STRING[m_version];
        }
    }

    public string ThreadName {
        get {
            return m_thread_name;
        }
        set {
            if (!string.IsNullOrEmpty(value)) {
                m_thread_name = value;
            }
        }
    }
    public Uri Url {
        get {
            return m_uri;
        }
        set {
            // A null value is ignored and the previous URI is kept.
            if (value != null) {
                m_uri = value;
            }
        }
    }
    public string UrlStr {
        get {
            if (m_uri == null) {
                return string.Empty;
            }
            return m_uri.ToString();
        }
        set {
            if (!string.IsNullOrEmpty(value)) {
                Uri uri;
                // Relative, malformed or non-http(s) strings are dropped silently, leaving m_uri
                // unchanged and possibly null, in which case UrlStr returns "".
                if (Uri.TryCreate(value, UriKind.Absolute, out uri)) {
                    if (uri.Scheme == Uri.UriSchemeHttp
                        || uri.Scheme == Uri.UriSchemeHttps) {
                        m_uri = uri;
                    }
                }
            }
        }
    }
}
