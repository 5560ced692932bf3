/*
 * Turns a page of a video host that requires login into direct video links. Process rebuilds the
 * page address from the video path in the URL plus its host, fetches it, and stops early on a
 * private or access-denied marker. It then reads a video tag, a thumbnail and a title. The base
 * address is cut from the thumbnail, and links built from it and five quality suffixes are kept
 * only if probing them returns a video content type. If none pass, the mobile page's links are
 * probed the same way; with no tag at all, parseMobileVersion returns only a mobile page address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

public class VideoHostSite : SiteBase
{
    /// <summary>
    /// The format's placeholders 0, 1 and 2 receive the base address, the tag and the suffix. A
    /// null base or tag is formatted as an empty string.
    /// </summary>
    private string prepareQualityLink( string baseUrl, string vtag, string suffix )
    {
        return string.Format( CryptoHelper.VideoHostQualityLinkFormat, baseUrl, vtag, suffix );
    }

    /// <summary>
    /// Probes a link with a real request through the shared session and accepts it only when the
    /// response content type contains the video type. The body is never read. Any exception thrown
    /// while requesting counts as rejection, so an unreachable or malformed link is simply dropped.
    /// </summary>
    private static bool checkProceed( string url )
    {
        bool ok = true;
        try
        {
            HttpWebRequest req = HttpSession.Instance().CreateRequest( url );
            using( HttpWebResponse response = HttpSession.Instance().GetResponse( req ) )
            {
                if( !response.ContentType.Contains( CryptoHelper.VideoHostVideoContentType ) )
                    ok = false;
            }
        }
        catch( Exception )
        {
            ok = false;
        }

        return ok;
    }

    /// <summary>
    /// Each match's group 1 is probed in page order with one request per match. Duplicates are not
    /// removed, so a link that appears twice is probed and added twice.
    /// </summary>
    private List<string> guessByLinkPattern( string html )
    {
        List<string> links = new List<string>();

        string pattern = CryptoHelper.VideoHostMobileLinkPattern;
        MatchCollection ms = Regex.Matches( html, pattern );

        for( int i = 0; i < ms.Count; ++i )
        {
            Match m = ms[ i ];
            string url = m.Groups[ 1 ].Value;
            if( checkProceed( url ) )
                links.Add( url );
        }

        return links;
    }

    /// <summary>
    /// The mobile address is the given one with the desktop host part replaced. The reply is read
    /// as Windows-1251 with mobile headers.
    /// </summary>
    private string getHtmlMobilePage( string url )
    {
        string mobileUrl = url.Replace( CryptoHelper.VideoHostDesktopHostPart, CryptoHelper.VideoHostMobileHostPart );

        HttpWebRequest req = HttpSession.Instance().CreateRequest( mobileUrl );
        req.UserAgent = CryptoHelper.VideoHostMobileUserAgent;
        req.Accept = CryptoHelper.VideoHostMobileAccept;

        using( HttpWebResponse response = HttpSession.Instance().GetResponse( req ) )
        using( StreamReader sr = new StreamReader( response.GetResponseStream(), Encoding.GetEncoding( 1251 ) ) )
            return sr.ReadToEnd();
    }

    /// <summary>
    /// Fetches the desktop page with desktop headers, decoding it as Windows-1251.
    /// </summary>
    private string getHtmlPageOriginal( string url )
    {
        string htmlPage = string.Empty;
        HttpWebRequest req = HttpSession.Instance().CreateRequest( url );
        
        req.UserAgent = CryptoHelper.VideoHostUserAgent;
        req.Accept = CryptoHelper.VideoHostAccept;

        using( HttpWebResponse response = HttpSession.Instance().GetResponse( req ) )
        using( StreamReader sr = new StreamReader( response.GetResponseStream(), Encoding.GetEncoding( 1251 ) ) )
            htmlPage = sr.ReadToEnd();

        return htmlPage;
    }

    /// <summary>
    /// The result is lazy: Where probes each built link only while it is enumerated, and every
    /// enumeration sends the five requests again. Process calls ToList once, so the probes run a
    /// single time there.
    /// </summary>
    private IEnumerable<string> prepareLinks( string baseUrl, string vtag )
    {
        string[] arrSuffix = {
            CryptoHelper.VideoHostQualitySuffix1,
            CryptoHelper.VideoHostQualitySuffix2,
            CryptoHelper.VideoHostQualitySuffix3,
            CryptoHelper.VideoHostQualitySuffix4,
            CryptoHelper.VideoHostQualitySuffix5
        };

        Func<string, string> buildLink = x => prepareQualityLink( baseUrl, vtag, x );

        return arrSuffix.Select( buildLink ).Where( checkProceed );
    }

    protected override bool isSingleVideo( PageData data )
    {
        return true;
    }

    /// <summary>
    /// Posts the stored login and password and judges the outcome from the reply text. The login is
    /// escaped as UTF-8 with EscapeDataString. The password is first converted from UTF-8 to
    /// Windows-1251 bytes and then escaped byte by byte, so each Cyrillic letter is sent as one
    /// escaped byte.
    /// </summary>
    public override bool Login( string sLoginPageUrl )
    {
        bool ok = true;

        HttpWebRequest req = HttpSession.Instance().CreateRequest( CryptoHelper.VideoHostLoginUrl );

        req.Method = CryptoHelper.VideoHostLoginMethod;
        req.ContentType = CryptoHelper.VideoHostLoginContentType;
        req.UserAgent = CryptoHelper.VideoHostLoginUserAgent;
        req.Accept = CryptoHelper.VideoHostLoginAccept;

        string post = null;

        Encoding cp1251 = Encoding.GetEncoding( 1251 );
        var ai = HttpSession.Instance().GlobalInfo.accountInfo[ SiteID ];
        string Pass = ai.sPassword;
        byte[] passwordBytes = Encoding.Convert( Encoding.UTF8, cp1251, Encoding.UTF8.GetBytes( Pass ) );

        // The post format is chosen by whether the login page's host contains the marker; both
        // formats take the same two arguments.
        if( new Uri( sLoginPageUrl ).Host.Contains( CryptoHelper.VideoHostLoginHostMarker ) )
            post = string.Format( CryptoHelper.VideoHostLoginPostFormat, Uri.EscapeDataString( ai.sLogin ), HtmlHelper.EscapeByteArray( passwordBytes ) );
        else
            post = string.Format( CryptoHelper.VideoHostLoginPostFormatAlt, Uri.EscapeDataString( ai.sLogin ), HtmlHelper.EscapeByteArray( passwordBytes ) );

        // ContentLength has to be set from the encoded byte count before GetRequestStream is
        // called, since HttpWebRequest fixes the headers once the stream is opened.
        byte[] postBytes = Encoding.GetEncoding( 1251 ).GetBytes( post );
        req.ContentLength = postBytes.Length;

        using( Stream os = req.GetRequestStream() )
            os.Write( postBytes, 0, postBytes.Length );

        using( HttpWebResponse wr = HttpSession.Instance().GetResponse( req ) )
        using( StreamReader sr = new StreamReader( wr.GetResponseStream() ) )
        {
            string outstring = sr.ReadToEnd();
            // Success is assumed unless the reply contains the failure marker, so any other reply
            // counts as logged in.
            if( outstring.Contains( CryptoHelper.VideoHostLoginFailedMarker ) )
                ok = false;
        }

        return ok;
    }

    public override bool LoginInfoExists()
    {
        return HttpSession.Instance().GlobalInfo.accountInfo.ContainsKey( SiteID );
    }

    protected override void ParseSingleVideo( PageData data, SingleVideoInfo info )
    {
        // Process returns the code instead of setting it, so it can also be called directly; this
        // wrapper only stores the result.
        ErrorCode = Process( data, info );
    }

    public uint Process( PageData data, SingleVideoInfo info )
    {
        string htmlPage = null;
        string vtag = null;

        // Groups[0] is the whole match. Without a match it is empty, and the address is just the
        // prefix, host and infix.
        string externalResource = Regex.Match( data.sUrlOriginal, CryptoHelper.VideoHostVideoPathPattern ).Groups[ 0 ].ToString();
        externalResource = CryptoHelper.VideoHostPageUrlPrefix + new Uri( data.sUrlOriginal ).Host + CryptoHelper.VideoHostPageUrlInfix + externalResource;
        htmlPage = data.sHtmlPage = getHtmlPageOriginal( externalResource );

        // The private marker is checked first. The access-denied marker then yields PrivateVideo
        // when the account entry is null and NoPermissions when one is stored.
        if( htmlPage.Contains( CryptoHelper.VideoHostPrivateMarker ) )
            return (uint) ErrorCodes.PrivateVideo;

        if( htmlPage.Contains( CryptoHelper.VideoHostAccessDeniedMarker ) )
            if( HttpSession.Instance().GlobalInfo.accountInfo[ SiteID ] == null )
                return (uint) ErrorCodes.PrivateVideo;
            else
                return (uint) ErrorCodes.NoPermissions;

        // The tag comes from the pattern, or else from the element's attribute. If both fail or
        // give an empty value, the desktop page is abandoned and parseMobileVersion's code is
        // returned.
        Match m = Regex.Match( htmlPage, CryptoHelper.VideoHostVtagPattern );

        if( m.Success )
            vtag = m.Groups[ 1 ].ToString();
        else
        {
            if( !HtmlHelper.GetHtmlElement( htmlPage, CryptoHelper.VideoHostVtagElement, CryptoHelper.VideoHostVtagAttribute, ref vtag ) || string.IsNullOrEmpty( vtag ) )
                return parseMobileVersion( data, info, htmlPage );
        }

        // The two thumbnail sources use different text replacements. If neither matches,
        // sUrlVideoImage keeps its previous value.
        m = Regex.Match( htmlPage, CryptoHelper.VideoHostImagePattern );

        if( m.Success )
        {
            info.sUrlVideoImage = m.Groups[ 1 ].ToString();
            info.sUrlVideoImage = info.sUrlVideoImage.Replace( CryptoHelper.VideoHostImageFrom, CryptoHelper.VideoHostImageTo );
        }
        else
        {
            string img = null;

            if( HtmlHelper.GetHtmlElement( htmlPage, CryptoHelper.VideoHostImageElement, CryptoHelper.VideoHostImageAttribute, ref img ) && !string.IsNullOrEmpty( img ) )
            {
                info.sUrlVideoImage = img;
                info.sUrlVideoImage = info.sUrlVideoImage.Replace( CryptoHelper.VideoHostImageElementFrom, CryptoHelper.VideoHostImageElementTo );
            }
        }

        string baseUrl = null;

        // The base address is derived from the thumbnail URL; without a thumbnail there is none,
        // and the links are taken from the mobile page.
        m = Regex.Match( info.sUrlVideoImage ?? string.Empty, CryptoHelper.VideoHostBaseUrlPattern );

        // Two replacements in sequence turn the thumbnail path into the base address that
        // prepareLinks combines with the tag.
        if( m.Success )
            baseUrl = m.Groups[ 1 ].ToString().Replace( CryptoHelper.VideoHostBaseUrlFrom1, CryptoHelper.VideoHostBaseUrlTo1 ).Replace( CryptoHelper.VideoHostBaseUrlFrom2, CryptoHelper.VideoHostBaseUrlTo2 );

        // Whichever source gives the title, it is converted in place by TextUtil.fromUTF8toString.
        // HtmlDecode is applied after both branches, to whatever sVideoTitle then holds.
        m = Regex.Match( htmlPage, CryptoHelper.VideoHostTitlePattern );

        if( m.Success )
        {
            info.sVideoTitle = m.Groups[ 1 ].ToString();
            TextUtil.fromUTF8toString( info.sVideoTitle, ref info.sVideoTitle );
        }
        else
        {
            string sVideoTitle = null;
            if( HtmlHelper.GetHtmlElement( htmlPage, CryptoHelper.VideoHostTitleElement, CryptoHelper.VideoHostTitleAttribute, ref sVideoTitle ) )
            {
                info.sVideoTitle = sVideoTitle;
                TextUtil.fromUTF8toString( info.sVideoTitle, ref info.sVideoTitle );
            }
        }

        info.sVideoTitle = WebUtility.HtmlDecode( info.sVideoTitle );

        // Only probed links are kept. If none pass, the mobile version of externalResource is
        // scanned instead. Each survivor is added as a bare QualityInfo with no protocol, type or
        // size set.
        List<string> links = prepareLinks( baseUrl, vtag ).ToList();
        if( !links.Any() )
        {
            string mobileHtmlPage = getHtmlMobilePage( externalResource );
            links = guessByLinkPattern( mobileHtmlPage );
        }

        foreach( string link in links )
            info.AddVideoLinkInfo( new QualityInfo( link ) );

        return (uint) ErrorCodes.NoError;
    }

    /// <summary>
    /// Both patterns are evaluated, and HD wins when both match. Either success stores the prefixed
    /// path in sUrlVideoHTML and returns VideomailMobileVersion without adding links. With neither
    /// match the result is UnrecognizedErrorParsing.
    /// </summary>
    private static uint parseMobileVersion( PageData data, SingleVideoInfo info, string htmlPage )
    {
        Match mHDevice = Regex.Match( htmlPage, CryptoHelper.VideoHostMobileHdPattern );
        Match mSDevice = Regex.Match( htmlPage, CryptoHelper.VideoHostMobileSdPattern );

        if( mHDevice.Success )
        {
            info.sUrlVideoHTML = CryptoHelper.VideoHostMobileHdPrefix + mHDevice.Groups[ 1 ].ToString();
            return (uint) ErrorCodes.VideomailMobileVersion;
        }
        else if( mSDevice.Success )
        {
            info.sUrlVideoHTML = CryptoHelper.VideoHostMobileSdPrefix + mSDevice.Groups[ 1 ].ToString();
            return (uint) ErrorCodes.VideomailMobileVersion;
        }

        return (uint) ErrorCodes.UnrecognizedErrorParsing;
    }

    public override bool MandatoryLogin
    {
        get { return true; }
    }

    public override SiteKind SiteID
    {
        get { return SiteKind.VIDEOHOST; }
    }
}
