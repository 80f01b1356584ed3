/*
 * Holds a player's ID, display name and references manager, as given to the constructor.
 */
using UnityEngine;

public class PlayerInfo
{
	public int ID;
	public string displayName;
	public AllReferencesManager referencesManager;

	public PlayerInfo (int ID, string name, AllReferencesManager referencesManager){
		this.ID = ID;
		displayName = name;
		this.referencesManager = referencesManager;
	}
}
