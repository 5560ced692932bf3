using System;
using System.Drawing;

namespace ComboxExtended
{
	/// <summary>
	/// Элемент комбобокса с картинкой
	/// </summary>
	[Serializable]
	public class ComboBoxItem
	{
		/// <summary>
		/// Значение элемента
		/// </summary>
		private object value;

		/// <summary>
		/// Картинка элемента
		/// </summary>
		private Image image;

		/// <summary>
		/// Получает или задает значение элемента
		/// </summary>
		public object Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// Получает или задает картинку элемента
		/// </summary>
		public Image Image
		{
			get
			{
				return this.image;
			}
			set
			{
				this.image = value;
			}
		}

		/// <summary>
		/// Текстовое представление значения элемента
		/// </summary>
		/// <returns>Значение в виде строки</returns>
		public override string ToString()
		{
			// A null Value throws here, and the combo box calls ToString when measuring, so every
			// item needs a value.
			return this.value.ToString();
		}
	}
}
