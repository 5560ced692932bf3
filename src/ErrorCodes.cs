/// <summary>
/// Коды ошибок разбора сайтов, в значениях <see cref="ErrorCode"/>
/// </summary>
public enum ErrorCodes : uint
{
	NoError = 0,
	NoParsedLinks = ErrorCode.VIDEO_FILE_NOT_FOUND,
	PrivateVideo = ErrorCode.AUTH_NEEDED,
	NoPermissions = ErrorCode.LOGIN_NOT_CORRESPONDED,
	NotValidServer = ErrorCode.MAIL_WRONG_URL_FORMAT,
	UnrecognizedErrorParsing = ErrorCode.PARSING_ERROR,
	VideomailMobileVersion = ErrorCode.VIDEO_FROM_OTHER_SITE
}

/// <summary>
/// Состояние разбора: WARNNING - видео на другом сайте, ERROR - ошибка разбора
/// </summary>
public enum STATUS
{
	OK,
	WARNNING,
	ERROR
}
