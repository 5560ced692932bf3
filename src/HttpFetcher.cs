using System.IO;
using System.Net;
using System.Text;

/// <summary>
/// Загрузчик текста страниц
/// </summary>
public abstract class HttpFetcherBase
{
	/// <summary>
	/// Текст страницы; headers добавляются к запросу, encoding (если задана) заменяет кодировку ответа
	/// </summary>
	public abstract string RequestSource(string url, WebHeaderCollection headers, Encoding encoding);
}

/// <summary>
/// Загрузчик через <see cref="HttpSession"/>, с её cookies
/// </summary>
public class HttpFetcher : HttpFetcherBase
{
	public static readonly HttpFetcher Instance = new HttpFetcher();

	public override string RequestSource(string url, WebHeaderCollection headers, Encoding encoding)
	{
		HttpWebRequest request = HttpSession.Instance().CreateRequest(url);
		if (headers != null)
			request.Headers.Add(headers);
		using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
		{
			if (encoding == null)
				encoding = string.IsNullOrEmpty(response.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(response.CharacterSet);
			using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding))
				return reader.ReadToEnd();
		}
	}
}
