using System;
using System.Collections.Generic;
using System.Net;

namespace Downloader.Core.Interface
{
	/// <summary>
	/// Сериализированные куки
	/// </summary>
	[Serializable]
	public class SerializeableCookie
	{
		/// <summary>
		/// Доменое имя сервера к которому привязанны куки
		/// </summary>
		public string Domain;

		/// <summary>
		/// Имя куков
		/// </summary>
		public string Name;

		/// <summary>
		/// Путь сервера
		/// </summary>
		public string Path;

		/// <summary>
		/// Значение куков
		/// </summary>
		public string Value;

		/// <summary>
		/// Конвертирует список куков в <see cref="System.Net.CookieCollection"/>
		/// </summary>
		/// <param name="cookie_input">Список куков</param>
		/// <returns>CookieCollection</returns>
		public static CookieCollection Convert(List<SerializeableCookie> cookie_input)
		{
			// A null list throws in the foreach; an empty list gives an empty collection.
			CookieCollection codedcookies;
			codedcookies = new CookieCollection();
			foreach (var c in cookie_input)
				codedcookies.Add(CreateCookie(c));
			return codedcookies;
		}

		/// <summary>
		/// Создать куки из <see cref="Downloader.Core.Interface.SerializeableCookie"/>
		/// </summary>
		/// <param name="cookies">Сериализованные куки</param>
		/// <returns>Cookie</returns>
		public static Cookie CreateCookie(SerializeableCookie cookies)
		{
			// The Cookie constructor rejects a null or empty name, so every entry needs a name.
			return new Cookie(cookies.Name, cookies.Value, cookies.Path, cookies.Domain);
		}
	}
}
