/*
 * Runs a scripted walk down a corridor toward a door while the next scene loads in the background.
 * Start takes input away from the player and picks the controls image by language. Update then
 * pushes the player forward, slides the door halves apart, bobs the camera and drives several post
 * effects from the distance to the door. After two seconds the controls image appears and the load
 * begins. The new scene is activated once loading has reached 0.9 and the player is within 2 units
 * of the door.
 */
using UnityEngine;

public class PasilloOscuro : MonoBehaviour {

    private GameObject scripts;
    public Texture2D controles_es, controles_en;
    Texture2D controles;
    bool MostrarControles;
    float tiempoMostrarControles;
    public GameObject puertaIzquierda, puertaDerecha, puerta;
    public AnimationCurve curva;
    /// <summary>
    /// Static, so the pending load is shared by every instance; startLevel clears it so activation
    /// happens only once.
    /// </summary>
    public static AsyncOperation async = null;
    bool fade;
    bool cargarNivel;
    float indiceDistancia, distanciaPuerta;
    public void loadLevel()
    {
        async = Application.LoadLevelAsync("01_Crows_Eye_Planta_3");
        // While activation is held back, Unity stops progress at 0.9, which is why Update waits
        // for 0.9 rather than 1.
        async.allowSceneActivation = false;
    }


    public void startLevel()
    {
        async.allowSceneActivation = true;
        async = null;

    }
    void Start()
    {
        // Crouching, player and camera look, and pausing are switched off for the whole walk; this
        // class never turns them back on.
        scripts = GameObject.FindGameObjectWithTag("scripts");
        transform.GetComponent<CharacterMotor>().canControl = false;
        transform.GetComponent<MouseLook>().enabled = false;
        transform.GetComponent<Agacharse>().enabled = false;
        Camera.main.GetComponent<MouseLook>().enabled = false;
        scripts.GetComponent<PauseMenu>().canPause = false;
        if(Language.Instance.lang == Language.ChoosenLanguage.es)
        {
            controles = controles_es;
        } else
        {
            controles = controles_en;
        }
    }
    void Update()
    {
        tiempoMostrarControles += Time.deltaTime;
        // Past two seconds the image stays on each frame, and cargarNivel makes the load start
        // once.
        if (tiempoMostrarControles > 2)
        {
            MostrarControles = true;
            if (!cargarNivel)
            {
                loadLevel();
                cargarNivel = true;
            }
        }
        transform.GetComponent<CharacterMotor>().SetVelocity(Vector3.forward * 7);
        // Each frame the halves move 0.0025 units apart along x in opposite directions, a
        // per-frame rather than per-second rate.
        puertaIzquierda.transform.Translate(-Vector3.left / 400);
        puertaDerecha.transform.Translate(Vector3.left / 400);
        // Camera height is 0.65 plus 1.5 times the curve sampled at 3.5 times game time, giving a
        // walking bob.
        Camera.main.transform.localPosition = new Vector3(0, .65f + curva.Evaluate(Time.time * 3.5f) * 1.5f, 0);
        distanciaPuerta = Vector3.Distance(transform.position, puerta.transform.position);
        // Goes from 0 at 20 units or more to 0.8 at the door. For example, at 10 units it is 0.4,
        // which gives bloom 2 (the lower clamp), noise 0.8, saturation 0.72, contrast 2 (clamped),
        // Bloom 4 and threshold about 0.22.
        indiceDistancia = (Mathf.Clamp(20 - distanciaPuerta, 0, 100) / 25f);
        Camera.main.GetComponent<BloomAndLensFlares>().bloomIntensity = Mathf.Clamp(indiceDistancia * 2, 2, 10);
        Camera.main.GetComponent<NoiseAndGrain>().intensityMultiplier = Mathf.Clamp(indiceDistancia * 2 * 1, .25f, 1);
        Camera.main.GetComponent<ColorCorrectionCurves>().saturation = Mathf.Clamp(1.2f - indiceDistancia * 1.2f, 0, 1.2f);
        Camera.main.GetComponent<ContrastEnhance>().intensity = Mathf.Clamp(indiceDistancia * 10, 0, 2);
        Camera.main.GetComponent<Bloom>().bloomIntensity = Mathf.Clamp(indiceDistancia * 10, 1, 200);
        Camera.main.GetComponent<Bloom>().bloomThreshhold = Mathf.Clamp(.37f - indiceDistancia * .37f, -1, .37f);
        if (distanciaPuerta < 7 && !fade)
        {
            fade = true;
           
        }
        if (cargarNivel)
        {
            // async is null until loadLevel runs and again after startLevel, so this check also
            // stops a second activation.
            if (async != null && async.progress >= 0.9f && distanciaPuerta < 2)
            {
                startLevel();
            }
        }
    }

    void OnGUI()
    {
        if (MostrarControles)
        {
            GUI.Box(new Rect((Screen.width - controles.width) / 2, (Screen.height - controles.height) / 2, controles.width, controles.height), controles, GUIStyle.none);
        }
    }
}
