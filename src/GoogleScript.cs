/*
 * Collects five achievement identifiers and one leaderboard identifier as string constants, so
 * each ID is written in one place.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class GoogleScript {
	public const string achievement_5									= "YOUR_ACHIEVEMENT_5_ID";
	public const string leaderboard_score								= "YOUR_LEADERBOARD_SCORE_ID";
	public const string achievement_1									= "YOUR_ACHIEVEMENT_1_ID";
	public const string achievement_2									= "YOUR_ACHIEVEMENT_2_ID";
	public const string achievement_3									= "YOUR_ACHIEVEMENT_3_ID";
	public const string achievement_4									= "YOUR_ACHIEVEMENT_4_ID";
}
