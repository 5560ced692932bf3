/// <summary>
/// Names, texts, SQL, patterns and addresses that the program reads, one constant each
/// </summary>
public static partial class CryptoHelper
{
	// FormatType
	public const string FormatType_MP4NormalFormat = "MP4";
	/// <summary>
	/// The two WebM HD names differ only by the no-audio suffix.
	/// </summary>
	public const string FormatType_WEBMHDFormat = "WebM HD";
	public const string FormatType_WEBMHDFormatWithoutAudio = "WebM HD (no audio)";
	public const string FormatType_MP4HDFormat = "MP4 HD";
	public const string FormatType_WEBMNormalFormat = "WebM";
	public const string FormatType_OGGNormalFormat = "OGG";

	// Settings database (App.config connection strings, src/Data/solrinor.sql)
	public const string SettingsDataSet_get_SQLConnection = "SolriNorSettings";
	/// <summary>
	/// This is the same connection-string name as the getter's, so reading and writing settings use
	/// one database.
	/// </summary>
	public const string SettingsDataSet_set_SQLConnection = "SolriNorSettings";
	/// <summary>
	/// LIMIT 1 reads a single row, and the three columns are spelled exactly as the three *_val
	/// keys below.
	/// </summary>
	public const string SettingsDataSet_get_SQLGetSettingsEX = "SELECT lang, out_folder, max_speed FROM settings LIMIT 1";
	public const string lang_val = "lang";
	public const string out_folder_val = "out_folder";
	public const string launch_max_speed_checkbox_checked_val = "max_speed";
	/// <summary>
	/// default_agent is not in the query above; SettingsDataSet_set_SQL_Get_settings reads it on
	/// its own.
	/// </summary>
	public const string default_agent_val = "default_agent";
	public const string SettingsDataSet_set_SQL_Get_settings = "SELECT default_agent FROM settings LIMIT 1";
	/// <summary>
	/// string.Format fills the slots by position: {0} lang, {1} out_folder, {2} max_speed, {3}
	/// default_agent, each inside single quotes. There is no WHERE clause, so the update applies to
	/// every row of the table.
	/// </summary>
	public const string SettingsDataSet_set_SQL_Set_Settings_full = "UPDATE settings SET lang = '{0}', out_folder = '{1}', max_speed = '{2}', default_agent = '{3}'";
	/// <summary>
	/// This writes only the first three columns, so a row inserted here leaves default_agent to
	/// whatever the table gives it.
	/// </summary>
	public const string SettingsDataSet_set_SQL_Set_Settings_short = "INSERT INTO settings (lang, out_folder, max_speed) VALUES ('{0}', '{1}', '{2}')";
	public const string SettingsStore_SQLConnection = "SolriNorStrings";
	/// <summary>
	/// This reads every column of the strings table, and its rows are told apart by the column
	/// named in SettingsStore_key_val.
	/// </summary>
	public const string SettingsStore_SQLGetValues = "SELECT * FROM strings";
	public const string SettingsStore_key_val = "key";

	// Settings window
	public const string SettingsBox_langugeLabel = "Language:";
	public const string SettingsBox_cancelBtn = "Cancel";
	public const string SettingsBox_saveBtn = "Save";
	public const string SettingsBox_outFolderLabel = "Folder:";
	public const string SettingsBox_maxSpeedChBox = "Download at full speed";
	public const string SettingsBox_header = "Settings";
	/// <summary>
	/// This is a key whose value equals its own name, unlike the display texts above it.
	/// </summary>
	public const string settings_header = "settings_header";
	/// <summary>
	/// max_speed is kept as text, "1" when the box is checked and "0" when it is not, and these are
	/// the values written between quotes in the SQL above.
	/// </summary>
	public const string true_val = "1";
	public const string false_val = "0";

	// Main window: fonts and names of the format codes
	public const string MsSansSerif = "Microsoft Sans Serif";
	public const string Verdana = "Verdana";
	/// <summary>
	/// The number at the end of each name is the format code it labels. The codes are not
	/// contiguous, so only the codes listed here have a name.
	/// </summary>
	public const string FormatName1 = "Low quality";
	public const string FormatName2 = "Medium quality";
	public const string FormatName3 = "High quality";
	public const string FormatName4 = "HD quality";
	public const string FormatName5 = "FLV 240p";
	public const string FormatName6 = "FLV 270p";
	public const string FormatName7 = "Full HD quality";
	public const string FormatName8 = "Mobile quality";
	public const string FormatName9 = "Audio only";
	public const string FormatName10 = "HD 720p";
	public const string FormatName11 = "HD 1080p";
	public const string FormatName17 = "3GP mobile";
	public const string FormatName18 = "MP4 360p";
	public const string FormatName22 = "MP4 720p HD";
	public const string FormatName34 = "FLV 360p";
	public const string FormatName35 = "FLV 480p";
	public const string FormatName37 = "MP4 1080p Full HD";
	public const string FormatName43 = "WebM 360p";
	public const string FormatName44 = "WebM 480p";
	public const string FormatName45 = "WebM 720p HD";

	// Main window: keys of the strings table
	public const string OutputFilePath = "OutputFilePath";
	public const string TooltipFilecurrentvideo = "TooltipFilecurrentvideo";
	public const string TooltipButtonBack = "TooltipButtonBack";
	public const string TooltipButtonForward = "TooltipButtonForward";
	public const string TooltipButtonGo = "TooltipButtonGo";
	public const string TooltipSettings = "TooltipSettings";
	public const string TooltipClear = "TooltipClear";
	public const string TooltipRefreshPage = "TooltipRefreshPage";
	public const string TooltipButtonRefresh = "TooltipButtonRefresh";
	public const string TooltipBrowser = "TooltipBrowser";
	public const string TooltipPlayer = "TooltipPlayer";
	public const string TooltipInfo = "TooltipInfo";
	public const string TooltipButtonVideo = "TooltipButtonVideo";
	public const string TooltipButtonVideoBrowser = "TooltipButtonVideoBrowser";
	public const string TooltipDefaltVideoButton = "TooltipDefaltVideoButton";
	public const string MessageNoVideoSelected = "MessageNoVideoSelected";
	public const string Error = "Error";
	public const string Downloaded = "Downloaded";
	public const string MessageDownloadCompleted = "MessageDownloadCompleted";
	public const string Information = "Information";
	public const string MessageDownloadError = "MessageDownloadError";
	public const string MessageNotVideoUrl = "MessageNotVideoUrl";
	public const string InvalidUrl = "InvalidUrl";
	public const string MessageInvalidUrl = "MessageInvalidUrl";
}
