/*
 * Shows one store product on a panel and sends the player's purchase choice on to a purchase
 * manager. The private setters store the manager objects and the product data, and SetProductId
 * then fills the labels through DisplayData. So SetPerchaseManager, SetLanguageManager and
 * SetProductInfo must run before SetProductId, because DisplayData reads thisTransform,
 * languageManager and the parsed fields. PurchaseProduct uses the stored type and id to pick which
 * message the manager gets.
 */
using UnityEngine;
using System;

public class PurchasePanel : MonoBehaviour {
	private Transform thisTransform;
	private GameObject purchaseManager;
	private GameObject languageManager;

	private int amount = 0;

	private string id = string.Empty;
	private string itemName = string.Empty;
	private string displayAmount = string.Empty;
	private string type = string.Empty;
	private string discount = string.Empty;
	private string price = string.Empty;

	private void SetPerchaseManager(GameObject obj) {
		purchaseManager = obj;
		// thisTransform is cached only here, so DisplayData fails if this setter has not run
		// first.
		thisTransform = transform;
	}

	private void SetLanguageManager(GameObject obj) {
		languageManager = obj;
	}

	private void SetProductInfo(string productInfo) {
		// Expects six pipe-separated fields in a fixed order. Fewer than six fields throws an
		// index error, and a non-numeric fifth field makes Convert.ToInt32 throw.
		string[] fields = productInfo.Split('|');

		type = fields[0];
		itemName = fields[1];
		displayAmount = fields[2];
		discount = fields[3];
		amount = Convert.ToInt32(fields[4]);
		price = fields[5];
	} 

	private void SetProductId(string productId) {
		id = productId;
		DisplayData();
	}

	private void DisplayData() {
		if (type != "unique") {
			thisTransform.Find("LabelItemName").gameObject.GetComponent<UILabel>().text = itemName;
			GameObject go = thisTransform.Find("LabelItemName").gameObject;
			languageManager.SendMessage("ChangeLabelToSpriteLarge", go, SendMessageOptions.DontRequireReceiver);

			thisTransform.Find("LabelDisplayAmount").gameObject.GetComponent<UILabel>().text = displayAmount;

			if (discount == "0%") {
				// "n0" adds group separators with no decimals, so 1000 shows as "1,000" under an
				// English culture.
				thisTransform.Find("LabelAmount").gameObject.GetComponent<UILabel>().text = amount.ToString("n0");
			}
			else {
				// With discount "5%" this gives "(+5%) 1,000" wrapped in a colour tag.
				thisTransform.Find("LabelAmount").gameObject.GetComponent<UILabel>().text = "[FF00FF](+" + discount + ")[-] " + amount.ToString("n0");
			}

			// The type string must match a child of LabelAmount, because that child is the one
			// made visible.
			thisTransform.Find("LabelAmount/" + type).gameObject.SetActive(true);
		}
		else {				// Unique
			thisTransform.Find("LabelItemName").gameObject.GetComponent<UILabel>().text = itemName;
			GameObject go = thisTransform.Find("LabelItemName").gameObject;
			languageManager.SendMessage("ChangeLabelToSpriteLarge", go, SendMessageOptions.DontRequireReceiver);
			
			if (id == "spacewingman_noads") {
				thisTransform.Find("noAds1").gameObject.SetActive(true);
				GameObject desc = thisTransform.Find("LabelDescription").gameObject;
				desc.SetActive(true);
				languageManager.SendMessage("ChangeLabelToSpriteSmall", desc, SendMessageOptions.DontRequireReceiver);
			}
			else if (id == "spacewingman_rookie_package1") {
				thisTransform.Find("rookiePackage1").gameObject.SetActive(true);
			}
		}

		thisTransform.Find("ButtonPurchase/LabelPrice").gameObject.GetComponent<UILabel>().text = price;

		// Stone products are priced in coins, so the coin icon takes the place of the currency
		// unit label.
		if (type == "wStone" || type == "fStone") {
			thisTransform.Find("ButtonPurchase/LabelCurrencyUnit").gameObject.SetActive(false);
			thisTransform.Find("ButtonPurchase/iconCoin").gameObject.SetActive(true);
		}
		else {
			GameObject go = thisTransform.Find("ButtonPurchase/LabelCurrencyUnit").gameObject;
			languageManager.SendMessage("ChangeLabelToSpriteLarge", go, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void PurchaseProduct() {
		// Stone products and other products go to different manager handlers, and
		// DontRequireReceiver means no error if the manager lacks that method.
		if (type == "wStone" || type == "fStone") {
			purchaseManager.SendMessage("PurchaseStone", id, SendMessageOptions.DontRequireReceiver);
		}
		else {
			purchaseManager.SendMessage("SelectPurchase", id, SendMessageOptions.DontRequireReceiver);
		}
	}
}
