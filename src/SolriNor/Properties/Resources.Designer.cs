namespace SolriNor.Properties
{
	/// <summary>
	///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
	/// </summary>
	// Этот класс создан автоматически классом StronglyTypedResourceBuilder
	// с помощью такого средства, как ResGen или Visual Studio.
	// Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen,
	// передав параметр /str, или перестройте свой проект VS.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources()
		{
		}

		/// <summary>
		///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SolriNor.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   Перезаписывает свойство CurrentUICulture текущего потока для всех
		///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap ajax_loader {
			get {
				object obj = ResourceManager.GetObject("ajax_loader", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap ajax_loader_big {
			get {
				object obj = ResourceManager.GetObject("ajax_loader_big", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap ChinaFlag {
			get {
				object obj = ResourceManager.GetObject("CN", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap GermanyFlag {
			get {
				object obj = ResourceManager.GetObject("DE", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap EnglishFlag {
			get {
				object obj = ResourceManager.GetObject("EN", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap IndiaFlag {
			get {
				object obj = ResourceManager.GetObject("IN", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap JapanFlag {
			get {
				object obj = ResourceManager.GetObject("JP", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap no_video {
			get {
				object obj = ResourceManager.GetObject("no_video", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap PolandFlag {
			get {
				object obj = ResourceManager.GetObject("PO", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		/// <summary>
		///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap RussiaFlag {
			get {
				object obj = ResourceManager.GetObject("RU", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}
