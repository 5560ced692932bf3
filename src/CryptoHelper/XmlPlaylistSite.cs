/// <summary>
/// Strings of XmlPlaylistSite
/// </summary>
public static partial class CryptoHelper
{
	public const string xmlPlaylist_PathSeparator = "";
	public const string xmlPlaylist_PlaylistUrlFormat = "";
	public const string xmlPlaylist_VideoUrlFormat = "";
	public const string xmlPlaylist_ApiBaseUrl = "";
	public const string xmlPlaylist_MediaBaseUrl = "";
	public const string rexXmlPlaylist_Playlist = "";
	public const string xmlPlaylist_PlaylistInfoUrlPath = "";
	public const string xmlPlaylist_PlaylistFileNamePath = "";
	public const string xmlPlaylist_PlaylistVideosPath = "";
	public const string xmlPlaylist_InfoUrlPath = "";
	public const string xmlPlaylist_FileNamePath = "";
	public const string xmlPlaylist_DurationPath = "";
	public const string xmlPlaylist_ThumbnailPath = "";
	public const string rexXmlPlaylist_Video = "";
	public const string xmlPlaylist_VideoNodePath = "";
	public const string xmlPlaylist_MediaUrlPath = "";
	public const string xmlPlaylist_DescriptionPath = "";
}
