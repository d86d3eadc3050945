/*
 * Once the player enters, turns the Humo smoke on after delay seconds and off again tiempoActivado
 * seconds later.
 */
using UnityEngine;

public class Trigger_Humo_Verde : Triggers {
    private bool usado, activado;
    public GameObject humo;
    public float delay;
    public float tiempoActivado;

    private void OnTriggerEnter(Collider other)
    {
        if (!usado)
        {
            if (other.tag == "Player")
            {
                usado = true;
                activado = true;
                // Delay becomes absolute; for example, delay 1 entered at t=4 with tiempoActivado
                // 3 gives smoke on after t=5 and off after t=8.
                delay += Time.time;
            }
        }
    }

    private void Update()
    {
        if (!activado)
            return;

        if (Time.time > delay)
        {
            humo.GetComponent<Humo>().activado = true;
        }

        if (Time.time > tiempoActivado + delay)
        {
            activado = false;
            humo.GetComponent<Humo>().activado = false;
        }
    }


}
