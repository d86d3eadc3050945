/*
 * Acts on one PuertaVieja door once, when the player first enters. After delay it calls Interact
 * with sonarPuerta and fuerzaAbrir, optionally retagging the door first. After
 * tiempoDesBloquearPuerta it can lock the door. With desbloquearPuerta set, it only unlocks the
 * door after that time and never calls Interact.
 */
using UnityEngine;

public class TriggerPuerta : Triggers {
    private bool usado, activado;
    [HideIfSet("desbloquearPuerta")]
    public float delay;
    public GameObject puerta;
    [HideIfSet("desbloquearPuerta")]
    public bool sonarPuerta,bloquearPuerta;
    public bool desbloquearPuerta;
    public float tiempoDesBloquearPuerta = 2;
    private float tiempoActivado;
    public float fuerzaAbrir = 2.2f;
    public bool desactivarInteractuar, activarInteractuar;

    private void OnTriggerEnter(Collider other)
    {
        if (!usado)
        {
            if (other.transform.tag == "Player")
            {
                usado = true;
                activado = true;
                tiempoActivado = Time.time;
            }
        }
    }

    private void Update()
    {
        if (activado)
            if (Time.time > tiempoActivado + delay && !desbloquearPuerta)
            {
                if (desactivarInteractuar)
                {
                    puerta.tag = "Untagged";
                }
                if (activarInteractuar)
                {
                    // Runs after the untag, so with both flags set the door ends up tagged
                    // "puerta".
                    puerta.tag = "puerta";
                }
                puerta.GetComponent<PuertaVieja>().Interact(sonarPuerta,fuerzaAbrir);
                activado = false;
            }
        if (usado)
            if (bloquearPuerta && Time.time > tiempoActivado + tiempoDesBloquearPuerta && !desbloquearPuerta)
            {
                puerta.GetComponent<PuertaVieja>().locked = true;
                // Clearing the flag makes the lock apply once.
                bloquearPuerta = false;
            }
        if (usado)
            if (desbloquearPuerta && Time.time > tiempoActivado + tiempoDesBloquearPuerta)
            {
                puerta.GetComponent<PuertaVieja>().locked = false;
                // Clearing both flags makes the unlock happen once and keeps the Interact branch
                // from ever running.
                desbloquearPuerta = false;
                activado = false;
                
            }
    }

}
