/*
 * Turns socket and web exceptions into ErrorCode values. Name-resolution failures become
 * INPUT_URL_ERROR, HTTP 404 and 410 become VIDEO_FILE_NOT_FOUND, and HTTP 401 and 403 become
 * AUTH_NEEDED. Everything else becomes UNKNOWN_ERROR.
 */
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Коды ошибок <see cref="ErrorCode"/> для сетевых исключений
/// </summary>
public static class ErrorCodeMapper
{
	public static uint FromSocketException(SocketException exception)
	{
		if (exception.SocketErrorCode == SocketError.HostNotFound || exception.SocketErrorCode == SocketError.NoData)
			return ErrorCode.INPUT_URL_ERROR;
		return ErrorCode.UNKNOWN_ERROR;
	}

	public static uint FromWebException(WebException exception)
	{
		if (exception.Status == WebExceptionStatus.NameResolutionFailure)
			return ErrorCode.INPUT_URL_ERROR;
		// A WebException from a failure that got no HTTP reply, such as a timeout, carries no
		// response, so it maps to UNKNOWN_ERROR.
		HttpWebResponse response = exception.Response as HttpWebResponse;
		if (response == null)
			return ErrorCode.UNKNOWN_ERROR;
		if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.Gone)
			return ErrorCode.VIDEO_FILE_NOT_FOUND;
		if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
			return ErrorCode.AUTH_NEEDED;
		return ErrorCode.UNKNOWN_ERROR;
	}
}
