/*
 * Shows the level-complete reward panel with normal and triple amounts; the triple button is
 * enabled only when a rewarded ad is available.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PrizePanel : MonoBehaviour
{
		public GameObject panel;
		public TextMeshProUGUI titleText, collectText, collectX3Text;

		public Button collectx3Button;
		public static PrizePanel instance;

		void Awake ()
		{
				instance = this;
		}

		public void SetupPanel (int goldCount)
		{
				titleText.text = "You have earned " + goldCount + " golds !";
				collectText.text = "Collect " + goldCount + " golds";
				collectX3Text.text = "Watch ad for " + goldCount * 3 + " golds";
				collectx3Button.interactable = AdvManager.instance.isIncentivizedAvailable ();
				panel.SetActive (true);
		}
}
