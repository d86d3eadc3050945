/*
 * Equips the lighter. Use sets the player's PlayerControls.current to zippo when puedeCambiar
 * allows it, and it always returns false.
 */
using UnityEngine;

public class ZippoItem : Item
{
	public AudioClip audioPick;
	public AudioClip audioUseItem;

	public override bool Use(){
		PlayerControls player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControls>();
		if(player.puedeCambiar){
			player.current=PlayerControls.Current.zippo;
		}
		return false;
	}

	public override AudioClip GetAudio(){
		return audioUseItem;
	}
	public override AudioClip GetAudioPick(){
		return audioPick;
	}
}
