/*
 * Moves a mob each LateUpdate toward either its owner's shooting target or its own scaled start
 * position. Each mob adds a fixed random offset to the target. Speed, target and turning mode come
 * from the single-player or multiplayer mob generator, chosen by
 * localReferencesManager.isOnlinePlayer. mob must be set, which the MobInfo constructor does,
 * before GetRealStartPosition runs.
 */
using UnityEngine;

public class MobMovement : MonoBehaviour {

	public AllReferencesManager localReferencesManager;
	private Vector3 randomOffset;
	private Vector3 end;
	private Vector3 dir;
	private Transform thisTr;
	private float speed;
	private float smooth = 0.1f;

	void Awake(){
		this.thisTr = GetComponent<Transform>();
		// The offset is chosen once per mob and spreads mobs around a shared target, within ±0.8
		// on x and ±0.9 on z.
		randomOffset = new Vector3(UnityEngine.Random.Range(-0.8f,0.8f),0,UnityEngine.Random.Range(-0.9f,0.9f));
	}

	void LateUpdate () {
		speed = GetSpeed();

		end = GetTarget ();
		dir = end - thisTr.localPosition;
			
		// Lerp covers speed*smooth*deltaTime of the remaining distance each frame. With speed 10
		// and deltaTime 0.02, t is 0.02, so each frame closes 2% of the gap. Movement stops once
		// the gap is smaller than that factor.
		if(Vector3.Distance(thisTr.localPosition, end) >= speed * smooth * Time.deltaTime)
			thisTr.localPosition = Vector3.Lerp(thisTr.localPosition, end,  speed * smooth * Time.deltaTime);

		if(!StopLookRotating()){
			// This guard avoids a zero look direction when the mob is already at its target.
			if(dir != Vector3.zero)
				thisTr.rotation = Quaternion.LookRotation(dir, Vector3.up);
		}
		else{
			// Instead of facing its heading, the mob spins 180 degrees per second around y.
			thisTr.rotation *= Quaternion.Euler(0, 180 * Time.deltaTime,0);
		}
	}

	private float GetSpeed(){
		if(!localReferencesManager.isOnlinePlayer){
			return localReferencesManager.mobGeneratingManager.speed;
		}
		else{
			return localReferencesManager.mobGeneratingManager_Multiplayer.speed;
		}
	}

	private Vector3 GetTarget(){
		if (!localReferencesManager.isOnlinePlayer) {
			if (localReferencesManager.mobGeneratingManager.isShooting) {
				return localReferencesManager.mobGeneratingManager.target + randomOffset;
			}
		} else {
			if (localReferencesManager.mobGeneratingManager_Multiplayer.isShooting) {
				return localReferencesManager.mobGeneratingManager_Multiplayer.target + randomOffset;
			}
		}
		// The mob returns to its start position whenever the generator is not shooting.
		return GetRealStartPosition();
	}

	private bool StopLookRotating(){
		if(!localReferencesManager.isOnlinePlayer){
			return localReferencesManager.mobGeneratingManager.stopLookRotating;
		}
		else{
			return localReferencesManager.mobGeneratingManager_Multiplayer.stopLookRotating;
		}
	}

	public Vector3 GetRealStartPosition(){
		// The start range is scaled by the owner's world x scale times 6. A range of (1,0,0) with
		// an owner scale of 0.5 gives (3,0,0).
		return mob.startPosRange * localReferencesManager.thisTr.lossyScale.x * 6;
	}

	public MobInfo mob {
		get;
		set;
	}
}
