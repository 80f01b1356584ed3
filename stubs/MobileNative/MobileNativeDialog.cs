// Stand-in for Mobile Native Pop Ups (Stan's Assets): a native yes/no dialog, shown when it is made.
using System;

public class MobileNativeDialog
{
	public Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message)
	{
		NativePopUps.Show("dialog", title, message, new[] { "Yes", "No" }, new[] { MNDialogResult.YES, MNDialogResult.NO }, Close);
	}

	private void Close(MNDialogResult result)
	{
		if (OnComplete != null)
		{
			OnComplete(result);
		}
	}
}
