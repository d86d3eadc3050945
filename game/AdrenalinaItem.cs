/*
 * Using this item finds the object tagged Player, calls setAdrenalina on the Player component in
 * its children, and always reports success.
 */
using UnityEngine;

public class AdrenalinaItem : Item
{
    protected int hp_restore_amount = 1;

    public override bool Use()
	{
        GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Player>().setAdrenalina();
        return true;
	}
}
