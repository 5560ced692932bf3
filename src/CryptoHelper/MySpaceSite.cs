/// <summary>
/// Strings of MySpaceSite
/// </summary>
public static partial class CryptoHelper
{
	public const string rexMySpace_LoginForm = "";
	public const string mySpace_LoginUrl = "";
	public const string mySpace_PrivateMarker = "";
	public const string rexMySpace_VideoId = "";
	public const string rexMySpace_RedirectLink = "";
	public const string rexMySpace_RedirectTarget = "";
	public const string rexMySpace_MediaLink = "";
	public const string rexMySpace_ChannelId = "";
	public const string mySpace_VideoPageFormat = "";
	public const string rexMySpace_VideoBlock = "";
	public const string rexMySpace_FileName = "";
	public const string rexMySpace_InfoUrl = "";
	public const string rexMySpace_StreamLink = "";
	public const string rexMySpace_PutInUsername = "";
	public const string mySpace_PutInUsername = "";
	public const string mySpace_PutInUsernameSuffix = "";
	public const string rexMySpace_PutInPassword = "";
	public const string mySpace_PutInPassword = "";
	public const string mySpace_PutInPasswordSuffix = "";
	public const string rexMySpace_FormAction = "";
	public const string rexMySpace_FormInput = "";
	public const string rexMySpace_InputName = "";
	public const string mySpace_SendDataEqual = "";
	public const string rexMySpace_InputValue = "";
	public const string mySpace_SendDataNextVariable = "";
	public const string mySpace_UserAgent = "";
	public const string mySpace_Accept = "";
	public const string mySpace_PostMethod = "";
	public const string mySpace_ContentType = "";
}
