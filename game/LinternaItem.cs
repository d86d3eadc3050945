/*
 * Using this switches PlayerControls to linterna mode when puedeCambiar allows it, returns false
 * either way, and supplies its own use and pickup sounds.
 */
using UnityEngine;

public class LinternaItem : Item
{
	public AudioClip audioPick;
	public AudioClip audioUseItem;

	public override bool Use()
	{
		PlayerControls playercontrols = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControls>();
		
		if (playercontrols.puedeCambiar)
			playercontrols.current = PlayerControls.Current.linterna;


		return false;
	}

	public override AudioClip GetAudio() 
	{
		return audioUseItem;
	}

	public override AudioClip GetAudioPick() 
	{
		return audioPick;
	}
}
