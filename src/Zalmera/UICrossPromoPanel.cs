using UnityEngine;

namespace Zalmera
{
	/// <summary>
	/// Hides and shows the cross-promotion buttons through CrossMarketingController.
	/// </summary>
	public class UICrossPromoPanel : MonoBehaviour
	{
		public void HideAllCrossPromo()
		{
			CrossMarketingController.HideCrossMarketingButtons();
		}

		public void ShowAllCrossPromo()
		{
			CrossMarketingController.ShowCrossMarketingButtons();
		}
	}
}
