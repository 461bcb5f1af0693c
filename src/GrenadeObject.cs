/*
 * Carries a public fuse time for a grenade and has no behaviour of its own.
 */
using UnityEngine;

public class GrenadeObject : MonoBehaviour {

	[HideInInspector]
	public float fuseTimeAmt;
	WeaponBehavior WeaponBehaviorComponent;

}
