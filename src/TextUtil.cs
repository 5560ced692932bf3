using System;

public static class TextUtil
{
    // Decode %ASDF string which is in utf-8 coding scheme
    static public string FromFacebookString(string encodedString)
    {
        // Unescaped twice because the text is percent-encoded twice, after the slash marker is
        // replaced.
        return
            Uri.UnescapeDataString(
            Uri.UnescapeDataString(
                    encodedString.Replace(
                        PATTERNS.FB_SLASH_STRING,
                        SPECIAL_SYMBOLS.SLASH)));
    }

    /// <summary>
    /// Returns false on null or bad escapes; decodedString is then left as it was.
    /// </summary>
    static public bool fromUTF8toString(string encodedString, ref string decodedString)
    {
        if (null == encodedString)
            return false;

        try
        {
            // '+' stands for a space only before unescaping, so an encoded "%2B" stays a plus.
            decodedString = Uri.UnescapeDataString(encodedString.Replace('+', ' '));
        }
        catch
        {
            return false;
        }

        return true;
    }
}
