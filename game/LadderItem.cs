/*
 * Item subclass whose only change is returning its own assigned pickup sound.
 */
using UnityEngine;

public class LadderItem : Item
{
	public AudioClip audioPick;

	public override AudioClip GetAudioPick() 
	{
		return audioPick;
	}
}
