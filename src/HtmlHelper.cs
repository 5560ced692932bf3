using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

/// <summary>
/// Чтение частей страниц, XML-документов, длительностей и размеров
/// </summary>
public static class HtmlHelper
{
	/// <summary>
	/// Текст между началом <paramref name="start"/> и концом <paramref name="end"/> (без end - до конца
	/// текста). Если start не найден, value не меняется и возвращается false.
	/// </summary>
	public static bool GetHtmlElement(string text, string start, string end, ref string value)
	{
		if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(start))
			return false;
		int from = text.IndexOf(start, StringComparison.Ordinal);
		if (from < 0)
			return false;
		from += start.Length;
		int to = string.IsNullOrEmpty(end) ? -1 : text.IndexOf(end, from, StringComparison.Ordinal);
		value = to < 0 ? text.Substring(from) : text.Substring(from, to - from);
		return true;
	}

	/// <summary>
	/// Есть ли в тексте совпадение с регулярным выражением
	/// </summary>
	public static bool isExpressionExist(string text, string expression, ref bool exists)
	{
		exists = !string.IsNullOrEmpty(text) && Regex.IsMatch(text, expression);
		return exists;
	}

	/// <summary>
	/// Длительность "ч:мм:сс", "мм:сс" или число секунд в секундах; пустой или неверный текст - 0
	/// </summary>
	public static double TotalSeconds(string text)
	{
		double seconds = 0;
		if (string.IsNullOrEmpty(text))
			return 0;
		foreach (string part in text.Trim().Split(':'))
		{
			double number;
			if (!double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return 0;
			seconds = seconds * 60 + number;
		}
		return seconds;
	}

	/// <summary>
	/// Заменяет длительность в тексте на число секунд; false, если она не читается
	/// </summary>
	public static bool parseSec(ref string duration)
	{
		double seconds = TotalSeconds(duration);
		if (seconds <= 0)
			return false;
		duration = ((long)seconds).ToString(CultureInfo.InvariantCulture);
		return true;
	}

	/// <summary>
	/// Размер "12345", "1.5 KB", "12,3 MB" или "1 GB" в байтах; неверный текст - 0
	/// </summary>
	public static long TotalBytes(string text)
	{
		Match match = Regex.Match(text ?? "", @"([\d.,]+)\s*([KMG]?)", RegexOptions.IgnoreCase);
		double number;
		if (!match.Success || !double.TryParse(match.Groups[1].Value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			return 0;
		int power = "KMG".IndexOf(match.Groups[2].Value.ToUpper(), StringComparison.Ordinal) + 1;
		return (long)(number * Math.Pow(1024, match.Groups[2].Value == "" ? 0 : power));
	}

	/// <summary>
	/// Байты в виде %XX для тела запроса
	/// </summary>
	public static string EscapeByteArray(byte[] bytes)
	{
		StringBuilder result = new StringBuilder();
		foreach (byte b in bytes)
			result.Append('%').Append(b.ToString("X2"));
		return result.ToString();
	}

	/// <summary>
	/// Загружает XML по адресу и читает из первого элемента <paramref name="node"/> значения
	/// дочерних элементов (или атрибутов) с именами из <paramref name="fields"/>
	/// </summary>
	public static bool parseXML(string url, string node, List<string> fields, ref Hashtable values)
	{
		XmlDocument document = LoadXml(url);
		XmlNodeList nodes = document == null ? null : document.GetElementsByTagName(node);
		if (nodes == null || nodes.Count == 0)
			return false;
		values = values ?? new Hashtable();
		ReadFields((XmlElement)nodes[0], fields, values);
		return true;
	}

	/// <summary>
	/// Загружает XML по адресу и читает значения элементов с именами из <paramref name="fields"/>
	/// во всём документе
	/// </summary>
	public static bool parseXmlValues(string url, List<string> fields, ref Hashtable values)
	{
		XmlDocument document = LoadXml(url);
		if (document == null)
			return false;
		values = values ?? new Hashtable();
		ReadFields(document.DocumentElement, fields, values);
		return values.Count > 0;
	}

	private static XmlDocument LoadXml(string url)
	{
		try
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(HttpFetcher.Instance.RequestSource(url, null, null));
			return document;
		}
		catch (Exception)
		{
			return null;
		}
	}

	private static void ReadFields(XmlElement element, List<string> fields, Hashtable values)
	{
		foreach (string field in fields)
		{
			XmlNodeList found = element.GetElementsByTagName(field);
			if (found.Count > 0)
				values[field] = found[0].InnerText;
			else if (element.HasAttribute(field))
				values[field] = element.GetAttribute(field);
		}
	}
}
