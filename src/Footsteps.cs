/*
 * Plays a footstep clip on the player when asked, but only while the player is alive, moving and
 * settled on the ground. Start must run first: it caches the player's components and adds the
 * AudioSource that FootstepSfx plays through.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour
{
	AudioSource aSource;
	public AudioClip footStepClip;
	FPSPlayer FPSPlayerComponent;
	FPSRigidBodyWalker FPSWalkerComponent;
	InputControl InputComponent;
	[HideInInspector]
	public GameObject playerObj;
	readonly float volumeAmt = 1.0f;

	[Tooltip("Volume of default footstep sounds.")]
	public float defaultStepVol = 1.0f;


// Initialization.
	
	void Start ()
	{
		playerObj = Camera.main.transform.GetComponent<CameraControl>().playerObj;
		FPSWalkerComponent = playerObj.GetComponent<FPSRigidBodyWalker>();
		FPSPlayerComponent = playerObj.GetComponent<FPSPlayer>();
		InputComponent = playerObj.GetComponent<InputControl>();
		aSource = playerObj.AddComponent<AudioSource>();
		// A blend of 0 makes the source fully 2D, so steps sound the same wherever the player
		// stands.
		aSource.spatialBlend = 0;
		aSource.playOnAwake = false;
	}


// Plays a footstep sfx when the player is alive, moving and grounded.
	
	public void FootstepSfx ()
	{
		if (FPSPlayerComponent.hitPoints > 1)
		{
			if (InputComponent.moveX != 0 || InputComponent.moveY != 0)
			{
				// Skips steps right after landing: with landStartTime 5.0, a call at 5.2 is silent
				// and one at 5.4 plays.
				if (FPSWalkerComponent.grounded && FPSWalkerComponent.landStartTime + 0.3f < Time.time)
				{
					if (footStepClip)
                    {
							aSource.clip = footStepClip;
							aSource.volume = volumeAmt * defaultStepVol;
							aSource.Play();
					}

				}
			}
		}
	}

}
