// Stand-in for the studio framework's JSONUtility.
public static class JSONUtility
{
	/// A JSON object comes back as a Hashtable, an array as an ArrayList, a number as a double; null for bad text.
	public static object decode_json(string json)
	{
		return Json.deserialize(json);
	}
}
