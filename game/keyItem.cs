/*
 * Key item that reports through GetRoom which room it belongs to, 1 by default.
 */
using UnityEngine;

public class keyItem : Item
{
	public AudioClip audioPick;
	public int room=1;

	public override int GetRoom(){
		return room;
	}

	public override AudioClip GetAudioPick(){
		return audioPick;
	}
}
