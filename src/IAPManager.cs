/*
 * Connects a list of configured products to Unity IAP. OnEnable starts store initialization once
 * and fills each product's price label from the store's localized price, either at once or later
 * in OnInitialized. A purchase starts with OnClickBuy, which finds the product by ID and asks the
 * store controller to buy it; the store then reports back through ProcessPurchase,
 * OnPurchaseFailed or OnInitializeFailed. The store controller and extension provider are static,
 * so an initialized store carries over to later instances. Messages to the player go through
 * Config.myToast.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Product entry set in the inspector; Price sits under the REALTIME header but this class never
/// writes it.
/// </summary>
[Serializable]
public class CustomProduct
{
	[Header("CONFIG")]
	public string ID;
	public ProductType Type;
	public int GiveCoins;
	public Text txtPrice;
	[Header("REALTIME")]
	public string Price;
}
public class IAPManager : MonoBehaviour, IStoreListener
{
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	
	public List<CustomProduct> allCProducts;
	
	void OnEnable()
	{
		if (!IsInitialized())
		{
			this.InitializePurchasing();
		}
		else
		{
			foreach(CustomProduct cp in this.allCProducts)
			{
				Product product = m_StoreController.products.WithID(cp.ID);
				cp.txtPrice.text=product.metadata.localizedPriceString;
			}
		}
    }
	public void OnClickBuy(string productID)
	{
		// SingleOrDefault returns null when no entry matches and throws if two entries share the
		// same ID.
		CustomProduct cp=this.allCProducts.Where(obj=>obj.ID==productID).SingleOrDefault();
		if(cp==null)
		{
			if(Config.DEBUG)
			{
				Debug.Log("IAP - Failed config");
			}
			this.showInfo("Purchase error");
		}
		else
		{
			this.BuyProductID(cp.ID);
		}
	}
	
	public void InitializePurchasing()
	{
		if (this.IsInitialized())
		{
			return;
		}
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		foreach(CustomProduct cp in this.allCProducts)
		{
			builder.AddProduct(cp.ID,cp.Type);
		}
		
		// Initialization is asynchronous: the result arrives later through OnInitialized or
		// OnInitializeFailed.
		UnityPurchasing.Initialize(this,builder);
	}

	private bool IsInitialized()
	{
		// Both fields are set together in OnInitialized, so either one being null means the store
		// is not ready.
		return (m_StoreController != null && m_StoreExtensionProvider != null);
	}

	private void BuyProductID(string productID)
	{
		if(!this.IsInitialized())
		{
			if(Config.DEBUG)
			{
				Debug.Log("IAP - Not initialized");
			}
			this.showInfo("Purchase error");
			return;
		}
		Product product=m_StoreController.products.WithID(productID);
		if(product!=null && product.availableToPurchase)
		{
			m_StoreController.InitiatePurchase(product);
		}
		else
		{
			if(Config.DEBUG)
			{
				Debug.Log("IAP - Product not available");
			}
			this.showInfo("Purchase error");
		}
	}


	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		if(Config.DEBUG)
		{
			Debug.Log("IAP - Initialize OK");
		}
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		foreach(CustomProduct cp in this.allCProducts)
		{
			Product product = m_StoreController.products.WithID(cp.ID);
			cp.txtPrice.text=product.metadata.localizedPriceString;
		}
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		this.showInfo("IAP - Initialize failed");
	}


	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// Any matched product, whatever its type, adds its coins, turns ads off and saves both
		// values to PlayerPrefs.
		CustomProduct cp=this.allCProducts.Where(obj=>obj.ID==args.purchasedProduct.definition.id).SingleOrDefault();
		if(cp==null)
		{
			if(Config.DEBUG)
			{
				Debug.Log("IAP - Failed config");
			}
			this.showInfo("Purchase error");
		}
		else
		{
			this.showInfo("Congrats, you've got <color=orange>"+Utils.FormatSpaceNumber(cp.GiveCoins)+"</color> Coins !");
			Config.COINS+=cp.GiveCoins;
			PlayerPrefs.SetInt("coins",Config.COINS);
			
			Config.NOADS=true;
			PlayerPrefs.SetInt("noads",1);
			PlayerPrefs.Save();
			
			GoogleAnalytics.Instance.LogEvent("IAP", "IAP product : "+cp.ID, string.Empty, 0);
			
			// If a Main Camera with a CamGarage is present, RetourIAP is called on it after the
			// purchase.
			if(GameObject.Find("Main Camera"))
			{
				CamGarage cam=GameObject.Find("Main Camera").GetComponent<CamGarage>();
				if(cam)
				{
					cam.RetourIAP();
				}
			}

		}

		// Complete is returned even when no entry matches, so the store treats the purchase as
		// finished in both cases.
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		this.showInfo("Purchase canceled");
	}
	
	private void showInfo(string msg)
	{
		Config.myToast.showToast(msg);
		if(Config.DEBUG)
		{
			Debug.Log(msg);
		}
	}
	
}
