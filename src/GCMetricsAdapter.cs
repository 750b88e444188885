using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;

/// Implementation class of MetricsAdapterBase for GCMetrics.
public class GCMetricsAdapter : MetricsAdapterBase
{
    private const string ADAPTER_NAME = "GCMetricsAdapter";

#region Configurations

    ///Data version of this program. (Intended to include in json as a part of json header.)
    private const int GCMETRICS_DATA_VERSION = 1;

    ///How often json event buffer should be polled and flushed to the json packet queue in seconds.
    private const float EVENT_BUFFER_POLL_SECS = 80.0f;

    ///How often json packet queue should be polled
    ///and sent to the server in seconds.
    private const float PACKET_QUEUE_POLL_SECS = 1.0f;

    ///How often the network connection state should be polled
    ///and signaled as an event if it is found to be changed.
    private const float NETWORK_CONNECTION_POLL_SECS = 10.0f;

#region Data Structures for Buffering
    ///This is to store information about the raw event but before json serialization.
    private struct IdJsonPair
    {
        public readonly long ID;
        public readonly string Json;
        public IdJsonPair(long id, string json) {
            this.ID = id;
            this.Json = json;
        }
    }

    ///Maximum number of events per minibatch.
    ///Event buffer is flushed to the packet queue when this is reached.
    private const int MAX_EVENT_BUFFER_CAPACITY = 10;

    ///Maximum number of packages to store in the queue.
    ///If exceeded, the oldest package is dropped.
    private const int MAX_PACKET_QUEUE_CAPACITY = 50;
#endregion


#endregion
    
    private static System.Object s_coroutine_object = new System.Object();

    private string m_advertiser_id         = string.Empty;

    /// For unique event id
    private long m_event_counter = 0;

    ///For JSON construction
    private Dictionary<string, object> m_json_packet_header = new Dictionary<string, object>();
    private StringBuilder m_full_event_name_builder = new StringBuilder();
    private Dictionary<string, object> m_reusable_event_json_object = new Dictionary<string, object>();

    private List<IdJsonPair> m_metric_event_buffer = new List<IdJsonPair>();
    private LinkedList<IdJsonPair> m_json_packet_queue = new LinkedList<IdJsonPair>();

    private bool m_is_sending_to_server = false;
    
    private const string USER_ID_KEY = "user_id";
    private const string SESSION_NUM_KEY = "session_num";
    private const string EVENT_COUNTER_SAVE_KEY = "gcmetrics.eventcounter";

#region Bridge
public bool Initialized { get; private set; }
#endregion

    /// Add a packet to the front of the queue, dropping the oldest one when the queue is full.
    private void add_to_json_packet_queue(IdJsonPair packet)
    {
        if(m_json_packet_queue.Count >= MAX_PACKET_QUEUE_CAPACITY)
        {
            m_json_packet_queue.RemoveLast();
        }
        m_json_packet_queue.AddFirst(packet);
    }

    private void build_event_json_object(MetricEventData event_data)
    {
        m_reusable_event_json_object.Clear();

        m_reusable_event_json_object["timestamp"] = DateTimeUtilities.get_milliseconds_since_epoch();
        m_reusable_event_json_object["timezone"] = (System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now)).TotalSeconds;
        m_reusable_event_json_object["id"] = m_event_counter;
        
        process_event_name(event_data);
        
        process_event_value(event_data);

