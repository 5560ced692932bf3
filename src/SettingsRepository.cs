using System;
using System.Drawing.Design;
using System.Data.SQLite;
using System.Data.Common;
using System.Configuration;
using System.Windows.Forms;

/// <summary>
/// Settings construcstor
/// </summary>
public class SettingsRepository
{
	/// <summary>
	/// Get settings
	/// </summary>
	/// <returns>paramater for settgins form</returns>
	public SettingsData GetSettings()
	{
		SettingsData data = null;
		string connString = ConfigurationManager.ConnectionStrings[CryptoHelper.SettingsDataSet_get_SQLConnection].ToString();
		SQLiteConnection conn = new SQLiteConnection(connString);
		conn.Open();
		SQLiteCommand c = new SQLiteCommand(CryptoHelper.SettingsDataSet_get_SQLGetSettingsEX, conn);
		SQLiteDataReader r = c.ExecuteReader();
		// Only the first row is read; with no rows the method returns null.
		if (r.Read())
			data = new SettingsData(
				r[CryptoHelper.lang_val].ToString(),
				r[CryptoHelper.out_folder_val].ToString(),
				r[CryptoHelper.launch_max_speed_checkbox_checked_val].ToString()
			);
		conn.Close();
		return data;
	}

	/// <summary>
	/// Set Settings
	/// </summary>
	/// <param name="data">parameter form settings form</param>
	public void SetSettings(SettingsData data)
	{
		string connString = ConfigurationManager.ConnectionStrings[CryptoHelper.SettingsDataSet_set_SQLConnection].ToString();
		SQLiteConnection conn = new SQLiteConnection(connString);
		conn.Open();
		SQLiteCommand c = new SQLiteCommand(CryptoHelper.SettingsDataSet_set_SQL_Get_settings, conn);
		SQLiteDataReader r = c.ExecuteReader();
		// When a row already exists, its stored agent value is carried into the full statement so
		// saving does not lose it; with no row the short statement is used without that value.
		if (r.Read())
			connString = string.Format(CryptoHelper.SettingsDataSet_set_SQL_Set_Settings_full,
				EscapeSqlValue(data.m_language),
				EscapeSqlValue(data.m_outFolder),
				EscapeSqlValue(data.m_maxSpeed),
				EscapeSqlValue(r[CryptoHelper.default_agent_val])
				);
		else
			connString = string.Format(CryptoHelper.SettingsDataSet_set_SQL_Set_Settings_short,
				EscapeSqlValue(data.m_language),
				EscapeSqlValue(data.m_outFolder),
				EscapeSqlValue(data.m_maxSpeed)
				);
		c = new SQLiteCommand(connString, conn);
		c.ExecuteNonQuery();
		conn.Close();
	}

	/// <summary>
	/// Escape a value for an SQL string literal
	/// </summary>
	/// <param name="value">value to escape</param>
	/// <returns>escaped text</returns>
	private static string EscapeSqlValue(object value)
	{
		// Doubling single quotes keeps values such as a folder named O'Brien inside one SQL string
		// literal; null becomes an empty string.
		return Convert.ToString(value).Replace("'", "''");
	}
}
