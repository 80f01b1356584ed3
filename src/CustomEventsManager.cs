/*
 * Sends named Unity Analytics custom events for rating, reward-video, share and online or offline
 * choices. Most events carry a small parameter dictionary, and nearly all of them include whether
 * the game is multiplayer. PopUpRatePanelState holds the strings passed as the state of the rate
 * pop-up event. The methods keep no state, so they can be called in any order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public static class PopUpRatePanelState{
	public static string YES = "YES";
	public static string NO = "NO";
	public static string LATER = "LATER";
}

public static class CustomEventsManager {



	public static void Send_RateGameOverButton(bool isMulti){
		Analytics.CustomEvent ("Rate_GameOverButton", new Dictionary<string, object>() {
			{ "isMulti", isMulti }
		});
	}

	/// <summary>
	/// The state is meant to be one of the PopUpRatePanelState strings, but any string is forwarded
	/// unchanged.
	/// </summary>
	public static void Send_RatePopUpPanel(string state, bool isMulti){
		Analytics.CustomEvent ("Rate_PopUpPanel", new Dictionary<string, object>() {
			{ "state", state },
			{ "isMulti",isMulti }
		});
	}

	public static void Send_VideoRevive(bool isMulti){
		Analytics.CustomEvent ("Video_Revive", new Dictionary<string, object>() {
			{ "isMulti", isMulti }
		});
	}

	/// <summary>
	/// The amount is sent as given, with no range check.
	/// </summary>
	public static void Send_VideoConsumables(int amount, bool isMulti){
		Analytics.CustomEvent ("Video_Consumables", new Dictionary<string, object>() {
			{ "amount", amount },
			{ "isMulti", isMulti }
		});
	}

	public static void Send_PopUpVideoRevive(bool accepted, bool isMulti){
		Analytics.CustomEvent ("PopUp_VideoRevive", new Dictionary<string, object>() {
			{ "accepted", accepted },
			{ "isMulti", isMulti }
		});
	}

	public static void Send_PopUpVideoConsumables(bool accepted, bool isMulti){
		Analytics.CustomEvent ("PopUp_VideoConsumables", new Dictionary<string, object>() {
			{ "accepted", accepted },
			{ "isMulti", isMulti }
		});
	}


	/// <summary>
	/// Sends only the event name, with no parameter dictionary.
	/// </summary>
	public static void Send_PlayOnline(){
		Analytics.CustomEvent("Send_PlayOnline");
	}

	public static void Send_PlayOffline(){
		Analytics.CustomEvent("Send_PlayOffline");
	}



	public static void Send_ShareGameOverButton(bool isMulti){
		Analytics.CustomEvent ("Send_ShareGameOverButton", new Dictionary<string, object>() {
			{ "isMulti", isMulti }
		});
	}


	/// <summary>
	/// The potion, coin and weapon values are fixed literals, not read from the game.
	/// </summary>
	public static void Test(){
		var levelFailedParams = new Dictionary<string, object>();
		levelFailedParams["potions"] = 5;
		levelFailedParams["coins"] = 100;
		levelFailedParams["activeWeapon"] = "Weapon_102";

		Analytics.CustomEvent("gameOver", levelFailedParams);
	}

}
