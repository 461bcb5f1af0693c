/*
 * Opens store, developer and privacy pages by building URLs from the IDs in AllAdsId and passing
 * them to Application.OpenURL. Every method builds one URL and makes one OpenURL call, and none
 * keeps any state.
 */
using Assets.AdsManager;
using UnityEngine;

namespace Assets.AdsManager.Promotion
{
	public class PromotionGame : MonoBehaviour 
	{
		//评分
		public void OpenGameDetails(bool useAppOpen = false)
		{
			if (useAppOpen)
			{
				Application.OpenURL(string.Format("market://details?id={0}", AllAdsId.DetailsId));
			}
			else
			{
				Application.OpenURL(string.Format("https://play.google.com/store/apps/details?id={0}", AllAdsId.DetailsId));
			}
		}

		//开发者游戏
		public void OpenGameDev(bool useAppOpen = false)
		{
			if (useAppOpen)
			{
				Application.OpenURL(string.Format("market://dev?id={0}", AllAdsId.DevId));
			}
			else
			{
				Application.OpenURL(string.Format("https://play.google.com/store/apps/dev?id={0}", AllAdsId.DevId));
			}
		}

		//推荐游戏
		public void OpenOtherGameDetails(bool useAppOpen = false, int index = 1)
		{
			string id = string.Empty;

			// Index 1 picks Details1Id and 2 picks Details2Id. Any other value, such as 0 or 3,
			// falls back to this game's own DetailsId.
			switch (index)
			{
			case 1:
				id = AllAdsId.Details1Id;
				break;
			case 2:
				id = AllAdsId.Details2Id;
				break;
			default:
				id = AllAdsId.DetailsId;
				break;
			}

			if (useAppOpen)
			{
				Application.OpenURL(string.Format("market://details?id={0}", id));
			}
			else
			{
				Application.OpenURL(string.Format("https://play.google.com/store/apps/details?id={0}", id));
			}
		}

		//隐私政策
		public void OpenPrivacyPolicy()
		{

			Application.OpenURL(AllAdsId.PrivacyPolicyUrl);
		}
	}
}
