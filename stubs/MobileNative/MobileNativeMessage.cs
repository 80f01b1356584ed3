// Stand-in for Mobile Native Pop Ups (Stan's Assets): a native message box with one button, shown when it is made.
using System;

public class MobileNativeMessage
{
	public Action OnComplete;

	public MobileNativeMessage(string title, string message) : this(title, message, "Ok")
	{
	}

	public MobileNativeMessage(string title, string message, string ok)
	{
		NativePopUps.Show("message", title, message, new[] { ok }, new[] { MNDialogResult.CLOSED }, Close);
	}

	private void Close(MNDialogResult result)
	{
		if (OnComplete != null)
		{
			OnComplete();
		}
	}
}
