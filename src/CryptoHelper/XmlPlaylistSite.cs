/// <summary>
/// Strings of XmlPlaylistSite
/// </summary>
public static partial class CryptoHelper
{
	public const string xmlPlaylist_PathSeparator = "/";
	/// <summary>
	/// {0} takes the API base and {1} the numeric id, and output=xml makes the reply XML.
	/// </summary>
	public const string xmlPlaylist_PlaylistUrlFormat = "{0}?command=find_playlist_by_id&playlist_id={1}&output=xml";
	public const string xmlPlaylist_VideoUrlFormat = "{0}?command=find_video_by_id&video_id={1}&output=xml";
	public const string xmlPlaylist_ApiBaseUrl = "http://api.brightcove.com/services/library";
	public const string xmlPlaylist_MediaBaseUrl = "http://media.brightcove.com/media";
	/// <summary>
	/// The id may follow "?" or "&amp;", so it is found as the first parameter or a later one, and
	/// group 1 is its digits.
	/// </summary>
	public const string rexXmlPlaylist_Playlist = @"[?&]bclid=(\d+)";
	/// <summary>
	/// Paths starting with "playlist/" read from the playlist element. The single names below read
	/// child elements of one video element.
	/// </summary>
	public const string xmlPlaylist_PlaylistInfoUrlPath = "playlist/linkURL";
	public const string xmlPlaylist_PlaylistFileNamePath = "playlist/name";
	public const string xmlPlaylist_PlaylistVideosPath = "playlist/videos/video";
	public const string xmlPlaylist_InfoUrlPath = "linkURL";
	public const string xmlPlaylist_FileNamePath = "name";
	public const string xmlPlaylist_DurationPath = "length";
	public const string xmlPlaylist_ThumbnailPath = "thumbnailURL";
	public const string rexXmlPlaylist_Video = @"[?&]bctid=(\d+)";
	public const string xmlPlaylist_VideoNodePath = "video";
	/// <summary>
	/// This is the name of the element that holds the media link.
	/// </summary>
	public const string xmlPlaylist_MediaUrlPath = "FLVURL";
	public const string xmlPlaylist_DescriptionPath = "shortDescription";
}
