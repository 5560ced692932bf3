using System.Drawing;

namespace SolriNor
{
	/// <summary>
	/// Язык программы: ключ (столбец таблицы строк), название и флаг
	/// </summary>
	public class LanguageOption
	{
		public string m_key;
		public string m_name;
		public Image m_flag;

		public LanguageOption(string key, string name, Image flag)
		{
			m_key = key;
			m_name = name;
			m_flag = flag;
		}
	}
}
