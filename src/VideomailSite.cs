/*
 * Turns a video page into download links and logs in through a form scraped from the login page
 * when needed. ParseSingleVideo takes an object id from the address, fetches the page for markers
 * and the title, and then fetches a metadata document keyed by that id and a random number.
 * Without an external id in it, SD links and, when marked, HD links are assembled from owner, uid,
 * a generated hash and a URL hash. With one, a second metadata document supplies the image and
 * links, or parseRtmpVersion builds RTMP entries if it has no image. Login fills the scraped form
 * and posts it through _post, which throws on failure.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

public class VideomailSite : SiteBase
{
    /// <summary>
    /// Returns exactly count hex characters. A random non-negative int is written in lowercase hex,
    /// which gives 1 to 8 digits. If that is shorter than count it is padded with more random hex
    /// digits; otherwise it is cut. For example, with count 5, "1a2b" gains one digit and "7f3c9e1"
    /// becomes "7f3c9".
    /// </summary>
    private string VideomailVideoIDRandom( int count )
    {
        Random random = new Random();

        string mix = Convert.ToString( random.Next( Int32.MaxValue ), 16 );
        int diff = count - mix.Length;
        if( diff > 0 )
        {
            for( var i = 0; i < diff; i++ )
            {
                var digit = Convert.ToString( random.Next( 0xF ), 16 );
                mix += digit;
            }
            return mix;
        }
        else
            return mix.Substring( 0, count );
    }

    private string getLoginForm( string html )
    {
        string form;

        // Singleline lets the pattern span line breaks inside the form. Without a match the form
        // is empty, so _post finds no fields.
        Match m = Regex.Match( html, CryptoHelper.VideomailLoginFormPattern, RegexOptions.Singleline );
        form = m.Groups[ 1 ].ToString();

        return form;
    }

    /// <summary>
    /// Five random hex characters are prepended to the sign, and the MD5 of the ASCII bytes is
    /// written out byte by byte without zero padding, so byte 0x07 adds "7". The 16 bytes yield at
    /// least 16 characters, which makes taking the first 11 always possible. The random part is
    /// appended, so the id is 16 characters long.
    /// </summary>
    private string createVideomalidVideoId( string sign )
    {
        int count = 0x5;
        string random = VideomailVideoIDRandom( count );
        string mix = random + sign;

        MD5 md5 = MD5.Create();
        string hex = null;
        byte[] bytes = md5.ComputeHash( Encoding.ASCII.GetBytes( mix ) );
        for( int i = 0; i < bytes.Length; i++ )
            hex += Convert.ToString( bytes[ i ], 16 );

        int size = 11;
        return hex.Substring( 0, size ) + random;
    }

    protected override bool isSingleVideo( PageData data )
    {
        return true;
    }

    public override bool Login( string sLoginPageUrl )
    {
        bool result = true;

        string htmlPage = null;
        string url = CryptoHelper.VideomailLoginPageUrl;

        // The login page is read through the request's own GetResponse and outside the try, so a
        // failure here throws out of Login instead of returning false.
        HttpWebRequest actionPageRequest = HttpSession.Instance().CreateRequest( url );
        using( HttpWebResponse actionPageResponse = (HttpWebResponse) actionPageRequest.GetResponse() )
        using( StreamReader srActionPage = new StreamReader( actionPageResponse.GetResponseStream() ) )
            htmlPage = srActionPage.ReadToEnd();

        try
        {
            // A missing account entry, a form that cannot be filled or any exception from _post
            // makes Login return false.
            var ai = HttpSession.Instance().GlobalInfo.accountInfo[ SiteID ];

            string form = getLoginForm( htmlPage );
            _fill( ref form, ai.sLogin, ai.sPassword );
            _post( form );
        }
        catch
        {
            result = false;
        }

        return result;
    }

    public override bool LoginInfoExists()
    {
        return HttpSession.Instance().GlobalInfo.accountInfo.ContainsKey( SiteID );
    }

    protected override void ParseSingleVideo( PageData data, SingleVideoInfo info )
    {
        // One Random supplies the number appended to each metadata request.
        Random random = new Random();

        // The object id is required; without it NotValidServer is set before any request is made.
        Match m = Regex.Match( data.sUrlOriginal, CryptoHelper.VideomailObjectIdPattern );
        if( !m.Success )
        {
            ErrorCode = (uint) ErrorCodes.NotValidServer;
            return;
        }
        string objectId = m.Groups[ 1 ].ToString();

        string htmlPage = null;
        HttpWebRequest request = HttpSession.Instance().CreateRequest( data.sUrlOriginal );
        request.UserAgent = CryptoHelper.VideomailUserAgent;
        request.Accept = CryptoHelper.VideomailAccept;

        using( HttpWebResponse response = HttpSession.Instance().GetResponse( request ) )
        using( StreamReader sr = new StreamReader( response.GetResponseStream(), Encoding.GetEncoding( 1251 ) ) )
            htmlPage = data.sHtmlPage = sr.ReadToEnd();

        // The private marker is checked before the access-denied one, so a page with both reports
        // PrivateVideo.
        if( htmlPage.Contains( CryptoHelper.VideomailPrivateMarker ) )
        {
            ErrorCode = (uint) ErrorCodes.PrivateVideo;
            return;
        }

        if( htmlPage.Contains( CryptoHelper.VideomailAccessDeniedMarker ) )
        {
            ErrorCode = (uint) ErrorCodes.NoPermissions;
            return;
        }

        // Title fallback order is the main pattern, then the alternative pattern, then the fixed
        // untitled title when the page has the untitled marker, and finally the fallback pattern.
        // A failed match gives an empty group, which decodes to an empty title.
        m = Regex.Match( data.sHtmlPage, CryptoHelper.VideomailTitlePattern );
        info.sVideoTitle = WebUtility.HtmlDecode( m.Groups[ 1 ].ToString() );

        if( string.IsNullOrEmpty( info.sVideoTitle ) )
        {
            m = Regex.Match( data.sHtmlPage, CryptoHelper.VideomailTitlePatternAlt );
            if( m.Success )
                info.sVideoTitle = WebUtility.HtmlDecode( m.Groups[ 1 ].ToString() );
            else
                if( data.sHtmlPage.Contains( CryptoHelper.VideomailUntitledMarker ) )
                    info.sVideoTitle = CryptoHelper.VideomailUntitledTitle;
                else
                {
                    m = Regex.Match( data.sHtmlPage, CryptoHelper.VideomailTitlePatternFallback );
                    info.sVideoTitle = WebUtility.HtmlDecode( m.Groups[ 1 ].ToString() );
                }
        }

        // data.sHtmlPage is replaced by the metadata document. The original page stays in
        // htmlPage, which the image and RTMP steps still read.
        data.sHtmlPage = HttpFetcher.Instance.RequestSource( string.Format( CryptoHelper.VideomailMetaUrlFormat, objectId, random.NextDouble() ), null, null );

        // The URL hash is read once and appended to both the SD and HD links.
        string urlHash = Regex.Match( data.sHtmlPage, CryptoHelper.VideomailUrlHashPattern, RegexOptions.IgnoreCase ).Groups[ 1 ].ToString();

        m = Regex.Match( data.sHtmlPage, CryptoHelper.VideomailExternalIdPattern, RegexOptions.IgnoreCase );

        if( !m.Success )
        {
            // In this branch the image comes from the original page. The object id is split by the
            // owner pattern, with group 1 as the owner and group 2 as the uid.
            m = Regex.Match( htmlPage, CryptoHelper.VideomailImagePattern );
            info.sUrlVideoImage = m.Groups[ 1 ].ToString();

            m = Regex.Match( objectId, CryptoHelper.VideomailOwnerPattern );

            string uid = m.Groups[ 2 ].ToString();
            string ownerId = m.Groups[ 1 ].ToString();

            string vsign = Regex.Match( data.sHtmlPage, CryptoHelper.VideomailSignPattern, RegexOptions.IgnoreCase ).Groups[ 1 ].ToString();

            // One generated hash serves both qualities, so SD and HD links differ only in their
            // fixed parts.
            string vidHash = createVideomalidVideoId( vsign );

            QualityInfo qiSD = new QualityInfo( CryptoHelper.VideomailSdLinkPart1 + ownerId + CryptoHelper.VideomailSdLinkPart2 + uid + CryptoHelper.VideomailSdLinkPart3 + vidHash + CryptoHelper.VideomailSdLinkPart4 + urlHash );
            info.AddVideoLinkInfo( qiSD );

            // HD is added only when the metadata contains the HD marker; otherwise SD is the
            // single link.
            if( !data.sHtmlPage.Contains( CryptoHelper.VideomailHdMarker ) )
            {
                return;
            }
            QualityInfo qiHD = new QualityInfo( CryptoHelper.VideomailHdLinkPart1 + ownerId + CryptoHelper.VideomailHdLinkPart2 + uid + CryptoHelper.VideomailHdLinkPart3 + vidHash + CryptoHelper.VideomailHdLinkPart4 + urlHash );
            info.AddVideoLinkInfo( qiHD );
            return;
        }

        string externalId = m.Groups[ 1 ].ToString();
        // The second metadata document again replaces data.sHtmlPage. RightToLeft takes the last
        // image match in it.
        data.sHtmlPage = HttpFetcher.Instance.RequestSource( string.Format( CryptoHelper.VideomailExternalMetaUrlFormat, externalId, random.NextDouble() ), null, null );
        m = Regex.Match( data.sHtmlPage, CryptoHelper.VideomailExternalImagePattern, RegexOptions.RightToLeft );
        info.sUrlVideoImage = m.Groups[ 1 ].ToString();

        // An empty image is the cue to build RTMP entries from the original page instead of
        // reading links.
        if( string.IsNullOrEmpty( info.sUrlVideoImage ) )
        {
            parseRtmpVersion( info, data, htmlPage );
            return;
        }

        MatchCollection mc = Regex.Matches( data.sHtmlPage, CryptoHelper.VideomailExternalLinkPattern );

        if( mc.Count != 0 )
            foreach( Match linkMatch in mc )
            {
                QualityInfo qi = new QualityInfo( linkMatch.Groups[ 1 ].ToString() );
                info.AddVideoLinkInfo( qi );
            }
    }

    private void parseRtmpVersion( SingleVideoInfo info, PageData data, string htmlPage )
    {
        // Without an id match rtmpId stays null and the info request goes to the bare prefix.
        Match m = Regex.Match( htmlPage, CryptoHelper.VideomailRtmpIdPattern );
        string rtmpId = null;

        if( m.Success )
            rtmpId = m.Groups[ 1 ].ToString();

        m = Regex.Match( htmlPage, CryptoHelper.VideomailRtmpImagePattern );
        info.sUrlVideoImage = m.Groups[ 1 ].ToString();

        m = Regex.Match( htmlPage, CryptoHelper.VideomailRtmpDurationPattern );
        info.fDuration = HtmlHelper.TotalSeconds( m.Groups[ 1 ].ToString() );

        string infoPage = HttpFetcher.Instance.RequestSource( CryptoHelper.VideomailRtmpInfoUrlPrefix + rtmpId, null, null );

        string sUrl = null;
        // Every stream shares this server address as its QualityInfo address and differs only in
        // bitrate and play path.
        sUrl = Regex.Match( infoPage, CryptoHelper.VideomailRtmpServerPattern ).Groups[ 1 ].ToString();

        QualityInfo qi;
        RtmpConnectionInfo rci;
        foreach( Match streamMatch in Regex.Matches( infoPage, CryptoHelper.VideomailRtmpStreamPattern ) )
        {
            qi = new QualityInfo( sUrl );
            // Group 1 must hold digits, since int.Parse throws otherwise. Unlike the other
            // entries, these set only the play path and leave the protocol unset.
            qi.dim.bitRate = int.Parse( streamMatch.Groups[ 1 ].ToString() );
            rci = new RtmpConnectionInfo()
            {
                sPlayPath = streamMatch.Groups[ 2 ].ToString(),
            };
            qi.rtmpConnectionInfo = rci;
            info.AddVideoLinkInfo( qi );
        }
    }

    /// <summary>
    /// Each field is replaced with its prefix, value and suffix. A $ is doubled because
    /// Regex.Replace treats $ in the replacement as a group reference, so "p$1" would otherwise
    /// insert group 1. A null login or password becomes empty.
    /// </summary>
    private void _fill( ref string form, string login, string password )
    {
        form = Regex.Replace( form, CryptoHelper.VideomailLoginFieldPattern, CryptoHelper.VideomailLoginFieldPrefix + ( login ?? string.Empty ).Replace( "$", "$$" ) + CryptoHelper.VideomailLoginFieldSuffix, RegexOptions.Singleline );
        form = Regex.Replace( form, CryptoHelper.VideomailPasswordFieldPattern, CryptoHelper.VideomailPasswordFieldPrefix + ( password ?? string.Empty ).Replace( "$", "$$" ) + CryptoHelper.VideomailPasswordFieldSuffix, RegexOptions.Singleline );
    }

    private void _post( string form )
    {
        // Without an action match the URL stays null and CreateRequest receives null.
        Match m = Regex.Match( form, CryptoHelper.VideomailFormActionPattern );

        string url = null;
        if( m.Success )
            url = m.Groups[ 1 ].ToString();

        string post = null;

        // Field names are appended as they are and values are escaped, so the body is ASCII apart
        // from any non-ASCII names. If no field matches, post stays null and TrimEnd throws, which
        // makes Login return false.
        foreach( Match me in Regex.Matches( form, CryptoHelper.VideomailFormFieldPattern, RegexOptions.Singleline ) )
            if( me.Success )
            {
                string field = me.Groups[ 1 ].ToString();
                string value = me.Groups[ 2 ].ToString();
                post = post + field + CryptoHelper.VideomailFormValueSeparator + Uri.EscapeDataString( value ) + CryptoHelper.VideomailFormFieldSeparator;
            }

        post = post.TrimEnd( '&' ) + CryptoHelper.VideomailFormPostSuffix;
        byte[] data = Encoding.ASCII.GetBytes( post );

        HttpWebRequest request = HttpSession.Instance().CreateRequest( url );
        // Redirects are not followed, so the 302 and its Location header can be examined.
        request.AllowAutoRedirect = false;

        request.UserAgent = CryptoHelper.VideomailPostUserAgent;
        request.Accept = CryptoHelper.VideomailPostAccept;
        request.Method = CryptoHelper.VideomailPostMethod;
        request.ContentType = CryptoHelper.VideomailPostContentType;
        request.ContentLength = data.Length;

        using( Stream st = request.GetRequestStream() )
            st.Write( data, 0, data.Length );

        string redirectUrl = null;
        using( HttpWebResponse response = HttpSession.Instance().GetResponse( request ) )
        {
            // Any status other than 302 throws. A Location containing the failure marker also
            // throws, and a missing Location makes Contains throw.
            if( response.StatusCode != HttpStatusCode.Found )
                throw new Exception();
            else
                redirectUrl = response.Headers[ HttpResponseHeader.Location ];
        }

        if( redirectUrl.Contains( CryptoHelper.VideomailLoginFailedMarker ) )
            throw new Exception();
    }

    public override SiteKind SiteID
    {
        get { return SiteKind.VIDEOMAIL; }
    }
}
