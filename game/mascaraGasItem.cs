/*
 * Using it flips the activado flag of the main camera's mascaraGas component, then returns
 * whatever the base Use returns.
 */
using UnityEngine;

public class mascaraGasItem : Item
{
	public AudioClip audioPick;
	
	public override bool Use(){
		Camera.main.GetComponent<mascaraGas>().activado=!Camera.main.GetComponent<mascaraGas>().activado;
		return base.Use();
	}
	
	public override AudioClip GetAudioPick(){
		return audioPick;
	}
}
