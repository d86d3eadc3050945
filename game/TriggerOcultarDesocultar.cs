/*
 * Shows or hides a list of objects once, after the player enters and a delay passes, by switching
 * their renderers according to accion. Objects tagged "linterna" also have their first child light
 * switched, but only while the player holds the flashlight.
 */
using UnityEngine;

public class TriggerOcultarDesocultar : Triggers {
    private bool activado, usado, acabado;

    [Header("Como el de desaparecer, pero solo oculta")]
    public GameObject[] objetos;
    private float tiempoDentro;
    public Accion accion;
    public float delay;

    public enum Accion : int {
        Aparecer,
        Desaparecer
    }

    private void OnTriggerEnter(Collider other)
    {
        if (usado)
            return;
        if (other.tag == "Player")
        {
            // Ends 0.1 seconds after the delay, so the total wait is delay + 0.1. For example,
            // delay 2 entered at t=5 gives delay 7 and tiempoDentro 7.1.
            tiempoDentro = Time.time + .1f + delay;
            delay += Time.time;
            usado = true;
            activado = true;
        }
    }

    void Update() {
        if (acabado)
            return;
        if (!activado)
            return;
        if (Time.time < delay)
            return;
        if (Time.time > tiempoDentro)
        {
            if (accion == Accion.Desaparecer)
            {
                foreach (GameObject goo in objetos)
                {
                    // With another item held, the light keeps its state while only the renderer
                    // changes.
                    if (Camera.main.transform.parent.GetComponent<PlayerControls>().current == PlayerControls.Current.linterna && goo.tag == "linterna")
                    {
                        goo.GetComponentsInChildren<Light>()[0].enabled = false;
                    }
                        
                    goo.GetComponent<Renderer>().enabled = false;
                }
            } else if (accion == Accion.Aparecer)
            {
                foreach (GameObject goo in objetos)
                {
                    if (Camera.main.transform.parent.GetComponent<PlayerControls>().current == PlayerControls.Current.linterna && goo.tag == "linterna")
                    {
                        goo.GetComponentsInChildren<Light>()[0].enabled = true;
                    }
                    goo.GetComponent<Renderer>().enabled = true;
                }
            }
            // acabado makes the change happen once.
            acabado = true;
            activado = false;
        }
    }
}
