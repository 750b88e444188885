// One post to the player's Facebook feed.
public class FacebookPostData
{
	public string Link { get; set; }
	public string PictureURL { get; set; }
	public string PostName { get; set; }
	public string Description { get; set; }
	public FeedPostType Type { get; set; }
}
