/*
 * Plays a scripted knock-out sequence. Entering the trigger starts a countdown; after it the
 * player loses control, black bars close over the screen and it fades. The player is then dragged
 * along a path, placed on a chair, and must shake the mouse hard to break free. Each frame picks
 * the phase by comparing the remaining time, efectoGolpeNucaTime minus Time.time, with tiempo1,
 * tiempo2 and tiempo3, so phases only run in order when tiempoTotal > tiempo1 > tiempo2 > tiempo3.
 * When the rope breaks, control, hands, inventory use and the chair colliders are restored.
 */
using UnityEngine;

public class TriggerEventoGolpeCabeza : MonoBehaviour {
    /// <summary>
    /// activado blocks re-entry once started, delayActivado marks a pending start, and transportado
    /// marks that the drag teleport has run, so the chair placement later happens once.
    /// </summary>
    private bool efectoGolpeNuca, activado, transportado, delayActivado;
    public float tiempoTotal = 25, tiempo1 = 20, tiempo2 = 15, tiempo3 = 10, delay;
    private float efectoGolpeNucaTime;
    public Texture cortinillaOscuro;
    /// <summary>
    /// Height in pixels that each black bar covers from its screen edge; 0 leaves both bars off
    /// screen.
    /// </summary>
    private float cortinillaPosicion;
    public Vector3 posicionEmpiezaArrastrar, velocidadArrastrar;
    public float rotacionCamara;
    public GameObject trigger2;
    private AudioSource source;
    public AudioClip pitido;
    public Vector3 posicionSilla;
    public GameObject silla;
    private GameObject manos;
    public GameObject triggerEliminar;
    public bool GUISacarCuerda;
    public Texture2D raton, raton2;

    /// <summary>
    /// Earliest time the next mouse shake counts, giving a 0.4 second cooldown.
    /// </summary>
    private float tiempoSacarCuerda;

    private AudioSource sourceCuerda;
    public AudioClip cuerdaForcejeo, cuerdaRomper;
    void OnTriggerEnter(Collider other)
    {
        if (activado)
            return;

        if (other.tag == "Player")
        {
            // The rope sound source is added to the chair here, before the sequence can start, so
            // Update can use it without a null check.
            if (sourceCuerda == null)
                sourceCuerda = silla.gameObject.AddComponent<AudioSource>();
            sourceCuerda.clip = cuerdaForcejeo;
            if (!delayActivado)
            {
                delayActivado = true;
                // Turns the inspector delay into an absolute time; for example, delay 2 entered at
                // t=30 starts the sequence at t=32.
                delay += Time.time;
            }
        }
    }

