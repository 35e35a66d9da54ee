// Stand-in for Android native dialogs and toasts: printed; the host or a test presses the dialog's buttons.
using System;
using UnityEngine;

public class AndroidDialogAndToastBinding : MonoBehaviour
{
	public record Dialog(string Title, string Message, string Buttons, string Tag);

	public static event Action<string> pressedPositiveEvent;
	public static Dialog OpenDialog { get; private set; }

	static AndroidDialogAndToastBinding()
	{
		EngineHost.Resetting += () =>
		{
			OpenDialog = null;
			pressedPositiveEvent = null;
		};
	}

	public void toastLong(string text)
	{
		Console.WriteLine("Toast: " + text);
	}

	public void dialogBoxWithOneButton(string title, string message, string buttonText, string extra, string tag)
	{
		Open(new Dialog(title, message, buttonText, tag));
	}

	public void dialogBoxWithTwoButtons(string title, string message, string positiveText, string negativeText, string extra, string tag)
	{
		Open(new Dialog(title, message, positiveText + " / " + negativeText, tag));
	}

	static void Open(Dialog dialog)
	{
		OpenDialog = dialog;
		Console.WriteLine(dialog);
	}

	public static void PressPositive()
	{
		Dialog dialog = OpenDialog;
		OpenDialog = null;
		if (dialog != null)
			pressedPositiveEvent?.Invoke(dialog.Tag);
	}

	public static void PressNegative()
	{
		OpenDialog = null;
	}
}
