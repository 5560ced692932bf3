/*
 * Builds a video's metadata from one text, such as a page or a JSON fragment, by running an
 * optional regex for each field. The constructor calls the matching parser for each regex given,
 * in a fixed order. Each parser takes capture group 1 and converts or decodes it. A field whose
 * regex is absent or does not match keeps its default, except the description, which becomes
 * empty.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;
using System.Linq;

public class VideoMetadata
{
    DateTime m_date;
    string m_description;
    long m_duration;
    string m_thumbnailUrl;
    string m_title;
    string m_url;
    int m_views;

    public VideoMetadata(string str,
                     Regex urlRegex = null,
                     Regex titleRegex = null,
                     Regex thumbnailRegex = null,
                     Regex durationRegex = null,
                     Regex dateRegex = null,
                     Regex descriptionRegex = null,
                     Regex viewsRegex = null)
    {
        // Each call is guarded here because every parser throws ArgumentException on a null regex.
        if (urlRegex != null)
          UrlFromStr(str, urlRegex);
        if (titleRegex != null)
          TitleFromStr(str, titleRegex);
        if (thumbnailRegex != null)
          ThumbnailFromStr(str, thumbnailRegex);
        if (durationRegex != null)
          DurationFromStr(str, durationRegex);
        if (dateRegex != null)
          DateFromStr(str, dateRegex);
        if (descriptionRegex != null)
          DescriptionFromStr(str, descriptionRegex);
        if (viewsRegex != null)
          ViewsFromStr(str, viewsRegex);
    }

    // Parse date from given string (only full parsing is supported)
    public void DateFromStr(string str, Regex regex)
    {
        if (regex == null)
            throw new System.ArgumentException();

        Match match = regex.Match(str);
        if (match.Success)
          m_date = DateTime.Parse(match.Groups[1].Value); 
    }

    // Parse descriptions
    public void DescriptionFromStr(string str, Regex regex)
    {
        if (regex == null)
            throw new System.ArgumentException();

        Match match = regex.Match(str);
        // Unlike the other fields, a failed match clears the description to an empty string.
        m_description = match.Success ? match.Groups[1].Value : "";  
    }



    // Parse the duration value from given string
    public void DurationFromStr(string str, Regex regex)
    {
        if (regex == null)
            throw new System.ArgumentException();

        Match match = regex.Match(str);

        if (match.Success)
        {
            // We are sure this string is consisted of digits or/and column.

            //There is a column, so hope it written in 00:00:00 format
            string raw_time = match.Groups[1].Value;
            if (raw_time.Contains(':'))
            {
                m_duration = LogicalResolveDurationString(raw_time);
            }
            // There is no column.
            else
            {
                // Without a colon, the text must be plain digits, or Convert throws.
                m_duration = Convert.ToInt32(raw_time);
            }
        }
    }

    /// <summary>
    /// A seven-character or longer string is taken as h:mm:ss, for example "1:02:03" → 3723
    /// seconds. Shorter strings are taken as minutes:seconds, so "00:" is prepended, which stops
    /// TimeSpan.Parse from reading "12:34" as hours:minutes; "12:34" → "00:12:34" → 754 seconds.
    /// </summary>
    long LogicalResolveDurationString(string durationString)
    {
        if (durationString.Length >= 7)
            return Convert.ToInt64(TimeSpan.Parse(durationString).TotalSeconds);
        else
            return Convert.ToInt64(TimeSpan.Parse("00:" + durationString).TotalSeconds);
    }

    // Parse the number of views from given string (only single value is supported)
    void ViewsFromStr(string str, Regex regex)
    {
        if (regex == null)
            throw new System.ArgumentException();

        Match match = regex.Match(str);
        if (match.Success)
            m_views = Convert.ToInt32(match.Groups[1].Value);
    }

    // Parse the url of thumbnail from given string  (only single url is supported)
    public void ThumbnailFromStr(string str, Regex regex)
    {
        if (regex == null)
            throw new System.ArgumentException();

        Match match = regex.Match(str);
        if (match.Success)
        {
            // The value is unescaped, then prefixed with PATTERNS.VKCOM_URL_PREFIX unless it
            // already starts with PATTERNS.URL_PREFIX, which turns a relative path into a full
            // URL.
            string thumbnailUrl = Uri.UnescapeDataString(match.Groups[1].ToString());
            m_thumbnailUrl = (thumbnailUrl.StartsWith(PATTERNS.URL_PREFIX) == true)
                            ? thumbnailUrl
                            : PATTERNS.VKCOM_URL_PREFIX + thumbnailUrl;
        }

    }

    // Parse the title of the video from given string (only single url is supported)
    public void TitleFromStr(string str, Regex regex)
    {
        if (regex == null)
            throw new System.ArgumentException();

        Match match = regex.Match(str);
        if (match.Success)
        {
            string title = match.Groups[1].ToString();
            // If decoding fails, the ref argument is not assigned, so the raw matched text is
            // stored.
            TextUtil.fromUTF8toString(title, ref title);
            m_title = title;
        }

    }
    // Parse the url of video captured from given source from given string  (only single url is supported)
    public void UrlFromStr(string str, Regex regex)
    {
        if (regex == null)
            throw new System.ArgumentException();

        Match match = regex.Match(str);
        if (match.Success)
            m_url = match.Groups[1].ToString();
    }

    public DateTime Date
    {
        get
        {
            return m_date;
        }
        set
        {
            m_date = value;
        }
    }
    public string Description
    {
      get
      {
        return m_description;
      }
      set
      {
        m_description = value;
      }
    }
    /// <summary>
    /// Holds seconds when it was parsed from a colon-separated string.
    /// </summary>
    public long Duration
    {
        get
        {
            return m_duration;
        }
        set
        {
            m_duration = value;
        }
    }
    public string ThumbnailUrl
    {
        get
        {
            return m_thumbnailUrl;
        }
        set
        {
            m_thumbnailUrl = value;
        }
    }
    public string Title
    {
        get
        {
            return m_title;
        }
        set
        {
            m_title = value;
        }
    }
    public string Url
    {
        get
        {
            return m_url;
        }
        set
        {
            m_url = value;
        }
    }
    public int Views
    {
        get
        {
            return m_views;
        }
        set
        {
            m_views = value;
        }
    }
}
