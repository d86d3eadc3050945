/*
 * Plays a timed scare after the player enters once. Objects are pushed one by one and locker doors
 * open in sequence. After tiempoDuracionEfecto seconds (D) a camera effect ramps up, the screen
 * fades white and the scene is reset. Start stores each object's position and rotation so the
 * reset can restore them. Update works from seconds since entry: pushes and doors run while
 * activado holds, and the ramp runs from D to D+2. From D+3, objects and doors are restored and
 * the screen fades clear until indiceEfecto has fallen to zero.
 */
using UnityEngine;

public class TriggerPasilloLvl2 : Triggers {
    bool activado, usado, acabado, activarEfectoPremonicion;
    float tiempoEmpezado;
    public float delayMoverObjetos = 1;
    public GameObject[] objetos;
    /// <summary>
    /// Room for 100 objects; objetos is copied into these by index in Start and read back in the
    /// reset.
    /// </summary>
    Vector3[] posicionObjetos = new Vector3[100];
    Quaternion[] rotacionObjetos = new Quaternion[100];
    public Vector3[] velocidadObjeto;
    [Tooltip("Tiempo de espera entre salto y salto de objeto")]
    public float[] tiempoEntreSaltos;
    int objetoSaltado;

    [Space(10)]
    public GameObject[] puertaTaquilla;
    public float[] velocidadPuertaTaquilla;
    public float delayAbrirTaquillas;
    public float[] tiempoEntreTaquillas;
    int puertaAbierta;

    [Space(10)]
    public float tiempoDuracionEfecto = 10;
    float indiceEfecto = 0.01f;


    void Start()
    {
        int indice = 0;

        foreach (GameObject objeto in objetos)
        {
            try
        {
            posicionObjetos[indice] = objeto.transform.position;
            } catch
            {
                print("Hay un problema con el objeto" + objeto.name);
            }
            rotacionObjetos[indice] = objeto.transform.rotation;
            indice++;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (usado)
            return;

        if (other.tag == "Player")
        {
            activado = true;
            tiempoEmpezado = Time.time;
            usado = true;
        }
    }

    void Update()
    {
        if (activarEfectoPremonicion)
        {
            if (activado)
            {
                // Rises from 0 at D to 2 at D+2. Afterwards it falls by one per second, reaching
                // zero about two seconds after activado turns off.
                indiceEfecto = (Time.time - tiempoEmpezado - tiempoDuracionEfecto);
            }
            else
            {
                indiceEfecto -= Time.deltaTime;
            }
            Camera.main.GetComponent<BloomAndLensFlares>().bloomIntensity2 = indiceEfecto * 20;
            // Saturation hits its floor of -1 once the index is 0.5, a quarter of the way through
            // the ramp.
            Camera.main.GetComponent<ColorCorrectionCurves>().saturation2 = Mathf.Clamp(-indiceEfecto * 2, -1, 0);

            if (activado)
            {
                Camera.main.GetComponent<ContrastEnhance>().enabled = true;
            }
            else
            {
                Camera.main.GetComponent<ContrastEnhance>().enabled = false;
            }

            Camera.main.GetComponent<ContrastEnhance>().intensity2 = indiceEfecto;
            Camera.main.GetComponent<Bloom>().bloomIntensity = 0.5f + indiceEfecto * 20;
        }

        if (acabado)
            return;

        if (activado)
        {
            // At D+2 the fade to white starts and activado turns off, which also cancels any
            // pushes or doors not yet due.
            if (tiempoEmpezado + tiempoDuracionEfecto + 2 < Time.time)
            {
                Camera.main.GetComponent<CameraFade>().StartFade(Color.white, 1.0f);
                activado = false;
            }
            else if (tiempoEmpezado + tiempoDuracionEfecto < Time.time)
            {
                activarEfectoPremonicion = true;
            }

            // At most one object and one door start per frame, in array order;
            // tiempoEntreTaquillas needs one entry per door.
            if (objetoSaltado < objetos.Length)
                if (tiempoEmpezado + tiempoEntreSaltos[objetoSaltado] + delayMoverObjetos <= Time.time)
                {
                    objetos[objetoSaltado].rigidbody.AddForce(velocidadObjeto[objetoSaltado]);
                    objetoSaltado++;
                }
            if(puertaAbierta<puertaTaquilla.Length)
                if (tiempoEmpezado + tiempoEntreTaquillas[puertaAbierta] + delayAbrirTaquillas <= Time.time)
                {
                    puertaTaquilla[puertaAbierta].GetComponent<ArmarioPuerta>().velocidadAbrir = velocidadPuertaTaquilla[puertaAbierta];
                    puertaTaquilla[puertaAbierta].GetComponent<ArmarioPuerta>().Interact();
                    puertaAbierta++;
                }
           
        } else if(usado)
        {
            // From D+3 the restore repeats every frame until the effect index reaches zero,
            // holding objects in place until then.
            if(tiempoEmpezado + tiempoDuracionEfecto + 3 < Time.time)
            {
                int indice = 0;
                foreach (GameObject objeto in objetos)
                {
                    objeto.transform.position = posicionObjetos[indice];
                    objeto.transform.rotation = rotacionObjetos[indice];
                    indice++;
                }
                foreach (GameObject puerta in puertaTaquilla) {

                     // Closes each locker door by setting its local rotation back to identity.
                     puerta.transform.localRotation = Quaternion.identity;
                }
                Camera.main.GetComponent<CameraFade>().StartFade(Color.clear, 1.0f);
                if(indiceEfecto <= 0)
                {
                    activarEfectoPremonicion = false;
                    acabado = true;
                }
            }
            
        }
    }

    void OnDrawGizmos()
    {
        foreach (GameObject objeto in objetos) {
            Gizmos.DrawIcon(objeto.transform.position, "cosa");
        }
    }

}