        process_global_and_additional_data(event_data);
    }

    /// Build a JSON packet string from event buffer's content.
    private string build_json_packet_from_event_buffer()
    {
        //packet header
        m_json_packet_header[SESSION_NUM_KEY]  = SessionManager.get_num_sessions_played();
        m_json_packet_header["packet_id"]      = m_metric_event_buffer.Last().ID;

        StringBuilder packet_stringbuilder = new StringBuilder();


        //construct a JSON packet.
        packet_stringbuilder.Append("{");
        packet_stringbuilder.Append(make_json_key("header"));        
        packet_stringbuilder.Append(m_json_packet_header.to_json());
        
        packet_stringbuilder.Append(",");
        
        packet_stringbuilder.Append(make_json_key("events_block"));        
            packet_stringbuilder.Append("[");
            for(int event_index = 0;event_index < m_metric_event_buffer.Count;event_index++){
                if(event_index > 0){
                    packet_stringbuilder.Append(",");
                }
                IdJsonPair event_data = m_metric_event_buffer[event_index];
                packet_stringbuilder.Append(event_data.Json);
            }
            packet_stringbuilder.Append("]");

        packet_stringbuilder.Append("}");

        return packet_stringbuilder.ToString();
    }

    public override bool can_send_event()
    {
        return true;
    }

    private IEnumerator event_buffer_poll_coroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(EVENT_BUFFER_POLL_SECS);
            flush_event_buffer_to_memory_queue();
        }
    }

    private void flush_event_buffer_to_memory_queue()
    {
        save();
        if(m_metric_event_buffer.Count > 0){
            long packet_id = m_metric_event_buffer.Last().ID;
            string json_packet = build_json_packet_from_event_buffer();
            add_to_json_packet_queue(new IdJsonPair(packet_id, json_packet));

            m_metric_event_buffer.Clear();
        }
    }

    public override void init(string advertiser_id, bool new_player, bool test_mode)
    {
        //Dont init more than once.
        if(Initialized == true) return;

        load();

        //Register callbacks.
        SessionManager.OnApplicationQuitEvent += on_application_quit_listener;
        SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
        NetworkStateManager.OnConnectedEvent += on_network_connected_listener;

        //Initial parts of json packet header.
        m_json_packet_header["data_version"]        = GCMETRICS_DATA_VERSION;
        m_json_packet_header["app_id"]              = AppIDs.InternalCrossPromotionID; // Hard coding for Cross-promotion
        m_json_packet_header["advertiser_id"]       = advertiser_id;

        //User/session Info
        m_json_packet_header[USER_ID_KEY]         = string.Empty;
        m_json_packet_header[SESSION_NUM_KEY]      = SessionManager.get_num_sessions_played();

        //Register adapter information
        m_advertiser_id = advertiser_id;

        //Start up pumping coroutines
        CoroutineManager.Instance.start_coroutine(s_coroutine_object, "event_buffer_poll_coroutine", event_buffer_poll_coroutine());
        CoroutineManager.Instance.start_coroutine(s_coroutine_object, "packet_queue_poll_coroutine", packet_queue_poll_coroutine());

        Initialized = true;
    }

    private void load()
    {
        long value;
        if(Int64.TryParse(PlayerPrefs.GetString(EVENT_COUNTER_SAVE_KEY, string.Empty), out value))
            m_event_counter = value;
        else
            m_event_counter = 0;
    }

    private static string make_json_key(string str)
    {
        return "\"" + str + "\":";
    }

    private void on_application_pause_listener(bool end_session)
    {
        if(Initialized == false) return;

        flush_event_buffer_to_memory_queue();
        send_packet_to_server();
    }

    private void on_application_quit_listener()
    {
        if(Initialized == false) return;
        
        flush_event_buffer_to_memory_queue();
        send_packet_to_server();
    }

    private void on_network_connected_listener(bool is_connected)
    {
        if(is_connected) send_packet_to_server();
    }

    /// Called when a str is received from send_packet_to_server. Made to catch the GCMetricsServerCall object and determine whether it was a success and whether we need retrying or not. If it is a success, the packet has been successfully delivered to the server and can be removed from m_json_packet_queue; if not we can check whether the failure was one that required retrying and act accordingly.
    private void on_response_from_send_packet_to_server(object returned_object)
    {
        m_is_sending_to_server = false;

        GCMetricsServerCall server_call_result = returned_object as GCMetricsServerCall;
        if(server_call_result != null)
        {
            IdJsonPair? removed_packet_container = remove_by_id(server_call_result.PacketID, m_json_packet_queue);
            //A known packet was provided and
            //the server asks for a retry. Return the packet to the queue in that case.
            if(removed_packet_container != null &&
               server_call_result.Status == GCMetricsServerCall.StatusCode.FailRetry)
            {
                m_json_packet_queue.AddLast(removed_packet_container.Value);
            }
        }
    }

    private IEnumerator packet_queue_poll_coroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(PACKET_QUEUE_POLL_SECS);
            send_packet_to_server();
        }
    }

    private void process_event_name(MetricEventData event_data)
    {
        m_full_event_name_builder.Length = 0;

        //prepare the string value
        if(!string.IsNullOrEmpty(event_data.PrimaryType))
        {
            m_full_event_name_builder.Append(event_data.PrimaryType);
            m_full_event_name_builder.Append(":");

            if(!string.IsNullOrEmpty(event_data.SecondaryType)){
                m_full_event_name_builder.Append(event_data.SecondaryType);
                m_full_event_name_builder.Append(":");

                if(!string.IsNullOrEmpty(event_data.TertiaryType)){
                    m_full_event_name_builder.Append(event_data.TertiaryType);
                    m_full_event_name_builder.Append(":");
                }
            }
        }

        m_full_event_name_builder.Append(event_data.EventName);
            
        string name_value = m_full_event_name_builder.ToString();
        
        m_reusable_event_json_object["name"] = name_value;
    }
    private void process_event_value(MetricEventData event_data)
    {
        if(!event_data.HasEventValue) return;
        String value = event_data.ValueToString;
        m_reusable_event_json_object["event_value"] = value;
                
    }
    private void process_global_and_additional_data(MetricEventData event_data)
    {
        if(event_data.AdditionalData != null &&
           event_data.AdditionalData.Count > 0)
        {
            m_reusable_event_json_object["event_data"] = event_data.AdditionalData;
        }

        if(Singleton<Metrics>.Instance.GlobalEventData.Count > 0)
        {
            m_reusable_event_json_object["global_data"] = Singleton<Metrics>.Instance.GlobalEventDataJsonString;
        }
    }

    private static IdJsonPair? remove_by_id(long id, LinkedList<IdJsonPair> linked_list)
    {
        LinkedListNode<IdJsonPair> node = linked_list.First;
        while(node != null)
        {
            LinkedListNode<IdJsonPair> next_node = node.Next;
            IdJsonPair data = node.Value;
            if(data.ID == id)
            {
                linked_list.Remove(node);
                return data;
            }
            node = next_node;
        }
        return null;
    }

