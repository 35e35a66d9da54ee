/*
 * Handles Google Play in-app purchases of characters through the Prime31 GoogleIAB plugin. Start
 * initialises billing and subscribes the four handlers. RequestBuy and RestorePurchases show the
 * loading overlay, and each handler hides it before applying the outcome. Successful purchases and
 * restored inventory mark characters owned in GameData and refresh the character screen; the
 * isVerifyPurchased branch instead removes ownership of kept characters missing from the returned
 * purchases.
 */
#define GOOGLE_PLAY

using System.Collections.Generic;
using Polo;
using Prime31;
using UnityEngine;

namespace Falling
{
	public class IAPManager : Singleton<IAPManager>
	{
		private string buyID = string.Empty;
		private bool onRequest = false;
		
		private bool IsInitialized = false;
		private bool isVerifyPurchased = false; // 구매 확인...

		#region Standard Unity

		void Start()
		{
			string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
			
			GoogleIAB.init( key );
			
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		}
		
		/// <summary>
		/// Unbinds the billing service when the singleton is released.
		/// </summary>
		public override void ReleaseInstance()
		{
			GoogleIAB.unbindService();
		}

		#endregion

		#region GoogleIABManager

		void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
		{
			GameMain.Loading.HideLoading(this);
			
			GameDataEditor.GDECharData[] charDatas = Singleton<GameData>.Instance.GetCharInfo();
				
			// In verify mode, each kept character whose key matches no returned productId is
			// collected and loses ownership. The character screen then moves to the default
			// character and refreshes. A null purchase list counts as empty.
			if(isVerifyPurchased){ // 구매 확인...

				bool needUpdate = false;
				List<string> tempUnknowns = new List<string>();

				for(int i=0 ; i<charDatas.Length ; ++i){
					if(!charDatas[i].isKeep)
						continue;
					
					bool isFind = false;
					for(int k=0 ; purchases != null && k<purchases.Count; ++k){
						if(purchases[k].productId == charDatas[i].key){
							isFind = true;
							break;
						}
					}
					
					if(isFind == false){
						needUpdate = true;
						tempUnknowns.Add(charDatas[i].key);
					} 
				}
				
				if(needUpdate){
					for(int i=0 ; i<tempUnknowns.Count; ++i){
						Singleton<GameData>.Instance.OnRemovePurchased(tempUnknowns[i]);
                        Singleton<GameMain>.Instance.uiChar.UpdateChars();
                    }
                    Singleton<GameMain>.Instance.uiChar.SetCurrentPos(Singleton<GameData>.Instance.GetDefaultChar().key.ToEnum<CharKey>());
					Singleton<GameMain>.Instance.uiChar.UpdateChars();
					Singleton<GameMain>.Instance.uiChar.CheckButtonState();
				}
				
			}
			else {
				// In restore mode, each returned purchase is marked owned and becomes the screen's
				// current position, so the last one in the list ends up selected.
				for(int i=0 ; purchases != null && i<purchases.Count; ++i) {
					Singleton<GameData>.Instance.OnPurchased(purchases[i].productId);
					Singleton<GameMain>.Instance.uiChar.SetCurrentPos(purchases[i].productId.ToEnum<CharKey>());
				}
				Singleton<GameMain>.Instance.uiChar.UpdateChars();
				Singleton<GameMain>.Instance.uiChar.CheckButtonState();
			}
		}

		void queryInventoryFailedEvent( string error )
		{
			GameMain.Loading.HideLoading(this);
			
			// Failures are shown as a toast only outside verify mode.
			if(isVerifyPurchased){
			}
			else {
				Singleton<NativeMgr>.Instance.ShowNativeToast(error);
			}	
		}

		void purchaseSucceededEvent( GooglePurchase purchase )
		{
			GameMain.Loading.HideLoading(this);
			
			// Ownership is recorded before the character screen jumps to the bought character and
			// refreshes its buttons.
			Singleton<GameData>.Instance.OnPurchased(purchase.productId);
			Singleton<GameMain>.Instance.uiChar.SetCurrentPos(purchase.productId.ToEnum<CharKey>());
			Singleton<GameMain>.Instance.uiChar.UpdateChars();
			Singleton<GameMain>.Instance.uiChar.CheckButtonState();
		}

		void purchaseFailedEvent( string error, int response )
		{
			GameMain.Loading.HideLoading(this); 
			
			switch(response) {
				case 7: {
					// Already owned
					Singleton<NativeMgr>.Instance.ShowMsgPopup(GameData.GetStr(StringKey.NOTICE), GameData.GetStr(StringKey.ALREADY_PURCHASED), "Tag_Restore");
				} 
                break;
                
                case -1005: {
					// User Cancel
                } 
                break;
                
                default: {
                    Singleton<NativeMgr>.Instance.ShowMsgPopup(GameData.GetStr(StringKey.NOTICE), error, string.Empty);
                } 
                break;
			}
		}
		#endregion
		
		public void RequestBuy( string productID )
		{
			GameMain.Loading.ShowLoading(this);
			// Product IDs are sent lowercased, the same form as the keys queried in
			// RestorePurchases.
			GoogleIAB.purchaseProduct( productID.ToLower() );
		}
		
		public void RestorePurchases()
		{
			GameMain.Loading.ShowLoading(this);
			
			GameDataEditor.GDECharData[] charDatas = Singleton<GameData>.Instance.GetCharInfo();
			List<string> tempUnknowns = new List<string>();
			for(int i=0 ; i<charDatas.Length ; ++i){
				// Only characters whose route contains PAY are queried.
				if(charDatas[i].route.Contains("PAY")) // Pay
					tempUnknowns.Add( charDatas[i].key.ToLower() );
			}
			
			// Clearing the flag makes the inventory result take the restore branch.
			isVerifyPurchased = false;
			GoogleIAB.queryInventory( tempUnknowns.ToArray() );
		}

		public void VerifyPurchased()
		{
			GameMain.Loading.ShowLoading(this);
		}
	}
}
