/// <summary>
/// Коды ошибок
/// </summary>
public class DownloadErrorCode
{
	/// <summary>
	/// Невозможно создать папку
	/// </summary>
	public const uint CannotCreateDirectory = 17;

	/// <summary>
	/// Невозможно получить информацию о файле
	/// </summary>
	public const uint CannotGetRemoteFileInfo = 19;

	/// <summary>
	/// Невозможно открыть файл
	/// </summary>
	public const uint CannotOpenFile = 18;

	/// <summary>
	/// Ошибка в структуре классов
	/// </summary>
	public const uint Namespace = 16;

	/// <summary>
	/// Недостаточно свободного места
	/// </summary>
	public const uint NotEnoughFreeSpaceError = 22;

	/// <summary>
	/// Ошибка разбора видео
	/// </summary>
	public const uint TrackDownloadParsingError = 21;

	/// <summary>
	/// Неизвестная ошибка
	/// </summary>
	public const uint UnknownError = 23;

	/// <summary>
	/// Номер ошибки
	/// </summary>
	public uint m_error;

	/// <summary>
	/// Оператор неявного приведения типа typeof(uint) к DownloadErrorCode (Ошибка).
	/// </summary>
	/// <param name="code">Переменная типа typeof(uint)</param>
	/// <returns>Ошибка</returns>
	public static implicit operator DownloadErrorCode(uint code)
	{
		// Any uint is accepted, including values that match none of the constants above.
		DownloadErrorCode err = new DownloadErrorCode();
		err.m_error = code;
		return err;
	}
}
