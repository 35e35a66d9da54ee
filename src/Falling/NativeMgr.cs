/*
 * Wraps a dialog-and-toast component added at start-up to show toasts, an exit confirmation and
 * one-button messages, and routes positive-button presses by tag: "Tag_Quit" quits the application
 * and "Tag_Restore" asks IAPManager to restore purchases.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Falling
{
	public class NativeMgr : Polo.Singleton<NativeMgr>
	{
		public AndroidDialogAndToastBinding AndroidDialog { get; private set; }

		protected override void Awake ()
		{ 
			base.Awake ();

			if(instance_ != this)
				return;

			this.AndroidDialog = gameObject.AddComponent<AndroidDialogAndToastBinding>();
				
			// Only the surviving singleton subscribes; any other tag is ignored by the handler.
			AndroidDialogAndToastBinding.pressedPositiveEvent += Callback_Positive;
		}

		public void ShowNativeToast(string txt)
		{
			this.AndroidDialog.toastLong(txt);
		}

		public void ShowExitPopup()
		{
			this.AndroidDialog.dialogBoxWithTwoButtons(GameData.GetStr(StringKey.EXIT), GameData.GetStr(StringKey.ARE_YOU_SURE), GameData.GetStr (StringKey.YES), GameData.GetStr (StringKey.NO), string.Empty, "Tag_Quit");
		}

		public void ShowMsgPopup(string title, string msg, string tag)
		{
			// Passing "Tag_Restore" as tag makes the OK button start a purchase restore.
			this.AndroidDialog.dialogBoxWithOneButton(title, msg, GameData.GetStr (StringKey.OK), string.Empty, tag);
		}

		private void Callback_Positive(string tag)
		{
			switch (tag)
			{
			case "Tag_Quit":
				Application.Quit();
				break;
			case "Tag_Restore":
				Polo.Singleton<IAPManager>.Instance.RestorePurchases ();
				break;
			}
		}

		private void Callback_Negative(string tag)
		{

		}

		public bool IsCurvedSupported()
		{
			// Only a device name containing "E300" reports false.
			if (SystemInfo.deviceName.Contains ("E300"))
				return false;
			return true;
		}
	}

}
