/// <summary>
/// Formats a score three ways: below 1000 it is rounded to a whole number, below a million it is
/// shown in thousands with one decimal and "k", and otherwise in millions with "m". For example,
/// 1234 gives "1.2k" and 2,340,000 gives "2.3m".
/// </summary>
public static class PrettyScore
	{
		public static string BeautifyScore(float score){
			if(score < 1000){
				return score.ToString("0") + string.Empty;
			}
			else if(score < 1000000){
				return (score/1000f).ToString("0.0") + "k";
			}
			
			else{
				return (score/1000000f).ToString("0.0") + "m";
			}
		}
	}
