// Stand-in for Mobile Native Pop Ups (Stan's Assets): the button a native pop-up was closed with.
public enum MNDialogResult
{
	RATED,
	REMIND,
	DECLINED,
	CLOSED,
	YES,
	NO
}
