/*
 * Defines the numeric result codes used by the parsers. Each named code is the base 64 plus a
 * small offset, and 0 is left for success. A uint converts implicitly into an ErrorCode object
 * that wraps it.
 */
using System.Net.Sockets;

public class ErrorCode
{
    public uint m_error;

    /// <summary>
    /// Each conversion allocates a new object holding the raw value; the constants themselves stay
    /// plain uint.
    /// </summary>
    public static implicit operator ErrorCode(uint code)
    {
        ErrorCode err = new ErrorCode();
        err.m_error = code;
        return err;
    }

    /// <summary>
    /// Changing this base moves every code; for example, LOGIN_FAILED is 64 + 5 = 69.
    /// </summary>
    public const uint Namespace = 64;

    /* Parser errors */
    public const uint PARSING_ERROR = Namespace + 2;
    public const uint UNSUPPORTED_SITE = Namespace + 1;
    public const uint INPUT_URL_ERROR = Namespace + 3;
    public const uint LOGIN_FAILED = Namespace + 5;

    // no video file found in the url for the site
    public const uint VIDEO_FILE_NOT_FOUND = Namespace + 4;
    public const uint AUTH_NEEDED = Namespace + 6;
    public const uint LOGIN_NOT_CORRESPONDED = Namespace + 7;
    public const uint ERROR_COUNTRY_BLOCK = Namespace + 8;
    public const uint FULLEPISODE_NOT_SUPPORTED = Namespace + 9;
    public const uint VIDEO_FROM_OTHER_SITE = Namespace + 10;
    public const uint UNKNOWN_CONTENT_TYPE = Namespace + 11;
    public const uint UNKNOWN_ERROR = Namespace + 12;
    public const uint VKONTAKTE_WRONG_URL_FORMAT = Namespace + 14;
    public const uint RUTUBE_WRONG_URL_FORMAT = Namespace + 15;
    public const uint MAIL_WRONG_URL_FORMAT = Namespace + 16;
    public const uint CAPTURELIB_EMPTY_LIST = Namespace + 17;
}
