using UnityEngine;
using System;
using System.Collections;

public class HttpCallResponse : MonoBehaviour {
    public enum HttpStatus
    {
        Accepted = 202,
        AlreadyReported = 207,
        BadGateway = 502,
        BadRequest = 400,
        BandwidthLimitExceeded = 509,
        BlockedByWindowParentalControls = 450,
        CertError = 495,
        ClientClosedRequest = 498,
        Conflict = 409,
        Continue = 100,
        Created = 201,
        EnhanceYourCalm = 420,
        ExpectationFailed = 417,
        FailedDependancy = 424,
        Forbidden = 403,
        Found = 302,
        GatewayTimeout = 504,
        Gone = 410,
        HttptoHttps = 497,
        HttpVersionNotSupported = 505,
        ImATeapot = 418,
        IMUsed = 226,
        InsuffcientStorage = 507,
        InteralServerError = 500,
        LengthRequired = 411,
        Locked = 423,
        LoopDetected = 508,
        MethodNotAllowed = 405,
        MovedPerm = 301,
        MultipleChoice = 300,
        NetworkAuthRequired = 511,
        NetworkConnectTimeout = 599,
        NetworkReadTimout = 598,
        NoCert = 496,
        NoContent = 204,
        NonAuthInfo = 203,
        NoResponse = 444,
        NoStatus = 0,
        NotAcceptable = 406,
        NotExtended = 510,
        NotFound = 404,
        NotImplemented = 501,
        NotModified = 304,
        OK = 200,
        PartialContent = 206,
        PaymentRequired = 402,
        PermRedirect = 308,
        PreconditionFailed = 412,
        PreconditionRequired = 428,
        Processing = 102,
        ProxyAuthRequired = 407,
        RequestedRangeNotSatisfiable = 416,
        RequestHeaderFieldTooLarge = 431,
        RequestHeaderToLarge = 494,
        RequestTimeout = 408,
        RequestURIToLong = 414,
        ResetContent = 205,
        RetryWith = 449,
        SeeOther = 303,
        ServiceUnavailable = 503,
        Switching = 101,
        SwitchProxy = 306,
        TempRedirect = 307,
        ToManyRequests = 429,
        Unauthorized = 401,
        UnavailableForLegalResons = 451,
        UnorderedCollection = 425,
        UnprocessableEntry = 422,
        UnsuportedMediaType = 415,
        UpgradeRequired = 426,
        UseProxy = 305,
        VariatAlosNegotiates = 506
    }
    
    public enum NetworkErrors
    {
        NoError,
        ParameterError,
        ExceptionThrown,
        UnknownError,
        NativeError,
        AndroidPlugin
    }
    
    private const string HTTP_REQUEST_NAME = "HttpCallRequest";
    
    protected int m_call_id = -1;
    protected INativeHttpCall m_call;
    protected byte[] m_data;
    protected NetworkErrors m_error_code;
    protected string m_error_str = string.Empty;
    protected Hashtable m_headers = new Hashtable();
    protected HttpCallRequest m_request;
    protected HttpStatus m_status_code;
    
    public static HttpCallResponse create_response(
            int call_id,
            HttpCallRequest request,
            INativeHttpCall call) {
        // Have to create a new game object since the MonoBehaviour instance must be 
        // attached to a game object
        GameObject go = new GameObject(HTTP_REQUEST_NAME + call_id);
        if (go == null) {
            return null;
        }
        HttpCallResponse response = go.AddComponent<HttpCallResponse>();
        if (response != null) {
            response.init_constructor(call_id, request, call);
        }

        return response;
    }

    /// <summary>
    /// In the response will only be one header per key. This
    /// function returns the value the stored
    /// </summary>
    /// <returns>The header.</returns>
    /// <param name="header">Header.</param>
    public string get_header(string header) {
        if (m_headers.ContainsKey(header)) {
            return m_headers[header].ToString();
        }
        return null;
    }

    /// <summary>
    /// Init_constructor - Used since normal constructor can't be called outside
    /// of MonoBehaviour
    /// </summary>
    /// <param name="call_id">Call id.</param>
    /// <param name="request">Request.</param>
    /// <param name="call">Call.</param>
    public void init_constructor(
            int call_id,
            HttpCallRequest request,
            INativeHttpCall call) {
        this.m_call_id = call_id;
        this.m_request = request;
        this.m_call = call;
    }

    /// <summary>
    /// Native_failed - For StartCoroutine since we can only send one parameter
    /// </summary>
    /// <param name="call_id">Call identifier.</param>
    private void native_failed(object call_id) {
        if (verify_id(call_id)) {
            // Invoke the native connection
            if (m_call != null) {
                m_call.complete_with_error(this);
            }
            // Invoke the user connection
            if (m_request != null &&
                m_request.m_call_failed != null) {
                m_request.m_call_failed(this);
            }
            // Clean up the game object
            MonoBehaviour.Destroy(transform.gameObject);
        }
    }

    /// <summary>
    /// Native_succeeded - For StartCoroutine since we can only send one parameter
    /// </summary>
    /// <param name="call_id">Call identifier.</param>
    private void native_succeeded(object call_id) {
        if (verify_id(call_id)) {
            // Invoke the native connection
            if (m_call != null) {
                m_call.complete(this);
            }
            // Invoke the user connection
            if (m_request != null &&
                m_request.m_call_succeeded != null) {
                m_request.m_call_succeeded(this);
            }
            // Clean up the game object
            MonoBehaviour.Destroy(transform.gameObject);
        }
    }
    public void set_headers(Hashtable headers) {
        if (headers != null) {
            m_headers = headers;
        }
    }
    /// <summary>Verifies the identifier passed is the same as our internal identifier.
    /// Since StartCoroutine can only take one parameter, this check is required since
    /// there could be multiple calls at any one time.</summary>
    /// <returns><c>true</c>, if identifier is the same, <c>false</c> otherwise.</returns>
    /// <param name="call_id">Call identifier.</param>
    private bool verify_id(object call_id) {
        int id = -1;
        if (!Int32.TryParse(call_id.ToString(), out id)) {
            return false;
        }
        if (m_call_id != id) {
            return false;
        }
        return true;
    }
    
    public int CallId {
        get {
            return m_call_id;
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
    }
    public NetworkErrors ErrorCode {
        get {
            return m_error_code;
        }
        set {
            m_error_code = value;
        }
    }
    public string ErrorStr {
        get {
            return m_error_str;
        }
        set {
            m_error_str = value;
        }
    }
    public HttpCallRequest Request {
        get {
            return m_request;
        }
        set {
            m_request = value;
        }
    }
    public HttpStatus StatusCode {
        get {
            return m_status_code;
        }
        set {
            m_status_code = value;
        }
    }
}
