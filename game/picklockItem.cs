/*
 * Item that only supplies its pickup sound; all other behaviour comes from Item.
 */
using UnityEngine;

public class picklockItem : Item
{
	public AudioClip audioPick;

	public override AudioClip GetAudioPick(){
		return audioPick;
	}
}
