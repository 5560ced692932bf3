using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SQLite;
using System.Text;

/// <summary>
/// Хранилище переведенных строк выбранного языка
/// </summary>
public class SettingsStore
{
	/// <summary>
	/// Строки по ключу
	/// </summary>
	private Dictionary<string, StringBuilder> m_values;

	/// <summary>
	/// Конструктор <see cref="SettingsStore"/>
	/// </summary>
	/// <param name="language">Язык (имя столбца)</param>
	public SettingsStore(string language)
	{
		m_values = new Dictionary<string, StringBuilder>();
		Init(language);
	}

	/// <summary>
	/// Загрузить строки для языка
	/// </summary>
	/// <param name="language">Язык (имя столбца)</param>
	public void Init(string language)
	{
		// Earlier strings are dropped first, so switching language never mixes two languages; a
		// null or empty language leaves the store empty.
		m_values.Clear();
		if (!string.IsNullOrEmpty(language))
		{
			string connString = ConfigurationManager.ConnectionStrings[CryptoHelper.SettingsStore_SQLConnection].ToString();
			SQLiteConnection conn = new SQLiteConnection(connString);
			conn.Open();
			SQLiteCommand command = new SQLiteCommand(CryptoHelper.SettingsStore_SQLGetValues, conn);
			SQLiteDataReader reader = command.ExecuteReader();
			while (reader.Read())
				m_values.Add(reader[CryptoHelper.SettingsStore_key_val].ToString(), new StringBuilder(reader[language].ToString()));
			conn.Close();
		}
	}

	/// <summary>
	/// Получить строку по ключу
	/// </summary>
	/// <param name="key">Ключ</param>
	/// <returns>Строка или пустая строка, если ключ не найден</returns>
	public string GetValue(string key)
	{
		StringBuilder value = new StringBuilder();
		// An unknown key returns an empty string, never null.
		if (KeyExists(key))
			m_values.TryGetValue(key, out value);
		return value.ToString();
	}

	/// <summary>
	/// Есть ли строка с таким ключом
	/// </summary>
	/// <param name="key">Ключ</param>
	/// <returns>true, если ключ найден</returns>
	public bool KeyExists(string key)
	{
		if (!string.IsNullOrEmpty(key))
			return m_values.ContainsKey(key);
		return false;
	}
}
