using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The home banner: the first released banner for this phone's OS from the banner table, its image
/// downloaded with the game's resources.
/// </summary>
public class csBannerManager : MonoBehaviour
{
	private const string kXML_PATH = "XML/Banner";

	[SerializeField] private UITexture _texBanner;

	private List<csBannerInfo> _banners;

	public void showBanner()
	{
		if (_banners == null)
		{
			_banners = new List<csBannerInfo>();
			foreach (Dictionary<string, string> row in csStringManager.ReadRows(kXML_PATH))
			{
				_banners.Add(new csBannerInfo(row["banner_id"], row["status"], row["image_name"], row["os"], row["banner_type"], row["content"], row["start_date"], row["end_date"]));
			}
		}

		csBannerInfo.OS os = Application.platform == RuntimePlatform.IPhonePlayer ? csBannerInfo.OS.IOS : csBannerInfo.OS.ANDROID;
		csBannerInfo banner = _banners.Find(b => b.IsEnable && b.BannerType != csBannerInfo.Type.Nothing && (b.OSType == csBannerInfo.OS.ALL || b.OSType == os));

		// With no banner to show the place stays empty.
		gameObject.SetActive(banner != null);
		if (banner != null)
		{
			_texBanner.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("BANNER/" + banner.ImageName);
		}
	}
}
