// Stand-in for DOTween (DG.Tweening): the DOTween static class, the Ease and LoopType enums and TweenCallback.
namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Linear,
		OutQuad,
		InOutQuad,
		InCirc,
		OutCirc
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public static class DOTween
	{
		// DOTween's own default ease for new tweens.
		internal static Ease defaultEaseType = Ease.OutQuad;

		/// <summary>
		/// Reserves room for that many tweens; more still work (the pools grow as DOTween's do).
		/// </summary>
		public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
		{
			TweenManager.SetCapacity(tweenersCapacity + sequencesCapacity);
		}
	}
}
