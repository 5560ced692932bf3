using System.Runtime.Serialization;
using System.ServiceModel;

/// <summary>
/// Служба, которая находит ссылки на видео страницы
/// </summary>
[ServiceContract(Namespace = "http://tempuri.org/")]
public interface IVideoInfoService
{
	[OperationContract]
	HttpVideoInfo[] GetQualityInfo(string url);
}

/// <summary>
/// Ссылка, найденная службой
/// </summary>
[DataContract(Name = "VideoInfoBase", Namespace = "http://schemas.datacontract.org/2004/07/CaptureLib")]
public class VideoInfoBase
{
	[DataMember]
	public string url;
}
