/*
 * Drives the shop popup. The open methods show the popup and pick a tab, and each tab destroys the
 * old panels and builds new ones from the purchase CSV table, sending each panel its managers and
 * product data by message. Real-money buys send a product id to the IAP manager, and
 * PurchaseProduct grants the goods; PurchaseStone spends in-game cash on stones. Every balance
 * change goes through SaveAssets, which updates ProjectData, writes it to secure prefs under an
 * MD5-derived key and tells mainManager to refresh. The parallel arrays hold the last table read,
 * so id lookups depend on a tab having been built.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class PurchaseManager : MonoBehaviour
{
	public GameObject mainManager;
	public GameObject languageManager;

	public GameObject popupPurchase;

	public GameObject tabCash;
	public GameObject tabGem;
	public GameObject tabItem;

	public GameObject itemPurchase;
	public GameObject itemPurchaseUnique;

	public GameObject panelGroup;
	
	/// <summary>
	/// amountPanel counts matching rows and panelPosY is the offset of the next panel. Tab methods
	/// reset both before building, and SelectTabItems stacks three types into one list by not
	/// resetting between its calls.
	/// </summary>
	int amountPanel;
	float panelPosY;

	public float spacingPanel = 160.0f;

	/// <summary>
	/// Parallel arrays in which index i is row i of the table. Every CreatePurchasePanel call
	/// rebuilds them from the whole table, whatever type it lists.
	/// </summary>
	string[] id;
	string[] itemName;
	string[] displayAmount;
	string[] type;
	string[] amount;
	string[] discount;
	string[] price;

	public Color panelColorCoin;
	public Color panelColorGem;

	void CreatePurchasePanel(string _type)
	{
		string fileName = "DataTable/purchaseList";
		
		List<Dictionary<string, object>> data = CSVReader.Read(fileName);

		int _count = data.Count;
		
		id = new string[_count];
		itemName = new string[_count];
		displayAmount = new string[_count];
		type = new string[_count];
		amount = new string[_count];
		discount = new string[_count];
		price = new string[_count];

		for (int i=0; i<_count;i++)
		{
			id[i] = (string)data[i]["productId"];
			type[i] = (string)data[i]["type"];
			itemName[i] = (string)data[i]["itemName"];
			displayAmount[i] = (string)data[i]["displayAmount"];
			// The amount column is cast straight to int, so the reader must have parsed it as a
			// number; any other value throws here.
			amount[i] = ((int)data[i]["amount"]).ToString();
			discount[i] = (string)data[i]["discount"];
			
			// Other types read the price column for the current language, e.g. language 1 reads
			// "price1". Stones always use "price0", because PurchaseStone parses that price as
			// whole in-game cash.
			string _priceName = "price"+ProjectData.systemLanguageNo.ToString();
			
			if(type[i] == "wStone" || type[i] == "fStone")
			{
				_priceName = "price0";
			}
			
			price[i] = (string)data[i][_priceName];
			
			// Keeps only the text before the first '&', e.g. "a&b" gives "a"; a price with no '&'
			// is kept whole.
			string[] _currencyflag = price[i].Split('&');
			
			price[i] = _currencyflag[0];

			if(_type == type[i])
			{
				amountPanel++;
				
				if(_type != "unique")
				{
					GameObject objPanel = Instantiate(itemPurchase) as GameObject;
					objPanel.transform.parent = panelGroup.transform;
					objPanel.transform.localScale = Vector3.one;
					// Panels stack downward. Each sits at -panelPosY, which then grows by spacing
					// plus height, e.g. height 140 and spacing 160 give 0, -300, -600.
					objPanel.transform.localPosition = new Vector3(0.0f, -panelPosY, 0.0f);
					
					if(_type=="cash")
					{
						objPanel.GetComponent<UISprite>().color = panelColorCoin;
					}
					else if(_type=="gem")
					{
						objPanel.GetComponent<UISprite>().color = panelColorGem;
					}
					
					panelPosY += spacingPanel+objPanel.GetComponent<UISprite>().height;
					
					objPanel.SendMessage("SetPerchaseManager",this.gameObject,SendMessageOptions.DontRequireReceiver);
					objPanel.SendMessage("SetLanguageManager",languageManager,SendMessageOptions.DontRequireReceiver);
					
					// Fields are joined with '|' in a fixed order: type, name, display amount,
					// discount, amount, price. The panel receiving them depends on that order.
					string _string = type[i] + "|" + itemName[i]+"|" + displayAmount[i]+"|" + discount[i]+"|" + amount[i]+"|" + price[i];
					
					objPanel.SendMessage("SetProductInfo",_string,SendMessageOptions.DontRequireReceiver);
					objPanel.SendMessage("SetProductId",id[i],SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					// Unique rows get a panel only while unowned and only for these two ids, yet
					// every unique row still adds to amountPanel.
					switch(id[i])
					{
					case "spacewingman_noads":
						if(ProjectData.noAds==0)
						{
							GameObject objPanel = Instantiate(itemPurchaseUnique) as GameObject;
							objPanel.transform.parent = panelGroup.transform;
							objPanel.transform.localScale = Vector3.one;
							objPanel.transform.localPosition = new Vector3(0.0f, -panelPosY, 0.0f);
							
							panelPosY += spacingPanel+objPanel.GetComponent<UISprite>().height;
							
							objPanel.SendMessage("SetPerchaseManager",this.gameObject,SendMessageOptions.DontRequireReceiver);
							objPanel.SendMessage("SetLanguageManager",languageManager,SendMessageOptions.DontRequireReceiver);
							
							string _string = type[i] + "|" + itemName[i]+"|" + displayAmount[i]+"|" + discount[i]+"|" + amount[i]+"|" + price[i];
							
							objPanel.SendMessage("SetProductInfo",_string,SendMessageOptions.DontRequireReceiver);
							objPanel.SendMessage("SetProductId",id[i],SendMessageOptions.DontRequireReceiver);
						}
						break;

						case "spacewingman_rookie_package1":
						if(ProjectData.rookiePackage==0)
						{
							GameObject objPanel = Instantiate(itemPurchaseUnique) as GameObject;
							objPanel.transform.parent = panelGroup.transform;
							objPanel.transform.localScale = Vector3.one;
							objPanel.transform.localPosition = new Vector3(0.0f, -panelPosY, 0.0f);
							
							panelPosY += spacingPanel+objPanel.GetComponent<UISprite>().height;
							
							objPanel.SendMessage("SetPerchaseManager",this.gameObject,SendMessageOptions.DontRequireReceiver);
							objPanel.SendMessage("SetLanguageManager",languageManager,SendMessageOptions.DontRequireReceiver);
							
							string _string = type[i] + "|" + itemName[i]+"|" + displayAmount[i]+"|" + discount[i]+"|" + amount[i]+"|" + price[i];
							
							objPanel.SendMessage("SetProductInfo",_string,SendMessageOptions.DontRequireReceiver);
							objPanel.SendMessage("SetProductId",id[i],SendMessageOptions.DontRequireReceiver);
						}
						break;
					}
					
				}
			}
		}
	}
	void DeleteBeforePanel()
	{
		// Destroys every object in the scene tagged "Respawn", so panel prefabs must carry that
		// tag, and any other object with it is destroyed on each tab switch as well.
		GameObject[] objList = GameObject.FindGameObjectsWithTag("Respawn");
		
		for(var i=0;i<objList.Length;i++)
		{
			Destroy(objList[i]);
		}
	}



	public void SelectTabCash()
	{
		DeleteBeforePanel();

		amountPanel = 0;
		panelPosY=0.0f;
		CreatePurchasePanel("cash");

		popupPurchase.transform.Find("SelectionTab").gameObject.transform.localPosition = tabCash.transform.localPosition;
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl","selectTab");
	}

	public void SelectTabGem()
	{
		DeleteBeforePanel();

		amountPanel = 0;
		panelPosY=0.0f;
		CreatePurchasePanel("gem");

		popupPurchase.transform.Find("SelectionTab").gameObject.transform.localPosition = tabGem.transform.localPosition;
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl","selectTab");
	}
	
	public void SelectTabItems()
	{
		DeleteBeforePanel();

		amountPanel = 0;
		panelPosY=0.0f;
		CreatePurchasePanel("wStone");
		CreatePurchasePanel("fStone");
		CreatePurchasePanel("unique");
		
		popupPurchase.transform.Find("SelectionTab").gameObject.transform.localPosition = tabItem.transform.localPosition;
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl","selectTab");
	}

	public void PopupOpenPurchaseCoin()
	{
		// Opening is ignored while ProjectData.buttonClick is false.
		if(!ProjectData.buttonClick)return;

		PopupOpenPurchaser();

		SelectTabCash();
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","openNormal");
	}

	public void PopupOpenPurchaseGem()
	{
		if(!ProjectData.buttonClick)return;

		PopupOpenPurchaser();

		SelectTabGem();
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","openNormal");
	}
	
	public void PopupOpenPurchaseStone()
	{
		if(!ProjectData.buttonClick)return;

		PopupOpenPurchaser();

		SelectTabItems();
		
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","openNormal");
	}

	void PopupOpenPurchaser()
	{		
		popupPurchase.SetActive(true);
		popupPurchase.SendMessage("ReplayTween",SendMessageOptions.DontRequireReceiver);
		
		mainManager.SendMessage("PopupOpenAmountCash",SendMessageOptions.DontRequireReceiver);
		
		ColliderOn();
	}

	public void PopupClosePurchaser()
	{
		popupPurchase.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
		
		mainManager.SendMessage("PopupCloseAmountCash",SendMessageOptions.DontRequireReceiver);

		ColliderOff();

		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup","closeNormal");
	}
	
	void SelectPurchase(string id)
	{
		// With no network, the id is never handed to the IAP manager and mainManager is told
		// instead.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			mainManager.SendMessage("NetworkNotReachable",SendMessageOptions.DontRequireReceiver);
			return;
		}

		IAPManager.instanceIAPManager.SendMessage("SendProductId",id);
	}

	void PurchaseProduct(string _id)
	{
		int _no=-1;

		// The last matching row wins. An id not in the current table is ignored with no grant and
		// no sound.
		for(int i=0; i<id.Length;i++)
		{
			if(_id == id[i])
			{
				_no = i;
			}
		}

		if(_no < 0)
		{
			return;
		}

		// A non-unique product grants its amount column in its own type, e.g. a gem row with
		// amount 500 adds 500 gems.
		if(type[_no] != "unique")
		{
			int _amount = Convert.ToInt32(amount[_no]);

			SaveAssets(type[_no],_amount);
		}
		else
		{
			// The key is derived the same way as in SaveAssets, so the ownership flag and the
			// balances are written with the same key.
			MD5 md5_ = new MD5CryptoServiceProvider();
			byte[] key_ = md5_.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));

			switch(_id)
			{
			case "spacewingman_noads":
				ProjectData.noAds = 1;
				
				SecurityPlayerPrefs.SetString ("noAds",ProjectData.noAds.ToString(),key_);

				SaveAssets("cash",100);
				SaveAssets("gem",500);
				break;

			case "spacewingman_rookie_package1":
				ProjectData.rookiePackage = 1;
				
				SecurityPlayerPrefs.SetString ("rookiePackage",ProjectData.rookiePackage.ToString(),key_);

				SaveAssets("cash",1000);
				SaveAssets("gem",15000);
				SaveAssets("wStone",50);
				SaveAssets("fStone",50);
				break;
			}
			// Rebuilds the items tab after 0.2 s so the unique panel just bought drops out of the
			// list.
			Invoke("SelectTabItems",0.2f);
		}

		SoundManager.instanceSoundManager.SendMessage("UiSoundReward","getReward");
	}

	void FailedPurchase()
	{
		mainManager.SendMessage("FailedPurchase",SendMessageOptions.DontRequireReceiver);
	}

	void PurchaseStone(string _id)
	{
		int _no=-1;
		
		for(int i=0; i<id.Length;i++)
		{
			if(_id == id[i])
			{
				_no = i;
			}
		}

		if(_no < 0)
		{
			return;
		}

		// The price is parsed as in-game cash and checked against cashSum, e.g. a price of 300
		// with 250 cash shows the lack effect and changes nothing.
		int _price = Convert.ToInt32(price[_no]);
		
		if(_price <= ProjectData.cashSum)
		{
			// Cash is taken off by passing a negative value, which SaveAssets reports as a
			// subtraction.
			SaveAssets("cash",-_price);
			
			int _amount = System.Convert.ToInt32(amount[_no]);
			
			SaveAssets(type[_no],_amount);
			
			IGAWBootstrap.IGWManager.AdbrixPurchaseStone (type[_no] ,_amount);

			SoundManager.instanceSoundManager.SendMessage("UiSoundReward","getReward");
		}
		else
		{
			effectLackCoin.SetActive(true);
			SoundManager.instanceSoundManager.SendMessage("UiSoundPurchase","lack");
		}
	}

	void SaveAssets(string type,int addValue)
	{
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] key = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SECURITY_KEY_PLACEHOLDER"));

		// An unknown type changes no balance, but a refresh message is still sent.
		switch(type)
		{
		case "cash":
			ProjectData.cashSum+=addValue;
			
			SecurityPlayerPrefs.SetString ("cashSum", ProjectData.cashSum.ToString(),key);
			break;
			
		case "gem":
			ProjectData.gemSum+=addValue;
			
			SecurityPlayerPrefs.SetString ("gemSum", ProjectData.gemSum.ToString(),key);
			break;
			
		case "wStone":
			ProjectData.wStoneSum+=addValue;
			
			SecurityPlayerPrefs.SetString ("wStoneSum", ProjectData.wStoneSum.ToString(),key);
			break;
			
		case "fStone":
			ProjectData.fStoneSum+=addValue;
			
			SecurityPlayerPrefs.SetString ("fStoneSum", ProjectData.fStoneSum.ToString(),key);
			break;
		}

		// Zero counts as a subtraction. A call such as ("gem", 500) sends "gem&add".
		if(addValue >0)
		{
			type+="&add";
		}
		else
		{
			type+="&subtract";
		}

		mainManager.SendMessage("RefleshAssets",type,SendMessageOptions.DontRequireReceiver);
	}

	public GameObject effectLackCoin;

	/// <summary>
	/// The popup's collider state is handed to mainManager by message, true when opening and false
	/// when closing.
	/// </summary>
	void ColliderOn()
	{
		mainManager.SendMessage("PopupCollider",true,SendMessageOptions.DontRequireReceiver);
	}

	void ColliderOff()
	{
		mainManager.SendMessage("PopupCollider",false,SendMessageOptions.DontRequireReceiver);
	}
}
