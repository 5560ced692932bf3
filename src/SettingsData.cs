/// <summary>
/// Настройки программы: язык, папка загрузки, загрузка на полной скорости
/// </summary>
public class SettingsData
{
	public string m_language;
	public string m_outFolder;
	public string m_maxSpeed;

	public SettingsData(string language, string outFolder, string maxSpeed)
	{
		m_language = language;
		m_outFolder = outFolder;
		m_maxSpeed = maxSpeed;
	}
}
