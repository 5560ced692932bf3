using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

/// <summary>
/// Комбобокс с картинками для выбора языка
/// </summary>
public class ExtendedComboBox : ComboBox
{
	/// <summary>
	/// Список элементов
	/// </summary>
	private ComboBoxItemCollection<ComboxExtended.ComboBoxItem> items;

	/// <summary>
	/// Получает или задает список элементов
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public ComboBoxItemCollection<ComboxExtended.ComboBoxItem> Items
	{
		get
		{
			return this.items;
		}
		set
		{
			this.items = value;
		}
	}

	/// <summary>
	/// Конструктор <see cref="ExtendedComboBox"/>
	/// </summary>
	public ExtendedComboBox()
	{
		// Mono creates the base list only after CreateControlsInstance has run, so it is wrapped again here.
		this.items.ItemsBase = base.Items;
		this.DropDownStyle = ComboBoxStyle.DropDownList;
		this.DrawMode = DrawMode.OwnerDrawVariable;
		this.DrawItem += new DrawItemEventHandler(this.LanguageComboBox_DrawItem);
		this.MeasureItem += new MeasureItemEventHandler(this.LanguageComboBox_MeasureItem);
	}

	/// <summary>
	/// Создать коллекцию управления
	/// </summary>
	/// <returns>Контекст управления</returns>
	protected override Control.ControlCollection CreateControlsInstance()
	{
		// The typed collection is built here because the base constructor calls
		// CreateControlsInstance, so Items is ready before the rest of the constructor runs and
		// wraps the same base list.
		this.items = new ComboBoxItemCollection<ComboxExtended.ComboBoxItem>();
		items.ItemsBase = base.Items;
		items.UpdateItems += OnTypedComboItemChanged;
		return base.CreateControlsInstance();
	}

	/// <summary>
	/// Событие при обновлении списка
	/// </summary>
	/// <param name="sender">отсылатель</param>
	/// <param name="e">пустое событие</param>
	private void OnTypedComboItemChanged(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Событие измерения элемента комбобокса
	/// </summary>
	/// <param name="sender">Отсылатель</param>
	/// <param name="e">параметры</param>
	private void LanguageComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
	{
		Graphics graphics = this.CreateGraphics();
		int maxWidth = 0;

		// This takes the widest item text in pixels; the dropdown is widened by 20 more, e.g. a
		// 130 px widest name gives a 150 px dropdown.
		foreach (int width in this.Items.ItemsBase.Cast<object>().Select(x => (int)graphics.MeasureString(x.ToString(), this.Font).Width).Where(x => x > maxWidth))
		{
			maxWidth = width;
		}
		graphics.Dispose();
		this.DropDownWidth = maxWidth + 20;
	}

	/// <summary>
	/// Событие рисования элемента комбобокса
	/// </summary>
	/// <param name="sender">Отсылатель</param>
	/// <param name="e">параметры</param>
	private void LanguageComboBox_DrawItem(object sender, DrawItemEventArgs e)
	{
		e.DrawBackground();
		// Index is -1 when the box draws with no item, such as an empty selection; then only
		// background and focus are drawn.
		if (e.Index != -1)
		{
			ComboxExtended.ComboBoxItem item = this.Items[e.Index];
			// Every item must have a non-null Image, or drawing throws.
			e.Graphics.DrawImage(item.Image, e.Bounds.X, e.Bounds.Y, item.Image.Width, item.Image.Height);
			// The text starts one ItemHeight to the right of the item's left edge, leaving room
			// for the flag; with ItemHeight 14 the text begins at X + 14.
			e.Graphics.DrawString(this.Items[e.Index].Value.ToString(),
				this.Font, Brushes.Black, new RectangleF(e.Bounds.X + ItemHeight, e.Bounds.Y, DropDownWidth, ItemHeight));
		}
		e.DrawFocusRectangle();
	}
}

/// <summary>
/// Типизированная коллекция комбобокса
/// </summary>
public class ComboBoxItemCollection<TComboBoxItem> : CollectionBase
{
	/// <summary>
	/// Событие обновления событий в коллекции
	/// </summary>
	public EventHandler UpdateItems;

	/// <summary>
	/// Базовая коллекция
	/// </summary>
	private ComboBox.ObjectCollection itemsBase;

	/// <summary>
	/// Базовая (прародительская) коллекция
	/// </summary>
	public ComboBox.ObjectCollection ItemsBase
	{
		get
		{
			return this.itemsBase;
		}
		set
		{
			this.itemsBase = value;
		}
	}

	/// <summary>
	/// Получает или задает элемент коллекции по указанному индексу
	/// </summary>
	/// <param name="index">Индекс</param>
	/// <returns>Элемент коллекции</returns>
	public ComboxExtended.ComboBoxItem this[int index]
	{
		get
		{
			// Items must be ComboBoxItem instances, or this cast throws.
			return (ComboxExtended.ComboBoxItem)ItemsBase[index];
		}
		set
		{
			ItemsBase[index] = value;
		}
	}

	/// <summary>
	/// Добавить элемент в конец комбобокса
	/// </summary>
	/// <param name="item">Добавляемый элемент</param>
	/// <returns>Индекс элемента в комбобоксе</returns>
	public int Add(ComboxExtended.ComboBoxItem item)
	{
		int index = ItemsBase.Add(item);
		// UpdateItems must have a subscriber, because it is invoked without a null check; the
		// combo box attaches one when it builds the collection.
		UpdateItems(this, null);
		return index;
	}

	/// <summary>
	/// Определяет индекс указанного элемента
	/// </summary>
	/// <param name="item">Элемент, индекс которого требується определить</param>
	/// <returns>Индекс <paramref name="item"/>, если найден, в противном случае -1</returns>
	public int IndexOf(ComboxExtended.ComboBoxItem item)
	{
		return ItemsBase.IndexOf(item);
	}

	/// <summary>
	/// Вставить элемент в комбобокс по указанному индексу
	/// </summary>
	/// <param name="index">Индекс, по которому следует вставить элемент</param>
	/// <param name="value">Элемент, вставленный в комбобокс</param>
	public void Insert(int index, ComboxExtended.ComboBoxItem value)
	{
		ItemsBase.Insert(index, value);
		UpdateItems(this, null);
	}

	/// <summary>
	/// Удалить элемент из коллекции
	/// </summary>
	/// <param name="item">Удаляемый элемент</param>
	public void Remove(ComboxExtended.ComboBoxItem item)
	{
		ItemsBase.Remove(item);
		UpdateItems(this, null);
	}

	/// <summary>
	/// Определяет, содержит ли комбобокс указанный языковый элемент
	/// </summary>
	/// <param name="item">Элемент языка</param>
	/// <returns>true если комбобокс содержит языковой элемент <paramref name="item"/>, в противном случае — false</returns>
	public bool Contains(ComboxExtended.ComboBoxItem item)
	{
		return ItemsBase.Contains(item);
	}
}
