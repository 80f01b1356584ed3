using System.Text;

/// <summary>
/// Collects the ad services' messages, one tagged line each. The callers already print them with
/// Debug.Log.
/// </summary>
public static class CustomDebugLog
{
	private static StringBuilder builder = new StringBuilder();

	public static void AppendBuilder(string tag, string message)
	{
		builder.Append("[").Append(tag).Append("] ").AppendLine(message);
	}
}
