using System;

/// <summary>
/// Ошибка разбора страницы загрузчиком
/// </summary>
public class DownloaderException : Exception
{
}

/// <summary>
/// Ошибка списка адресов
/// </summary>
public class ListingException : Exception
{
}

/// <summary>
/// Адрес недоступен
/// </summary>
public class ResourceException : Exception
{
}
