/*
 * Sends one metrics packet to the analytics server and turns the reply into a StatusCode.
 * send_data_to_server fills the POST fields from the packet JSON, PacketID and advertiser id, then
 * calls Connect from GCServerCall. The parsed reply is then handled by process_server_response,
 * which classifies it and, on each branch that returns normally, invokes m_call_finished once with
 * this object so the listener can read PacketID and Status.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GCMetricsServerCall : GCServerCall
{
#region Server Codes, Status Codes

    /// <summary>
    /// Server error numbers. Enum.Parse on a numeric string does not throw for a number missing
    /// from this list; it yields an undefined value that falls to the default case.
    /// </summary>
    public enum ServerErrorCodes
    {
        MissingNonce = 10,
        MissingKey = 11,
        InvalidContentType = 12,
        InvalidJson = 13,
        InvalidKey = 14,
        AddingUser = 15,
        MissingAction = 16,
        MissingUserInfo = 7,
        InvalidNonce = 42,
        MissingAppid = 43,
        InvalidAppid = 44,
        ServerError = 46,
        InvalidAction = 48,
        MissingData = 49,
        MissingDeviceId = 50,
        InvalidIp = 32,
    }

    /// <summary>
    /// FailRetry is set only for AddingUser and ServerError; Success requires the reply to echo
    /// this PacketID.
    /// </summary>
    public enum StatusCode
    {
        Success = 0,
        FailRetry = 100,
        FailDontRetry = 101,
    }

#endregion

    /// Debug URL
    private const string DEV_URL = "http://dev.analytics-server.example/push.php";

    /// Production URL
    private const string PRODUCTION_URL = "http://analytics-server.example/push.php";

    /// Dictionary key constants.
    private const string ACTION_KEY        = "action";
    private const string PACKET_ID_KEY     = "packet_id";
    private const string ADVERTISER_ID_KEY = "advertiser_id";

    /// <summary>
    /// The base gets an empty string and two nulls; only the packet id is kept here, for matching
    /// the reply.
    /// </summary>
    public GCMetricsServerCall(long packet_id) : base(string.Empty, null, null)
    {
        PacketID = packet_id;
    }

    // Call the callback.
    private void call_finished()
    {
        if (m_call_finished != null)
        {
            // The listener receives this object itself and reads PacketID and Status from it.
            m_call_finished(this);
        }
    }

    // Handle the server response.
    protected override void process_server_response(Hashtable server_response)
    {
        // Default before classification; every later branch sets Status explicitly anyway.
        Status = StatusCode.FailDontRetry;

        // IF SERVER RESPONSE CONTAIN ERROR MESSAGE
        if (server_response.ContainsKey(ERROR_STR_KEY))
        {
            // An error reply is detected by ERROR_STR_KEY, but its number is read from ERROR_CODE
            // and unboxed as int.
            int error_code = (int)server_response[ERROR_CODE];
            
            try{
                // Example: code 46 becomes "46" and parses to ServerError, giving FailRetry; code
                // 13 parses to InvalidJson and falls to default, giving FailDontRetry.
                ServerCode = (ServerErrorCodes)Enum.Parse(typeof(ServerErrorCodes), error_code.ToString());
            }catch (Exception) {
                Status =  StatusCode.FailDontRetry;
                call_finished();
                return;
            }

            switch (ServerCode)
            {
                // Only these two codes are treated as temporary and worth resending.
                case ServerErrorCodes.AddingUser:
                case ServerErrorCodes.ServerError:
                    {
                        Status = StatusCode.FailRetry;
                        break;
                    }
                default:
                    {
                        Status = StatusCode.FailDontRetry;
                        break;
                    }
            }
            call_finished();
        }
        // OTHERWISE CHECK FOR DATA FROM SERVER
        else
        {
            //CHECK FOR SUCCESS RESPONSE
            if ((bool)server_response[SUCCESS_KEY] == false)
            {
                // A reply with SUCCESS_KEY false counts as a permanent failure.
                Status = StatusCode.FailDontRetry;
                call_finished();
            }
            else
            {
                // The data payload must carry packet_id; without it the reply cannot confirm this
                // packet.
                Hashtable response_data = server_response[DATA_KEY] as Hashtable;

                //CHECK IF THE RESPONSE HAS PACKET id.
                if(response_data.ContainsKey(PACKET_ID_KEY) == false)
                {
                    Status = StatusCode.FailDontRetry;
                    call_finished();
                }
                else
                {
                    //CHECK IF RESPONSE CONTAINS PACKET Id        
                    long packet_id = long.MaxValue;               
                    try{
                        // Convert.ToInt64 accepts the id whether the JSON gave a number or a
                        // numeric string; anything it cannot convert ends as FailDontRetry.
                        packet_id = Convert.ToInt64(response_data[PACKET_ID_KEY]);
                    }catch (Exception) {
                        Status = StatusCode.FailDontRetry;
                        call_finished();
                        return;
                    }

                    //CHECK IF PACKET id MATCHES
                    if(packet_id != PacketID)
                    {
                        // A reply naming a different packet does not confirm this one, so it is
                        // not retried either.
                        Status =  StatusCode.FailDontRetry;
                        call_finished();
                    }
                    else
                    {
                        // Success only when the echoed id equals PacketID, e.g. both 42.
                        Status = StatusCode.Success;
                        call_finished();
                    }
                }
            }
        }
    }

    public bool send_data_to_server(string json_packet, string advertiser_id)
    {
        // PREPARE POST DATA
        Data[ACTION_KEY] = "push_metrics";
        // The whole packet JSON is sent as one string field.
        Data[DATA_KEY]  = json_packet;
        // Sent as decimal text, e.g. 42 becomes "42".
        Data[PACKET_ID_KEY] = PacketID.ToString();
        Data[ADVERTISER_ID_KEY] = advertiser_id;

        // Returns whatever Connect reports; the outcome of the request itself comes later through
        // the callback.
        return Connect();
    }
    
    public long PacketID { get; protected set; }

    public ServerErrorCodes ServerCode { get; protected set; }

    /// <summary>
    /// Valid only after process_server_response has run.
    /// </summary>
    public StatusCode Status { get; protected set; }
}
