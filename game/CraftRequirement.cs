/*
 * Pairs an Item with the quantity of it that a recipe needs.
 */
using UnityEngine;

public class CraftRequirement : MonoBehaviour {
	
	public Item neededObject;	
	public int neededObjectQuantity;
}
