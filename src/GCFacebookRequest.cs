using System.Collections;

using UnityEngine;

// a class that encapsulates a facebook request
public class GCFacebookRequest
{
	// MEMBER VARIABLES
	protected const string DATA_KEY				= "data";
	protected const string ID_KEY				= "id";
	protected const string MESSAGE_KEY			= "message";
	protected const string SENDER_UID_KEY		= "from";
	
	// whether the user accepted the request
	public bool Accepted					{ get; protected set; }

	// request data
	public Hashtable Data					{ get; protected set; }

	// whether the user has deleted the request
	public bool Deleted						{ get; protected set; }
	
	// the friend that sent the request
	public GCFacebookFriend Friend			{ get; set; }

	// the friend's facebook id
	public string FriendUID					{ get; protected set; }

	// message sent by the user
	public string Message					{ get; protected set; }

	// facebook id for the request
	public string RequestId					{ get; protected set; }
	// END MEMBER VARIABLES

	// load request
	public GCFacebookRequest(Hashtable request)
	{
		load_request(request);
	}
	
	// load request
	public void load_request(Hashtable request)
	{
		if(request != null)
		{
			// get request message
			if(request.ContainsKey(MESSAGE_KEY))
				Message = request[MESSAGE_KEY] as string;
			
			// get request id
			if(request.ContainsKey(ID_KEY))
				RequestId = request[ID_KEY] as string;
			
			// get the friend who sent the request
			if(request.ContainsKey(SENDER_UID_KEY))
			{
				Hashtable from_hash = request[SENDER_UID_KEY] as Hashtable;
				
				// get friend uid
				if(from_hash != null && from_hash.ContainsKey(ID_KEY))
					FriendUID = from_hash[ID_KEY] as string;
				
				// find friend
				Friend = GCFacebookManager.Instance.get_friend(FriendUID);
				
				// create new friend with the info we have
				if(Friend == null)	Friend = GCFacebookManager.Instance.create_friend(from_hash);
			}
			
			// get data
			if(request.ContainsKey(DATA_KEY))
			{
				string data_json = request[DATA_KEY] as string;
				Hashtable data_hash = JSONUtility.decode_json(data_json) as Hashtable;
				if(data_hash != null)
					Data = data_hash;
			}
		}
	}
	
	// create a readable string out of this object
	public override string ToString()
	{
		object[] args = {
			FriendUID, Friend, RequestId, Message, Deleted, Accepted, Data
		};
		
		return string.Format("[GCFacebookRequest: FriendUID={0}, Friend={1}, RequestId={2}, Message={3}, Deleted={4}, Accepted={5}, Data={6}]", args);
	}
}
