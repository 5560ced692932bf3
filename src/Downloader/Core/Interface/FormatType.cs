using System;

namespace Downloader.Core.Interface
{
	/// <summary>
	/// Состояние формата видео
	/// </summary>
	[Serializable]
	public class FormatType
	{
		/// <summary>
		/// The constants are the values that ToString maps to a text description; any other value
		/// has none.
		/// </summary>
		public const int MP4HDFormat = 4;
		public const int MP4NormalFormat = 1;
		public const int WEBMHDFormatWithoutAudio = 3;
		public const int WEBMHDFormat = 2;
		public const int WEBMNormalFormat = 5;
		public const int OGGNormalFormat = 6;

		/// <summary>
		/// Container formats of the site links; ToString has no text for them.
		/// </summary>
		public const int FLV = 7;
		public const int MP4 = 8;
		public const int WEBM = 9;
		public const int THREEGP = 10;
		public const int Video = 11;

		/// <summary>
		/// Видео состояние
		/// </summary>
		private int state;

		/// <summary>
		/// Оператор неявного приведения типа FormatType (Видеостостояние) к typeof(int).
		/// </summary>
		/// <param name="format">Видеостостояние</param>
		/// <returns>Переменная типа typeof(int)</returns>
		public static implicit operator int(FormatType format)
		{
			// A null FormatType throws here, since there is no null check.
			return format.state;
		}

		/// <summary>
		/// Оператор неявного приведения типа typeof(int) к FormatType (Видеостостояние).
		/// </summary>
		/// <param name="value">Переменная типа typeof(int)</param>
		/// <returns>Видеостостояние</returns>
		public static implicit operator FormatType(int value)
		{
			// Each conversion from int builds a new instance, so two FormatType objects holding
			// the same value are still different references.
			FormatType format = new FormatType();
			format.state = value;
			return format;
		}

		/// <summary>
		/// Получить текстовое описание видео качества, по его состоянию (state).
		/// </summary>
		/// <returns>Текстовое описание видео-качества</returns>
		public override string ToString()
		{
			switch (this.state)
			{
				case MP4NormalFormat:
					{
						return CryptoHelper.FormatType_MP4NormalFormat;
					}
				case WEBMHDFormat:
					{
						return CryptoHelper.FormatType_WEBMHDFormat;
					}
				case WEBMHDFormatWithoutAudio:
					{
						return CryptoHelper.FormatType_WEBMHDFormatWithoutAudio;
					}
				case MP4HDFormat:
					{
						return CryptoHelper.FormatType_MP4HDFormat;
					}
				case WEBMNormalFormat:
					{
						return CryptoHelper.FormatType_WEBMNormalFormat;
					}
				case OGGNormalFormat:
					{
						return CryptoHelper.FormatType_OGGNormalFormat;
					}
				// Values outside 1 to 6 give null, so callers that print the result must handle a
				// missing description.
				default:
					{
						return null;
					}
			}
		}
	}
}