    void Update()
    {
        if (delayActivado)
            if (Time.time > delay)
            {
                triggerEliminar.SetActive(false);
                activado = true;
                efectoGolpeNuca = true;
                efectoGolpeNucaTime = Time.time + tiempoTotal;
                manos = GameObject.Find("Manos_Protagonista_Animaciones");
                delayActivado = false;
            }
        // Phases are not advanced while paused; Time.time also stands still under timeScale 0, so
        // the timeline does not jump.
        if (Time.timeScale == 0)
            return;
        
        if (efectoGolpeNuca)
        {
            // First phase, the opening tiempoTotal - tiempo1 seconds (5 with defaults): the blow
            // and the fall.
            if (efectoGolpeNucaTime - Time.time > tiempo1)
            {
                Camera.main.transform.parent.GetComponent<MouseLook>().controlCamara = 0;
                Camera.main.transform.GetComponent<MouseLook>().controlCamara = 0;
                Camera.main.transform.parent.GetComponent<CharacterMotor>().canControl = false;
                Camera.main.transform.parent.GetComponent<CharacterMotor>().jumping.enabled = false;
                Camera.main.transform.parent.GetComponent<FootstepSound>().enabled = false;
                // After the first half second the bars close 25 pixels per frame and stop at
                // exactly 650, a multiple of 25.
                if (efectoGolpeNucaTime - Time.time < tiempoTotal - 0.5f)
                    if (cortinillaPosicion < 650)
                    cortinillaPosicion += 25;
                if (efectoGolpeNucaTime - Time.time < tiempoTotal - 0.3f)
                    Camera.main.transform.GetComponent<CameraFade>().StartFade(Color.black, 1.0f);
                Camera.main.transform.parent.GetComponent<PlayerControls>().anim["Guardar_Linterna"].speed = 0.8f;
                Camera.main.transform.parent.GetComponent<PlayerControls>().anim.Play("Guardar_Linterna");
                Camera.main.GetComponent<MotionBlur>().enabled = true;
                Camera.main.GetComponent<Breathing>().respiracion = 10;
                Camera.main.GetComponent<Breathing>().cansancio = 10;
                GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().activate = false;
                GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().canOpen = false;
                GameObject.FindGameObjectWithTag("scripts").GetComponent<inventarioRapido>().canUse = false;
                // The bracket is elapsed time minus 0.2, and it is subtracted every frame. So
                // rotationY rises slightly for 0.2 seconds, then falls ever faster.
                Camera.main.transform.GetComponent<MouseLook>().rotationY -= (Time.time + (tiempoTotal - 0.2f) - efectoGolpeNucaTime) * 20;
                float tiempoTranscurrido = (tiempoTotal - (efectoGolpeNucaTime - Time.time));
                // Grows linearly with elapsed time; with defaults it reaches 7.5 at the end of the
                // phase.
                Camera.main.GetComponent<MotionBlur>().blurAmount = (tiempoTranscurrido) * 1.5f;
            }
            else if (efectoGolpeNucaTime - Time.time > tiempo2)
            {
                // Second phase, the drag: setup runs once, then the player and this trigger's
                // first child move by velocidadArrastrar every frame.
                if (!transportado)
                {
                    transportado = true;
                    Camera.main.transform.parent.position = posicionEmpiezaArrastrar;
                    Camera.main.GetComponent<MotionBlur>().blurAmount = 0.7f;
                    Camera.main.GetComponent<MouseLook>().rotationY = rotacionCamara;
                    // Lower pitch limit is raised to 40 for the drag and set back to -80 on the
                    // chair.
                    Camera.main.transform.GetComponent<MouseLook>().minimumY = 40;
                    manos.SetActive(false);
                    trigger2.SetActive(true);
                }
                // Always true in this branch, since the remaining time is at most tiempo1 here;
                // the fade to clear starts as the phase begins.
                if (efectoGolpeNucaTime - Time.time < tiempo1 + 0.5f)
                    Camera.main.transform.GetComponent<CameraFade>().StartFade(Color.clear, 1.0f);
                if(cortinillaPosicion > 0)
                cortinillaPosicion -= 5;

                Camera.main.transform.parent.position += velocidadArrastrar;
                transform.GetChild(0).position += velocidadArrastrar;
                // Runs from 0 to (tiempo1 - tiempo2)/8, which is 0.625 with defaults. So
                // saturation2 rises from -1 to -0.375 and bloomIntensity2 drops from 2 to 0.75.
                float progreso = (tiempo1 - (efectoGolpeNucaTime - Time.time)) / 8;
                Camera.main.GetComponent<ColorCorrectionCurves>().saturation2 = progreso - 1;
                Camera.main.GetComponent<Bloom>().bloomIntensity2 = 2 - progreso * 2;
            }
            else if (efectoGolpeNucaTime - Time.time > tiempo3)
            {
                // Third phase: after half a second the screen fades to black again, and the bars
                // close 10 pixels per frame up to 700 while the drag continues.
                if (efectoGolpeNucaTime - Time.time < tiempo2 - 0.5f)
                    Camera.main.transform.GetComponent<CameraFade>().StartFade(Color.black, 1.0f);
                
                if (cortinillaPosicion < 700)
                    cortinillaPosicion += 10;

                Camera.main.transform.parent.position += velocidadArrastrar;
                transform.GetChild(0).position += velocidadArrastrar;
            }
            else
            {
                // Last phase: counts down from tiempo3 and then goes negative, since only breaking
                // the rope ends the effect.
                float tiempoRestante = (efectoGolpeNucaTime - Time.time);
                Camera.main.transform.parent.GetComponent<CharacterController>().height = 1.6f;
                if (source == null)
                {
                    source = silla.AddComponent<AudioSource>();
                    source.volume = 0.1f;
                    source.dopplerLevel = 0;
                    source.PlayOneShot(pitido);
                }
                // transportado is still true from the drag, so the player is seated on the chair
                // exactly once.
                if (transportado)
                {
                    transportado = false;
                    Camera.main.transform.parent.position = posicionSilla;
                    Camera.main.transform.parent.rotation = silla.transform.rotation;
                    Camera.main.transform.GetComponent<MouseLook>().minimumY = -80;
                }

                // These limits are fixed seconds of remaining time, not tied to tiempo3. The bars
                // open between 10 and 6 seconds left, and the fade to clear starts in the first
                // second below 10.
                if (tiempoRestante > 6 && tiempoRestante < 10 && cortinillaPosicion > 0)
                    cortinillaPosicion -= 5;
                if (tiempoRestante > 9 && tiempoRestante < 10)
                    Camera.main.transform.GetComponent<CameraFade>().StartFade(Color.clear, 1.0f);
                // Blur falls from 1 to 0 as the remaining time runs out.
                if (tiempoRestante > 0)
                    Camera.main.GetComponent<MotionBlur>().blurAmount = (tiempoRestante / 10);
                // Prompt appears once the remaining time is below -5. Shakes already count from
                // the start of this phase, before the prompt shows.
                if (Time.time - efectoGolpeNucaTime > 5)
                    GUISacarCuerda = true;
                if (Mathf.Abs(Input.GetAxis("Mouse X")) > 4f)
                    if (tiempoSacarCuerda < Time.time)
                    {
                        // Each counted shake lowers the first TriggerGirarCamara's rotSpeed by
                        // one, and the first shake after it is no longer above zero breaks the
                        // rope. For example, rotSpeed 3 takes four shakes spanning at least 1.2
                        // seconds.
                        if (silla.GetComponentsInChildren<TriggerGirarCamara>()[0].rotSpeed > 0)
                        {
                            tiempoSacarCuerda = Time.time + 0.4f;
                            silla.GetComponentsInChildren<TriggerGirarCamara>()[0].rotSpeed--;
                            // The struggle clip restarts only after it finishes, so rapid shakes
                            // do not cut it off.
                            if (!sourceCuerda.isPlaying)
                            {
                                sourceCuerda.volume = Random.Range(0.5f, 1f);
                                sourceCuerda.pitch = Random.Range(0.8f, 1.2f);
                                sourceCuerda.Play();
                            }

                        }
                        else
                        {
                            // Breaking the rope plays the break clip and undoes the control,
                            // hands, footstep, jump and inventory locks from the first phase.
                            sourceCuerda.Stop();
                            sourceCuerda.volume = 0.5f;
                            sourceCuerda.clip = cuerdaRomper;
                            sourceCuerda.Play();
                            Camera.main.GetComponent<MouseLook>().controlCamara = 1;
                            Camera.main.transform.parent.GetComponent<MouseLook>().controlCamara = 1;
                            Camera.main.transform.parent.GetComponent<CharacterMotor>().canControl = true;
                            manos.SetActive(true);
                            Camera.main.transform.parent.GetComponent<PlayerControls>().anim.Play("Sacar_Linterna");
                            Camera.main.transform.parent.GetComponent<FootstepSound>().enabled = true;
                            Camera.main.transform.parent.GetComponent<CharacterMotor>().jumping.enabled = true;
                            foreach (BoxCollider q in silla.GetComponentsInChildren<BoxCollider>())
                            {
                                q.enabled = true;
                            }
                            // Clearing this stops all phase logic and the bars drawn in OnGUI.
                            efectoGolpeNuca = false;
                            GUISacarCuerda = false;
                            silla.GetComponentsInChildren<TriggerGirarCamara>()[0].Acabar();
                            GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().canOpen = true;
                            GameObject.FindGameObjectWithTag("scripts").GetComponent<inventarioRapido>().canUse = true;
                        }
                    }
            }
        }
    }

    void OnGUI()
    {
        GUI.depth = 0;
        if (efectoGolpeNuca)
        {
            // Each bar is 846 pixels tall. One starts cortinillaPosicion above the bottom edge and
            // the other ends cortinillaPosicion below the top, so each covers that many pixels.
            GUI.DrawTexture(new Rect(0, (Screen.height - cortinillaPosicion), Screen.width, 846), cortinillaOscuro);
            GUI.DrawTexture(new Rect(0, 0 + cortinillaPosicion - 846, Screen.width, 846), cortinillaOscuro);
        }
        if (GUISacarCuerda)
            if (efectoGolpeNucaTime - Time.time < tiempoTotal)
            {
                // Parity of the rounded Time.time*3 flips every third of a second, alternating the
                // two mouse images centred 140 pixels from the top.
                if (Mathf.Round(Time.time * 3) % 2 == 0)
                {
                    GUI.DrawTexture(new Rect((Screen.width - raton.width) / 2, 140, raton.width, raton.height), raton);
                }
                else
                {
                    GUI.DrawTexture(new Rect((Screen.width - raton2.width) / 2, 140, raton2.width, raton2.height), raton2);
                }
            }
    }

}
