/*
 * Reads and writes the application settings row kept in an SQLite database, whose connection
 * strings come from the application config. GetSettings runs a query and builds SettingsData from
 * the first returned row's language, output folder and max-speed columns. When the query returns
 * no row, GetSettings returns null. SetSettings first reads the current row to pick one of two
 * statement templates. It then fills the chosen template with quote-escaped values and executes it
 * on the same connection.
 */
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
		// This stays null when the query returns no rows, and callers such as the settings form
		// check for that.
		SettingsData data = null;
		string connString = ConfigurationManager.ConnectionStrings[CryptoHelper.SettingsDataSet_get_SQLConnection].ToString();
		SQLiteConnection conn = new SQLiteConnection(connString);
		conn.Open();
		SQLiteCommand command = new SQLiteCommand(CryptoHelper.SettingsDataSet_get_SQLGetSettingsEX, conn);
		SQLiteDataReader reader = command.ExecuteReader();
		// Only the first row is read; any further rows are ignored.
		if (reader.Read())
			data = new SettingsData(
				reader[CryptoHelper.lang_val].ToString(),
				reader[CryptoHelper.out_folder_val].ToString(),
				reader[CryptoHelper.launch_max_speed_checkbox_checked_val].ToString()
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
		SQLiteCommand command = new SQLiteCommand(CryptoHelper.SettingsDataSet_set_SQL_Get_settings, conn);
		SQLiteDataReader reader = command.ExecuteReader();
		string sql;
		// When a row already exists, the full template also gets that row's stored default agent
		// value, so it is written back with the three form values. Otherwise the short template
		// gets only the three form values.
		if (reader.Read())
			sql = string.Format(CryptoHelper.SettingsDataSet_set_SQL_Set_Settings_full,
				EscapeSqlValue(data.m_language),
				EscapeSqlValue(data.m_outFolder),
				EscapeSqlValue(data.m_maxSpeed),
				EscapeSqlValue(reader[CryptoHelper.default_agent_val])
				);
		else
			sql = string.Format(CryptoHelper.SettingsDataSet_set_SQL_Set_Settings_short,
				EscapeSqlValue(data.m_language),
				EscapeSqlValue(data.m_outFolder),
				EscapeSqlValue(data.m_maxSpeed)
				);
		command = new SQLiteCommand(sql, conn);
		command.ExecuteNonQuery();
		conn.Close();
	}

	/// <summary>
	/// Escape a value for an SQL string literal
	/// </summary>
	/// <param name="value">value to escape</param>
	/// <returns>escaped text</returns>
	private static string EscapeSqlValue(object value)
	{
		// Convert.ToString gives an empty string for null. Each single quote is doubled so the
		// value stays inside a quoted literal of the format template; for example, it's becomes
		// it''s.
		return Convert.ToString(value).Replace("'", "''");
	}
}
