/*
 * Damages the player on entering the trigger through the Player component on the MainCamera-tagged
 * object, then plays a sound; delayDamage sets the cooldown between hits.
 */
using UnityEngine;

public class Trigger_Damage : Triggers {
    public int damage = 1;
    public float delayDamage = 1;
    private float timeHit;
    public Vector3 empujarDireccion;
    public Efect efecto;
    private AudioSource source;
    public AudioClip ruidoAlHacerDano;

    public enum Efect : int {
        Ninguno,
        DanoNormal,
        Electricidad
    }

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
        source.loop = false;
        source.dopplerLevel = 0;
    }

    void OnTriggerEnter (Collider other) {
        // Only entries count, so staying inside deals no further damage.
        if (other.transform.tag == "Player")
        {
            if (Time.time > timeHit) {
                // The effect is passed as its enum number: 0 Ninguno, 1 DanoNormal, 2
                // Electricidad.
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Player>().Damage(damage, empujarDireccion, (int)efecto, true);
                timeHit = Time.time + delayDamage;
                source.PlayOneShot(ruidoAlHacerDano);
            }
                
        }
    }
}
