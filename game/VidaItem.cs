/*
 * Healing item. Use asks the Player component under the Player-tagged object to add
 * hp_restore_amount (1). It sets efectoJeringa and clears efectoDamage whatever the result, plays
 * the use sound only on success and returns that success.
 */
using UnityEngine;

public class VidaItem : Item
{
	public AudioClip audioPick;
	public AudioClip audioUseItem;

	protected int hp_restore_amount=1;

	public override bool Use(){
		Player player = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Player>();
		bool newVida=player.setVida(hp_restore_amount);
		player.efectoJeringa=true;
		player.efectoDamage=false;
		if (newVida) {
			audioGUI.Instance.playAudio (audioUseItem);
		}
		return newVida;
	}

	public override AudioClip GetAudio(){
		return audioUseItem;
	}
	public override AudioClip GetAudioPick(){
		return audioPick;
	}
}
