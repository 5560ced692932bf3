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
		public const int FormatFour = 4;
		public const int FormatOne = 1;
		public const int FormatThree = 3;
		public const int FormatTwo = 2;
		public const int FormatFive = 5;
		public const int FormatSix = 6;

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
		/// <param name="g">Видеостостояние</param>
		/// <returns>Переменная типа typeof(int)</returns>
		public static implicit operator int(FormatType g)
		{
			// A null FormatType throws here, since there is no null check.
			return g.state;
		}

		/// <summary>
		/// Оператор неявного приведения типа typeof(int) к FormatType (Видеостостояние).
		/// </summary>
		/// <param name="g">Переменная типа typeof(int)</param>
		/// <returns>Видеостостояние</returns>
		public static implicit operator FormatType(int g)
		{
			// Each conversion from int builds a new instance, so two FormatType objects holding
			// the same value are still different references.
			FormatType state = new FormatType();
			state.state = g;
			return state;
		}

		/// <summary>
		/// Получить текстовое описание видео качества, по его состоянию (state).
		/// </summary>
		/// <returns>Текстовое описание видео-качества</returns>
		public override string ToString()
		{
			switch (this.state)
			{
				case 1:
					{
						return CryptoHelper.FormatType_MP4NormalFormat;
					}
				case 2:
					{
						return CryptoHelper.FormatType_WEBMHDFormat;
					}
				case 3:
					{
						return CryptoHelper.FormatType_WEBMHDFormatWithoutAudio;
					}
				case 4:
					{
						return CryptoHelper.FormatType_MP4HDFormat;
					}
				case 5:
					{
						return CryptoHelper.FormatType_WEBMNormalFormat;
					}
				case 6:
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
