namespace Downloader.Core.HtmlParser
{
	/// <summary>
	/// Базовый класс разборщиков страниц
	/// </summary>
	public abstract class ParserBase
	{
	}
}
