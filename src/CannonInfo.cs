/*
 * Groups a cannon's root object with its canon and barrel transforms. The constructor records each
 * canon's starting local scale and its DOTweenAnimation component. canonScales and tweens are
 * parallel to canons by index, while barrels is stored as given. A null canons array throws when
 * its Length is read.
 */
using UnityEngine;
using DG.Tweening;

public class CannonInfo
{
	public GameObject parent;
	public Transform[] barrels;
	public Transform[] canons;
	public Vector3[] canonScales;
	public DOTweenAnimation[] tweens;

	public CannonInfo (GameObject parent, Transform[] canons, Transform[] barrels){
		this.parent = parent;
		this.barrels = barrels;
		this.canons = canons;

		canonScales = new Vector3[canons.Length];
		tweens = new DOTweenAnimation[canons.Length];

		for(int i=0; i<canons.Length; i++){
			canonScales[i] = canons[i].localScale;
			// This is null for any canon without a DOTweenAnimation component.
			tweens[i] = canons[i].GetComponent<DOTweenAnimation>();
		}
	}
}
