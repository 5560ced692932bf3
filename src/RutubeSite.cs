/*
 * Turns a Rutube page address into downloadable video links. The page is fetched first, and
 * _prepareData reads its title, thumbnail and duration. A video tag is then cut from the address.
 * If the address lacks the video marker, the page's canonical address replaces it and
 * ParseSingleVideo runs again. Once a tag is found, an info document is fetched, and each RTMP and
 * HTTP link in it becomes a QualityInfo with a fixed size and with bytes and bitrate taken from
 * the first page. Parse failures set ErrorCode and return early.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Downloader.Core.Interface;

public class RutubeSite : SiteBase
{
    /// <summary>
    /// Every address is treated as one video, whatever it points to.
    /// </summary>
    protected override bool isSingleVideo( PageData data )
    {
        return true;
    }

    protected override void ParseSingleVideo( PageData data, SingleVideoInfo info )
    {
        string htmlPage = null;

        // The page is requested with the Rutube user agent and Accept header and decoded with
        // RutubeEncoding rather than the charset the server declares.
        HttpWebRequest request = HttpSession.Instance().CreateRequest( data.sUrlOriginal );
        request.UserAgent = CryptoHelper.RutubeUserAgent;
        request.Accept = CryptoHelper.RutubeAccept;

        using( HttpWebResponse response = HttpSession.Instance().GetResponse( request ) )
        using( StreamReader reader = new StreamReader( response.GetResponseStream(), Encoding.GetEncoding( CryptoHelper.RutubeEncoding ) ) )
            htmlPage = reader.ReadToEnd();

        // Metadata is read before the address check, so the title, image and duration are set even
        // when the method then fails or restarts. fDuration must be filled here because both link
        // loops divide by it.
        _prepareData( data, info, htmlPage );

        string vtag = null;

        if( data.sUrlOriginal.Contains( CryptoHelper.RutubeVideoUrlMarker ) )
        {
            // RightToLeft yields the last match in the address. A captured group equal to the
            // whole address is reported as NoParsedLinks. If the pattern does not match, vtag
            // stays null and the info address becomes the prefix followed directly by the suffix.
            Match m = Regex.Match( data.sUrlOriginal, CryptoHelper.RutubeVideoIdPattern, RegexOptions.RightToLeft );

            if( m.Success )
            {
                if( m.Groups[ 1 ].ToString() == data.sUrlOriginal )
                {
                    ErrorCode = (uint) ErrorCodes.NoParsedLinks;
                    return;
                }
                else
                    vtag = m.Groups[ 1 ].ToString();
            }
        }
        else
        {
            // Without the video marker the canonical URL is taken from the page and parsing
            // restarts; a canonical URL that is missing or also lacks the marker is a wrong address.
            Match mu = Regex.Match( htmlPage, CryptoHelper.RutubeCanonicalUrlPattern );
            if( !mu.Groups[ 1 ].ToString().Contains( CryptoHelper.RutubeVideoUrlMarker ) )
            {
                ErrorCode = ErrorCode.RUTUBE_WRONG_URL_FORMAT;
                return;
            }
            // The recursive call fetches the canonical page again. The new address now contains
            // the marker, so that call takes the other branch and the recursion goes at most one
            // level deep.
            data.sUrlOriginal = mu.Groups[ 1 ].ToString();
            ParseSingleVideo( data, info );
            return;
        }

        // The info document is fetched through HttpFetcher without the Rutube headers. Both loops
        // scan it, so all RTMP entries are added before any HTTP entry.
        string fullVideoInfo = HttpFetcher.Instance.RequestSource( CryptoHelper.RutubeInfoUrlPrefix + vtag + CryptoHelper.RutubeInfoUrlSuffix, null, null );

        foreach( Match linkMatch in Regex.Matches( fullVideoInfo, CryptoHelper.RutubeRtmpLinkPattern ) )
        {
            // Group 1 of the split becomes the QualityInfo address and group 2 becomes the RTMP
            // play path.
            Match rtmpParts = Regex.Match( linkMatch.Groups[ 1 ].ToString(), CryptoHelper.RutubeRtmpPartsPattern );
            QualityInfo qi = new QualityInfo( rtmpParts.Groups[ 1 ].ToString() );
            qi.Protocol = LinkProtocol.RTMP;
            qi.eType = FormatType.Video;

            // The frame size is not read from the page; every link gets 480×360.
            qi.dim.height = 360;
            qi.dim.width = 480;

            // The size is searched in the HTML page, not in the info document, so every RTMP link
            // gets the byte count of the same first match.
            Match m = Regex.Match( htmlPage, CryptoHelper.RutubeSizePattern );
            qi.nBytes = HtmlHelper.TotalBytes( m.Groups[ 1 ].ToString() );
            // Bitrate in bits per second is bytes divided by duration, times 8; e.g. 3 000 000
            // bytes over 60 s gives 400 000. Without a duration the bitrate stays 0.
            if( info.fDuration > 0 )
                qi.dim.bitRate = (int) ( qi.nBytes / info.fDuration * 8 );

            // The application name is fixed, and the page URL is the address in use, which may be
            // the canonical one substituted above.
            RtmpConnectionInfo rcInfo = new RtmpConnectionInfo()
            {
                sApp = CryptoHelper.RutubeRtmpApp,
                sPageUrl = data.sUrlOriginal,
                sPlayPath = rtmpParts.Groups[ 2 ].ToString(),
            };
            qi.rtmpConnectionInfo = rcInfo;
            info.AddVideoLinkInfo( qi );
        }

        foreach( Match linkMatch in Regex.Matches( fullVideoInfo, CryptoHelper.RutubeHttpLinkPattern ) )
        {
            QualityInfo qi = new QualityInfo( linkMatch.Groups[ 1 ].ToString() );
            qi.Protocol = LinkProtocol.HTTP;
            qi.eType = FormatType.Video;

            qi.dim.height = 360;
            qi.dim.width = 480;

            // HTTP links take their byte count from their own size pattern, again from the HTML
            // page and shared by all of them.
            Match m = Regex.Match( htmlPage, CryptoHelper.RutubeHttpSizePattern );
            qi.nBytes = HtmlHelper.TotalBytes( m.Groups[ 1 ].ToString() );
            if( info.fDuration > 0 )
                qi.dim.bitRate = (int) ( qi.nBytes / info.fDuration * 8 );

            info.AddVideoLinkInfo( qi );
        }
    }

    /// <summary>
    /// Each field is set only when its pattern matches, so a miss leaves whatever info already
    /// held. The title is HTML-decoded, so for example &amp;amp; becomes &amp;.
    /// </summary>
    private void _prepareData( PageData data, SingleVideoInfo info, string htmlPage )
    {
        Match m = Regex.Match( htmlPage, CryptoHelper.RutubeTitlePattern );
        if( m.Success )
        {
            info.sVideoTitle = m.Groups[ 1 ].ToString();

            info.sVideoTitle = WebUtility.HtmlDecode( info.sVideoTitle );
        }

        m = Regex.Match( htmlPage, CryptoHelper.RutubeImagePattern );
        if( m.Success )
            info.sUrlVideoImage = m.Groups[ 1 ].ToString();

        m = Regex.Match( htmlPage, CryptoHelper.RutubeDurationPattern );
        // Without a duration match fDuration is left unchanged, and the bitrates stay 0 unless it
        // is positive.
        if( !m.Success )
            return;
        info.fDuration = HtmlHelper.TotalSeconds( m.Groups[ 1 ].ToString() );
    }

    public override SiteKind SiteID
    {
        get { return SiteKind.RUTUBE; }
    }
}
