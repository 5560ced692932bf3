using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.ServiceModel;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel.Description;
using System.Runtime.Serialization;

public class SingleVideoParser : SiteBase
{
	protected override bool isSingleVideo(PageData data)
	{
		return true;
	}

	protected override void ParseSingleVideo(PageData data, Downloader.Core.Interface.SingleVideoInfo info)
	{
		VideoInfoClient client = null;
		try
		{
			client = new VideoInfoClient();
			long start = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
			HttpVideoInfo[] infos = null;
			while (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - start < 10000L)
			{
				// get qualities from server
				infos = client.GetQualityInfo(data.URL);
				if (infos.Length != 0)
				{
					break;
				}
				else
				{
					System.Threading.Thread.Sleep(2000);
				}
			}
			// parse qualities from reply
			if (infos.Length != 0)
				this.ErrorCode = ParseSourseReply(data, info, infos);
			else
				this.ErrorCode = ErrorCode.CAPTURELIB_EMPTY_LIST;
		}
		catch (Exception e)
		{
			this.ErrorCode = ErrorCode.VIDEO_FILE_NOT_FOUND;
		}
		finally
		{
			// The client's channel is released on every path.
			if (client != null)
				client.Abort();
		}
	}

	private static uint ParseSourseReply(PageData data, Downloader.Core.Interface.SingleVideoInfo info, HttpVideoInfo[] infos)
	{
		// download source
		try
		{
			data.HTML = HttpFetcher.Instance.RequestSource(data.URL, null, null);
		}
		catch (SocketException e)
		{
			return ErrorCodeMapper.FromSocketException(e);
		}
		catch (Exception e)
		{
			data.HTML = null;
		}
		// parse title
		if (!string.IsNullOrEmpty(data.HTML))
		{
			var match = Regex.Match(data.HTML, CryptoHelper.Mail_Title_Filter, RegexOptions.Singleline);
			info.Title = WebUtility.HtmlDecode(match.Groups[1].ToString());
			info.Title = Regex.Replace(info.Title, CryptoHelper.Mail_File_Sanitaze_Filter, CryptoHelper.Sanitaze_Filter_Replace);
		}
		// process links
		var lastInfo = infos.Last();
		Downloader.Core.Interface.QualityInfo qualityInfo = null;
		if (!string.IsNullOrEmpty(lastInfo.cookie))
		{
			// create coockie
			List<Downloader.Core.Interface.SerializeableCookie> requestCookie =
				new List<Downloader.Core.Interface.SerializeableCookie>();
			var cookiePairs = lastInfo.cookie.Split(';');
			foreach (var cookiePair in cookiePairs)
			{
				var SingleCookie = cookiePair.Split('=').ToList();
				string cookieName = SingleCookie[0].Trim();
				SingleCookie.RemoveAt(0);
				string cookieValue = string.Join("=", SingleCookie);
				// completed
				Downloader.Core.Interface.SerializeableCookie cookie =
					new Downloader.Core.Interface.SerializeableCookie()
					{
						Domain = new Uri(lastInfo.url).Host,
						Path = "/",
						Value = cookieValue,
						Name = cookieName
					};
				requestCookie.Add(cookie);
			}
			// create link
			string fixedUrl = parseLink(lastInfo.url);
			qualityInfo = new Downloader.Core.Interface.QualityInfo(fixedUrl, requestCookie);
			if (data.URL.Contains("mail.ru") || data.URL.Contains("my.mail.ru"))
				qualityInfo.m_supportsRanges = false;
		}
		else
		{
			// create link
			string fixedUrl = parseLink(lastInfo.url);
			qualityInfo = new Downloader.Core.Interface.QualityInfo(fixedUrl);
		}
		// complete
		info.AddVideoLinkInfo(qualityInfo);
		return 0u;
	}

	/// <summary>
	/// Форматирует ссылку
	/// </summary>
	/// <param name="inputData">входная ссылка</param>
	/// <returns>правильная ссылка</returns>
	private static string parseLink(string inputData)
	{
		string outputData = inputData;
		string[] parts = outputData.Split('?');
		if (parts.Length == 1)
			return inputData;
		outputData = parts[0] + '?';
		foreach (string parameter in parts[1].Split('&'))
		{
			if (parameter.Split('=')[0] != "p2p")
				outputData += parameter + '&';
		}
		return outputData;
	}

	/// <summary>
	/// Идентификатор сайта
	/// </summary>
	public override SiteKind SiteID
	{
		get
		{
			return SiteKind.VideoSource;
		}
	}
}

[GeneratedCode("System.ServiceModel", "4.0.0.0")]
[DebuggerStepThrough()]
public class VideoInfoClient : ClientBase<IVideoInfoService>, IVideoInfoService
{
	
	public VideoInfoClient()
	{
	}

	public VideoInfoClient(string endpointConfigurationName) : 
		base(endpointConfigurationName)
	{
	}

	public VideoInfoClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : 
		base(binding, remoteAddress)
	{
	}

	public VideoInfoClient(string endpointConfigurationName, EndpointAddress remoteAddress) : 
		base(endpointConfigurationName, remoteAddress)
	{
	}

	public VideoInfoClient(string endpointConfigurationName, string remoteAddress) : 
		base(endpointConfigurationName, remoteAddress)
	{
	}

	public HttpVideoInfo[] GetQualityInfo(string url)
	{
		return base.Channel.GetQualityInfo(url);
	}
}

[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
[DataContract(Name="HttpVideoInfo", Namespace="http://schemas.datacontract.org/2004/07/CaptureLib")]
[DebuggerStepThrough()]
public class HttpVideoInfo : VideoInfoBase
{
	
	private string cookieField;

	[DataMember()]
	public string cookie
	{
		get
		{
			return this.cookieField;
		}
		set
		{
			this.cookieField = value;
		}
	}
}
