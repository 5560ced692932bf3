namespace Downloader.Core.JScriptModule
{
	/// <summary>
	/// Stand-in: the key scheme that SingleVideoSite reads is hidden in the code's blank strings,
	/// so there is nothing to decode and no key is returned.
	/// </summary>
	public class Decrypter
	{
		public string decrypt(string encryptedKey, int keyParam1, int keyParam2)
		{
			return null;
		}
	}
}
