using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Drives another player's tank from the server's reports: it glides to the reported position and
/// turn, and shows the reported health, experience, protection, name, stars and body.
/// </summary>
public class MultiplayerEnemyMovement : MonoBehaviour
{
	[Header("REFERENCES")]
	public AllReferencesManager referencesManager;
	[Header("VALUES")]
	public float followSpeed = 10f;
	[Header("UI")]
	public TextMeshPro infoText;
	public string displayName { get; set; }

	private bool hasTarget;
	private Vector3 targetPosition;
	private Quaternion targetRotation = Quaternion.identity;
	private DOTweenAnimation tweenDamage;

	void Awake()
	{
		// Found here rather than in Start, because the first reports arrive right after Instantiate.
		tweenDamage = transform.Find("Mesh").Find("BodyTop").GetComponent<DOTweenAnimation>();
	}

	/// <summary>
	/// A respawned tank stays where it was put until the next report, instead of gliding back to
	/// where it died.
	/// </summary>
	void OnEnable()
	{
		hasTarget = false;
	}

	void Update()
	{
		if (!hasTarget)
		{
			return;
		}
		// Reports come about every 0.1 s; the tank closes most of the gap in that time.
		referencesManager.thisTr.position = Vector3.Lerp(referencesManager.thisTr.position, targetPosition, followSpeed * Time.deltaTime);
		referencesManager.rotateTr.rotation = Quaternion.Slerp(referencesManager.rotateTr.rotation, targetRotation, followSpeed * Time.deltaTime);
	}

	/// <summary>
	/// The first report: the tank starts where the server has it.
	/// </summary>
	public void NextUpdate(Vector3 position, Vector3 rotation, float healthPercent, int exp, bool isProtected)
	{
		referencesManager.thisTr.position = position;
		referencesManager.rotateTr.rotation = Quaternion.Euler(rotation);
		NextUpdate_Position(position, rotation);
		NextUpdate_Info(healthPercent, exp, isProtected);
	}

	public void NextUpdate_Position(Vector3 position, Vector3 rotation)
	{
		hasTarget = true;
		targetPosition = position;
		targetRotation = Quaternion.Euler(rotation);
	}

	public void NextUpdate_Info(float healthPercent, int exp, bool isProtected)
	{
		Vector3 barScale = referencesManager.statsManager.healthBarEnemy.localScale;
		referencesManager.statsManager.healthBarEnemy.localScale = new Vector3(healthPercent, barScale.y, barScale.z);

		referencesManager.upgradeManager.SetExp(exp);
		SetInfoText();

		if (isProtected && !referencesManager.protection_Manager.isProtected)
		{
			referencesManager.protection_Manager.StartProtection();
		}
		else if (!isProtected && referencesManager.protection_Manager.isProtected)
		{
			referencesManager.protection_Manager.StopProtection();
		}
	}

	/// <summary>
	/// Shows only the named body, as the local player's is chosen; an unknown name keeps the current
	/// body.
	/// </summary>
	public void SetSelectedBody(string bodyName)
	{
		Transform bodies = transform.Find("Mesh").Find("Bodies");
		Transform body = bodies.Find(bodyName);
		if (body == null)
		{
			return;
		}
		foreach (Transform child in bodies.GetComponentsInChildren<Transform>(true))
		{
			child.gameObject.SetActive(child == bodies);
		}
		foreach (Transform child in body.GetComponentsInChildren<Transform>(true))
		{
			child.gameObject.SetActive(true);
		}
		referencesManager.SetRotationType(referencesManager.mpUi_Manager.playerPrefs_Players.ReturnRotateType(bodyName), body);
		referencesManager.InitiazeTransforms();
	}

	public void SetName(string name)
	{
		displayName = name;
		SetInfoText();
	}

	/// <summary>
	/// One star object shows the count, as StatsManager shows the player's.
	/// </summary>
	public void SetStars(int stars)
	{
		referencesManager.statsManager.stars = stars;
		referencesManager.statsManager.star1.SetActive(stars == 1);
		referencesManager.statsManager.star2.SetActive(stars == 2);
		referencesManager.statsManager.star3.SetActive(stars == 3);
	}

	/// <summary>
	/// Hidden until the server reports the respawn, which activates the object again.
	/// </summary>
	public void Die()
	{
		if (referencesManager.visibilityManager.isVisible)
		{
			referencesManager.audio_Manager.Lose();
			referencesManager.particles_Manager.PlayLoseParticle(referencesManager.thisTr.position);
		}
		referencesManager.mobGeneratingManager_Multiplayer.StopShooting();
		gameObject.SetActive(false);
	}

	public void DamageTween()
	{
		tweenDamage.DORestart();
	}

	private void SetInfoText()
	{
		infoText.text = displayName + " (" + PrettyScore.BeautifyScore(referencesManager.upgradeManager.exp) + ")";
	}
}
