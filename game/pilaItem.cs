/*
 * Using the battery passes tiempoExtra (300 by default) to the player's setPila and returns
 * whether that call succeeded.
 */
using UnityEngine;

public class pilaItem : Item
{
	public AudioClip audioPick;
	public int tiempoExtra=300;

	public override bool Use(){
		Player player = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Player>();
		return player.setPila(tiempoExtra);
	}

	public override AudioClip GetAudioPick(){
		return audioPick;
	}
}
