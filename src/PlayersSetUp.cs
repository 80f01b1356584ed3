using UnityEngine;

/// <summary>
/// One skin of the shop. A class, not a struct, so a shop button's captured entry and the
/// catalogue's entry are the same object.
/// </summary>
[System.Serializable]
public class PlayersSetUp
{
	/// <summary>
	/// "locked" or "unlocked". The inspector value is the first-run status; the saved one replaces it.
	/// </summary>
	public string status = "locked";
	/// <summary>
	/// The PlayerPrefs key of the skin and the name of its body under "Mesh/Bodies".
	/// </summary>
	public string columnName;
	public Sprite shopSprite;
	public int price;
	public RotateType rotateType;
}
