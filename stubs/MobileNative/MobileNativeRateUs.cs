// Stand-in for Mobile Native Pop Ups (Stan's Assets): the native rate-us dialog; Rate opens the store page.
using System;
using UnityEngine;

public class MobileNativeRateUs
{
	public Action<MNDialogResult> OnComplete;

	private string title;
	private string message;
	private string yes;
	private string later;
	private string no;
	private string androidAppUrl = string.Empty;
	private string appleId = string.Empty;

	public MobileNativeRateUs(string title, string message, string yes, string later, string no)
	{
		this.title = title;
		this.message = message;
		this.yes = yes;
		this.later = later;
		this.no = no;
	}

	public void SetAndroidAppUrl(string url)
	{
		androidAppUrl = url;
	}

	public void SetAppleId(string id)
	{
		appleId = id;
	}

	public void Start()
	{
		// Start prints the pop-up and holds it in NativePopUps until NativePopUps.Answer; the real
		// asset opens a native device dialog.
		NativePopUps.Show("rate us", title, message, new[] { yes, later, no },
			new[] { MNDialogResult.RATED, MNDialogResult.REMIND, MNDialogResult.DECLINED }, Close);
	}

	private void Close(MNDialogResult result)
	{
		if (result == MNDialogResult.RATED)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Application.OpenURL(appleId);
			}
			else if (!string.IsNullOrEmpty(androidAppUrl))
			{
				Application.OpenURL(androidAppUrl);
			}
		}
		if (OnComplete != null)
		{
			OnComplete(result);
		}
	}
}
