/*
 * Throwable item that spawns the assigned prefab one unit in front of the main camera and pushes
 * it with an impulse. It then enables the ThrownBengala script on the new object and broadcasts a
 * usedBengala message.
 */
using UnityEngine;

public class BengalaItem : Item
{
    private GameObject player;
    [SerializeField]
    private GameObject prefabToInstantiate;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("MainCamera");
    }

    public override bool Use()
    {
        GameObject newProjectile = (GameObject)Instantiate(prefabToInstantiate, player.transform.position + player.transform.forward, prefabToInstantiate.transform.rotation);
        // The force is applied at the world point up × 900 rather than at the projectile's centre,
        // so besides the forward push of 50 the object also picks up spin.
        newProjectile.rigidbody.AddForceAtPosition(player.transform.forward * 50, newProjectile.transform.up * 900, ForceMode.Impulse);
        newProjectile.GetComponent<ThrownBengala>().enabled = true;
        // A failed broadcast is only logged, so Use still returns true.
        try
        {
            Messenger.Broadcast("usedBengala");
        }
        catch (Messenger.BroadcastException ex)
        {
            Debug.Log(ex.Message);
        }
        return true;
    }
}