#region Save/Load
    ///Save the metric data to the disk.
    private void save()
    {
        if(Initialized == false) return;

        UnityEngine.PlayerPrefs.SetString(EVENT_COUNTER_SAVE_KEY, m_event_counter.ToString("D")); //put a new value        
    }
#endregion
    private void send_packet_to_server()
    {
        //We send only one packet at a time because
        //the server requires every packet is delivered to the server in sequential order.
        if(!m_is_sending_to_server && m_json_packet_queue.Count > 0)
        {
            IdJsonPair next_packet = m_json_packet_queue.Last.Value;

            GCMetricsServerCall server_call = new GCMetricsServerCall(next_packet.ID);
            server_call.m_call_finished = on_response_from_send_packet_to_server;
            server_call.send_data_to_server(next_packet.Json, m_advertiser_id);

            m_is_sending_to_server = true;
        }
    }

    public override void set_user_id(string user_id)
    {
        //Update the userid in the packet header
        m_json_packet_header[USER_ID_KEY] = user_id;

        flush_event_buffer_to_memory_queue();
    }

    public override void track_event(MetricEventData event_data)
    {
        if(can_send_event() == false){
            return;
        }

        build_event_json_object(event_data);

        string json_object_string = m_reusable_event_json_object.to_json();
        
        m_metric_event_buffer.Add(new IdJsonPair(m_event_counter, json_object_string));

        m_event_counter++;

        if(m_metric_event_buffer.Count >= MAX_EVENT_BUFFER_CAPACITY)
        {
            flush_event_buffer_to_memory_queue();
        }
    }

    private static void validate_string_length(string key, string value, int limit) {
        if(Encoding.UTF8.GetByteCount(value) > limit) {
        }
    }
}
