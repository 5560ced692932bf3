using System.Collections.Generic;

/// <summary>
/// Настройки сайта
/// </summary>
public class SiteConfig
{
	/// <summary>
	/// Заголовок
	/// </summary>
	public string Title;

	/// <summary>
	/// Адрес
	/// </summary>
	public string Url;

	/// <summary>
	/// Путь
	/// </summary>
	public string Path;

	/// <summary>
	/// Учетные данные по номеру
	/// </summary>
	public Dictionary<uint, AccountCredentials> Entries = new Dictionary<uint, AccountCredentials>();

	/// <summary>
	/// Другие имена таблицы учетных данных
	/// </summary>
	public Dictionary<uint, AccountCredentials> LoginInfoTable { get { return Entries; } }
	public Dictionary<uint, AccountCredentials> LoginInfo { get { return Entries; } }
	public Dictionary<uint, AccountCredentials> accountInfo { get { return Entries; } }
}
