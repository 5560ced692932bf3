/*
 * Describes one downloadable quality of a video: its link, the cookies and headers for the
 * request, the protocol, the container format, the size and nested audio and video codec data.
 * Extension derives a file extension from the format, or else from the link's path. Several
 * properties are alternate names that read and write the same fields, so a change made through any
 * one of them is seen through all of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Downloader.Core.Interface
{
	/// <summary>
	/// Ссылка на одно качество видео
	/// </summary>
	public class QualityInfo
	{
		public string Link;
		public List<SerializeableCookie> Cookies;
		public FormatType Format;
		/// <summary>
		/// New qualities count as plain HTTP links until a parser sets RTMP.
		/// </summary>
		public LinkProtocol Protocol = LinkProtocol.HTTP;
		public WebHeaderCollection Headers = new WebHeaderCollection();
		public string Referer;
		public bool chagedReferer;
		public bool IsAvailable = true;
		public bool IsAdaptive;
		public bool IsPreferred;
		/// <summary>
		/// Defaults to true, so a quality is treated as supporting ranges unless a parser clears
		/// the flag.
		/// </summary>
		public bool m_supportsRanges = true;
		public long nBytes;
		public RtmpConnectionInfo rtmpConnectionInfo;
		/// <summary>
		/// Both codec adapters are created with the object, so dim and VideoProperties return a
		/// non-null adapter unless the field is replaced.
		/// </summary>
		public FormatCodecAudioAdapter AudioCodec = new FormatCodecAudioAdapter();
		public FormatCodecVideoAdapter VideoCodec = new FormatCodecVideoAdapter();

		/// <summary>
		/// Код формата (itag)
		/// </summary>
		public int Itag;

		public QualityInfo(string url)
		{
			Link = url;
		}

		/// <summary>
		/// Chains to the single-argument constructor so Link is set first. The cookie list is
		/// stored by reference, so later changes to the caller's list show up here.
		/// </summary>
		public QualityInfo(string url, List<SerializeableCookie> cookies) : this(url)
		{
			Cookies = cookies;
		}

		/// <summary>
		/// Расширение файла: по формату, если он задан, иначе из пути ссылки
		/// </summary>
		public string Extension
		{
			get
			{
				if (Format != null)
				{
					// Formats outside these four cases fall through to the link-based extension
					// below.
					switch ((int)Format)
					{
						case FormatType.FLV: return "flv";
						case FormatType.MP4: return "mp4";
						case FormatType.WEBM: return "webm";
						case FormatType.THREEGP: return "3gp";
					}
				}
				return Path.GetExtension(new Uri(Link).AbsolutePath).TrimStart('.');
			}
		}

		// Other names of the format code, the format, the headers and the size.
		public int Site { get { return Itag; } set { Itag = value; } }
		public FormatType eType { get { return Format; } set { Format = value; } }
		public WebHeaderCollection headers { get { return Headers; } }
		public FormatCodecVideoAdapter dim { get { return VideoCodec; } }
		public FormatCodecVideoAdapter VideoProperties { get { return VideoCodec; } }
	}

	/// <summary>
	/// Аудио-кодек качества
	/// </summary>
	public class FormatCodecAudioAdapter
	{
		public int Bitrate;
		public int SampleRate;
		public int Channels;
		public CodecId CodecID;
	}

	/// <summary>
	/// Видео-кодек и размеры качества
	/// </summary>
	public class FormatCodecVideoAdapter
	{
		public int Bitrate;
		public int Width;
		public int Height;
		public CodecId CodecID;

		/// <summary>
		/// These lowercase and Video* names share the three fields above, so writing VideoWidth
		/// also changes width and Width.
		/// </summary>
		public int bitRate { get { return Bitrate; } set { Bitrate = value; } }
		public int width { get { return Width; } set { Width = value; } }
		public int height { get { return Height; } set { Height = value; } }
		public int VideoWidth { get { return Width; } set { Width = value; } }
		public int VideoHeight { get { return Height; } set { Height = value; } }
	}

	/// <summary>
	/// Параметры соединения RTMP
	/// </summary>
	public class RtmpConnectionInfo
	{
		public string sApp;
		public string sPageUrl;
		public string sPlayPath;
	}

	public enum LinkProtocol { HTTP, RTMP }

	/// <summary>
	/// FM_CODEC_ID_NONE is the zero value, so it is the CodecID of every newly created adapter.
	/// </summary>
	public enum CodecId { FM_CODEC_ID_NONE, FM_CODEC_ID_AAC, FM_CODEC_ID_VORBIS, FM_CODEC_ID_H263, FM_CODEC_ID_H264, FM_CODEC_ID_VP8, FM_CODEC_ID_MPEG4 }
}
