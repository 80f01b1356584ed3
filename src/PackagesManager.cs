using UnityEngine;

/// <summary>
/// The store this build is made for and the store pages of the app.
/// </summary>
public class PackagesManager : MonoBehaviour
{
	public App_Stores whichStore = App_Stores.Google;

	public string AmazonUrlRate { get { return "amzn://apps/android?p=" + Application.identifier; } }
	public string GoogleUrlRate { get { return "market://details?id=" + Application.identifier; } }
	public string IOSUrlRate { get { return "itms-apps://itunes.apple.com/app/" + Application.identifier; } }

	/// <summary>
	/// The web address of the store page, added at the end of the shared message.
	/// </summary>
	public string GetShareURL()
	{
		if (whichStore == App_Stores.Amazon)
		{
			return "https://www.amazon.com/gp/mas/dl/android?p=" + Application.identifier;
		}
		if (whichStore == App_Stores.IOS)
		{
			return "https://itunes.apple.com/app/" + Application.identifier;
		}
		return "https://play.google.com/store/apps/details?id=" + Application.identifier;
	}
}
