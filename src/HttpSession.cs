using System.Net;

/// <summary>
/// Общие для всех сайтов cookies, учетные данные и запросы
/// </summary>
public class HttpSession
{
	private static readonly HttpSession s_instance = new HttpSession();
	private CookieContainer m_cookies = new CookieContainer();

	/// <summary>
	/// Настройки ядра с таблицей учетных данных
	/// </summary>
	public SiteConfig GlobalInfo = new SiteConfig();

	public static HttpSession Instance()
	{
		return s_instance;
	}

	public void Init(SiteConfig config)
	{
		GlobalInfo = config;
	}

	public void ClearCookie()
	{
		m_cookies = new CookieContainer();
	}

	/// <summary>
	/// Запрос с cookies сессии
	/// </summary>
	public HttpWebRequest CreateRequest(string url)
	{
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
		request.CookieContainer = m_cookies;
		return request;
	}

	/// <summary>
	/// Ответ на запрос; ответ с кодом ошибки HTTP тоже возвращается
	/// </summary>
	public HttpWebResponse GetResponse(HttpWebRequest request)
	{
		try
		{
			return (HttpWebResponse)request.GetResponse();
		}
		catch (WebException e)
		{
			if (e.Response == null)
				throw;
			return (HttpWebResponse)e.Response;
		}
	}
}
