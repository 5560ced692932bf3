/*
 * Resolves a page URL into media information on a BackgroundWorker thread. The worker picks a site
 * parser for the URL and logs in when needed. It then either parses one media page or, for a
 * playlist page, runs a nested HtmlParser for each link and gathers their results. Failures are
 * stored as numeric codes in m_error rather than thrown. Callers construct with a URL, call Open,
 * wait until isCompleted is true, read Error, MediaInfo and CurrentSite, and then call Close.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.Linq;
using System.Data.SQLite;
using System.ComponentModel;
using Downloader.Core.Interface;

namespace Downloader.Core.HtmlParser
{
    public class HtmlParser : ParserBase
    {

        /// <summary>
        /// Holds the site and URLs of a page whose video is hosted on another site, so they can be
        /// written back onto the result parsed from that other site.
        /// </summary>
        internal class ParseContext
        {
            public string m_originalUrl;
            public string m_redirectUrl;
            public SiteKind m_siteID;
        }

        /// <summary>
        /// Set once the single-video fallback has been used, or when the chosen parser already is
        /// the single-video one; it keeps TryVKcom from running again.
        /// </summary>
        bool m_isVKcomTry;
        /// <summary>
        /// Result code where 0 means success; any other value is an ErrorCode constant or a code
        /// mapped from a network exception.
        /// </summary>
        uint m_error;
        AbstractInfo m_mediaInfo;
        bool m_isCompleted;
        /// <summary>
        /// Non-null only while a redirect to another site is being parsed; it is cleared once its
        /// values are copied onto the result.
        /// </summary>
        ParseContext m_parseVKLogic;
        SiteBase m_parser;
        string m_url;
        BackgroundWorker m_bkgrWorker;
        bool m_TryVK;

        public  HtmlParser(string url)
        {
            m_url = url;
        }

        public void Cancel()
        {
            // In fact, we don't need this since HtmlParser's job 
            // is made as one statement execution
            m_bkgrWorker.CancelAsync();
        }

        /// <summary>
        /// When login data exists, makes exactly one attempt, because both branches return: success
        /// leaves m_error at 0 and failure sets LOGIN_FAILED. Without login data, only sites with
        /// MandatoryLogin fail, with AUTH_NEEDED.
        /// </summary>
        private void Login(SiteBase parser, string url)
        {
            while (parser.LoginInfoExists())
            {
                if (parser.Login(url) == true)
                    return;
                else
                {
                    m_error = ErrorCode.LOGIN_FAILED;
                    return;
                }
            }

            if (parser.MandatoryLogin)
            {
                m_error = ErrorCode.AUTH_NEEDED;
                return;
            }
        } 

        /// <summary>
        /// Disposes and drops the worker, so Cancel throws until Open creates a new one.
        /// </summary>
        public void Close()
        {
            m_bkgrWorker.Dispose();
            m_bkgrWorker = null;
        }

        /// <summary>
        /// Runs on the worker thread, and ParseMediaPage also calls it directly to restart on a
        /// redirected URL; each call resets the parser, the error and the shared session's cookies.
        /// </summary>
        private void DoWorkFunction(object sender, DoWorkEventArgs e)
        {
            m_parser = null;
            m_error = 0;
            HttpSession.Instance().ClearCookie();
            string url = e.Argument as string;

            try
            {
                // Find appropriate parser for the given URL
                SiteLocator.TryFind(ref url, out m_parser, m_TryVK);
                // Check URL constraints
                SiteLocator.CheckAccessToUrl(url);
      
            }
            catch (SourceParseException)
            {
                m_error = ErrorCode.UNSUPPORTED_SITE;
            }
            catch (System.Net.Sockets.SocketException se)
            {
                m_error = ErrorCodeMapper.FromSocketException(se);
            }
            catch (ListingException)
            {
                // Listing and resource failures map to fixed numeric codes that have no named
                // ErrorCode constant.
                m_error = 134u;
            }
            catch (ResourceException)
            {
                m_error = 142u;
            }
            catch
            {
                m_error = ErrorCode.INPUT_URL_ERROR;
            }


            if (m_error == 0)
            {
                if (m_parser is PlaylistPage)
                    ParseCaptureListLogic(url);
                else
                    ParseMediaPage(url);
            }

            return;
        }

        /// <summary>
        /// isCompleted turns true only here, after DoWork has returned, so a caller that polls it
        /// reads final m_error and m_mediaInfo values.
        /// </summary>
        private void WorkerCompletedFunction(object sender, RunWorkerCompletedEventArgs e)
        {
            m_isCompleted = true;
        }

        public void Open()
        {
            m_bkgrWorker = new BackgroundWorker();
            m_bkgrWorker.DoWork += new DoWorkEventHandler(DoWorkFunction);
            m_bkgrWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerCompletedFunction);
            m_bkgrWorker.WorkerSupportsCancellation = true;
            m_bkgrWorker.RunWorkerAsync(m_url);
        }

        // Some video sites support the capture lists logic.
        // the function downloads video information from the sites and fills m_mediaInfo.
        private void ParseCaptureListLogic(string url)
        {
            PlaylistPage parser = (PlaylistPage)m_parser;
            
            // A one-link playlist takes that link's own result, relabelled with the playlist's
            // site; if the nested parse fails, m_mediaInfo is left unchanged.
            if (parser.Link.Count == 1)
            {
                HtmlParser thrlink = new HtmlParser(parser.Link[0]);
                thrlink.Open();

                while (!thrlink.isCompleted) System.Threading.Thread.Sleep(100);

                if (thrlink.m_error != 0)
                    return;

                m_mediaInfo = thrlink.m_mediaInfo;
                m_mediaInfo.SiteID = parser.SiteID;
                return;
            }

            // With zero or several links, the result is a MultiVideoInfo titled from the playlist;
            // with zero links it stays empty.
            m_mediaInfo = new MultiVideoInfo();
            m_mediaInfo.m_title = parser.Title;

            for (int i=0; i<parser.Link.Count; i++)
            {
                HtmlParser thrlink = new HtmlParser(parser.Link[i]);
                thrlink.Open();

                while (!thrlink.isCompleted) System.Threading.Thread.Sleep(100);

                // A link whose nested parse fails is skipped, so the list holds only successful
                // items, in link order.
                if (thrlink.m_error == 0)
                {
                    ((MultiVideoInfo)m_mediaInfo).m_videoInfo.Add(thrlink.m_mediaInfo as SingleVideoInfo);
                }
            }

            m_mediaInfo.SiteID = parser.SiteID;

        }


        // Make parsing of the web page.
        // Find corresponding SiteBase, download web page HTML
        // and extract media metadata and link(s) to a digital media file.
        private void ParseMediaPage(string url)
        {
            try
            {
                Login(m_parser, url);

                if (m_error == 0)
                {
                    m_error = m_parser.Parse(url, out m_mediaInfo);

                    if (m_parser is SingleVideoParser)
                        m_isVKcomTry = true;

                    if (m_error == ErrorCode.VIDEO_FROM_OTHER_SITE)
                    {
                        // the link source is from other site, so we have to parse this other site
                        m_parseVKLogic = new ParseContext();
                        m_parseVKLogic.m_originalUrl = m_mediaInfo.OriginalUrl;
                        m_parseVKLogic.m_siteID = m_parser.SiteID;
                        m_parseVKLogic.m_redirectUrl = m_mediaInfo.RedirectedUrl;
                        // DoWorkFunction resets m_error and picks a parser for the redirected URL;
                        // m_parseVKLogic survives that call and is applied in the inner call's
                        // finally block.
                        DoWorkFunction(this, new DoWorkEventArgs(m_mediaInfo.RedirectedUrl));
                    }
                }
            }
            catch (DownloaderException)
            {
                m_error = ErrorCode.PARSING_ERROR;
            }
            catch (WebException we)
            {
                m_error = ErrorCodeMapper.FromWebException(we);
            }
            catch (SocketException se)
            {
                m_error = ErrorCodeMapper.FromSocketException(se);
            }
            catch
            {
                m_error = ErrorCode.UNKNOWN_ERROR;
            }
            finally
            {
                // The fallback is wanted on any error, or on success with a single-video result
                // that has no links. For example, a parse that returns 0 with VideoLink.Count == 0
                // still calls TryVKcom when m_TryVK is set and the fallback is unused.
                bool try_vk = false;

                if (m_error != 0)
                    try_vk = true;
                else if (m_error == 0 && m_mediaInfo is SingleVideoInfo && ((SingleVideoInfo)m_mediaInfo).VideoLink.Count == 0)
                    try_vk = true;
                else if (m_parseVKLogic != null)
                {
                    m_mediaInfo.SiteID = m_parseVKLogic.m_siteID;
                    m_mediaInfo.OriginalUrl = m_parseVKLogic.m_originalUrl;
                    m_mediaInfo.RedirectedUrl = m_parseVKLogic.m_redirectUrl;
                    m_parseVKLogic = null;
                }

                if (try_vk && m_TryVK && !m_isVKcomTry)
                    TryVKcom();
            }
            
        }


        private void TryVKcom()
        {
            while(true)
            {
                if (!m_TryVK)
                    return;
                // Reparses the original m_url, not the located URL. Setting m_isVKcomTry
                // beforehand keeps the nested finally block from calling back in here.
                m_parser = new SingleVideoParser();
        
                m_error = 0;
                m_isVKcomTry = true;
                ParseMediaPage(m_url);
                break;
            }
        }


        /// <summary>
        /// Returns UNKNOWN until a parser has been found for the current run.
        /// </summary>
        public SiteKind CurrentSite
        {
            get
            {
                SiteKind site = SiteKind.UNKNOWN;

                if (m_parser != null)
                    site = m_parser.SiteID;

                return site;
            }
        }

        public uint Error
        {
            get { return m_error; }
        }

        public bool isCompleted
        {
            get
            {
                return m_isCompleted;
            }
        }

        public AbstractInfo MediaInfo
        {
            get
            {
                return m_mediaInfo;
            }
        }
    }
}
