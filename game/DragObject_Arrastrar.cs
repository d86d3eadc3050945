/*
 * Slides a fixed object along one world axis while the player holds Fire2 and the main camera's
 * DragObject_Camera has this object in objectGrab. Update switches canMove on, and
 * dropObjectArrastrable on the camera is what switches it off again. While canMove is true, each
 * physics step aims at the screen-centre point at the camera's distance and drops the object if
 * that point is more than 0.8 away. It then takes a step whose length comes from curva, keeping
 * distanciaMovido within 0..distanciaLimite, or -distanciaLimite..0 when direccionNegativa is set.
 * The objects in objetos get the same step and the same distanciaMovido.
 */
using UnityEngine;

public class DragObject_Arrastrar : MonoBehaviour
{
    public float maxVelocidad = 1f;
    public float distanciaLimite = 1f;
    private float moveLimit;
    [HideInInspector]
    public float distanciaMovido;
    public AnimationCurve curva;
    public bool moverX;
    public bool moverY;
    public bool moverZ;
    public bool direccionNegativa;

    private Camera cam;

    private Rigidbody myRigidbody;
    private Transform myTransform;
    [HideInInspector]
    public bool canMove = false;
    private Vector3 centerObject;
    public GameObject[] objetos;
    public AudioClip ruidoMover;
    private AudioSource source;

    public GameObject[] particulas;

    void Start()
    {
        if (GetComponent<Rigidbody>() == null)
        {
            gameObject.AddComponent<Rigidbody>();
        }
        myRigidbody = GetComponent<Rigidbody>();
        myTransform = GetComponent<Transform>();
        cam = Camera.main;
        // Every position and rotation axis of the body is frozen.
        myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        
        
        if (this.transform.GetComponent<AudioSource>() == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            // The loop starts silent; FixedUpdate raises the volume only on steps that actually
            // move.
            source.loop = true;
            source.dopplerLevel = 0;
            source.clip = ruidoMover;
            source.volume = 0;
        }
        else
        {
            source = GetComponent<AudioSource>();
        }
    }

    void Update()
    {
        // Once set, canMove stays true after this test fails; only the camera's
        // dropObjectArrastrable clears it.
        if (Input.GetAxis("Fire2") > 0 && GameObject.FindGameObjectWithTag("MainCamera").GetComponent<DragObject_Camera>().objectGrab == this.gameObject)
        {
            canMove = true;
        }

        if (canMove == false && source.isPlaying)
        {
            source.Stop();
        }
    }

    private void FixedUpdate()
    {
        if (!canMove)
        {
            return;
        }

        if (source.isPlaying == false)
        {
            source.Play();
        }
        // The volume is reset on every step, so when a step is rejected at the end of the range
        // the loop keeps playing at volume 0.
        source.volume = 0;

        myRigidbody.velocity = Vector3.zero;
        myRigidbody.angularVelocity = Vector3.zero;
        Vector3 targetPosition = cam.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, GameObject.FindGameObjectWithTag("MainCamera").GetComponent<DragObject_Camera>().distance));
        float distancia = Vector3.Distance(targetPosition, transform.position);
        float distanciaClamp = Mathf.Clamp(distancia, 0, 1);
        // The player's speed factor shrinks as the target pulls away: at distance 0 it is
        // (1-0)/2-0.3 = 0.2, and at 0.5 it is -0.05, which is clamped up to 0.05.
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControls>().multiplicarVelocidadArrastrarObjeto = Mathf.Clamp((1 - distanciaClamp) / 2 - 0.3f, 0.05f, 1f);
        Vector3 moveVelocity = targetPosition - myTransform.position;
        // Only the direction of this vector survives, because it is normalized before use in the
        // branch below.
        moveVelocity *= distanciaClamp;

        // The object is let go once the aim point is more than 0.8 from it, for example when the
        // player walks or looks away.
        if (distancia > 0.8f)
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<DragObject_Camera>().dropObjectArrastrable();
        }
        else
        {
            // Movimiento máximo
            moveLimit = Mathf.Clamp(curva.Evaluate(Mathf.Abs(distanciaMovido) / distanciaLimite), -maxVelocidad, maxVelocidad);
            // With distanciaMovido -0.5 and distanciaLimite 1, the curve is read at 0.5 and
            // clamped to ±maxVelocidad, giving the length of this step toward the target.
            moveVelocity = moveVelocity.normalized * moveLimit;

            // Only the first enabled axis is used, and a step is taken only if the new total stays
            // in range. For example, with limit 1, total 0.98 and an X part of 0.05, the total
            // would become 1.03, so FixedUpdate returns and nothing moves. If no axis flag is set,
            // the full 3D step is applied.
            if (moverX)
            {
                if (direccionNegativa == true && distanciaMovido + moveVelocity.x > -distanciaLimite && distanciaMovido + moveVelocity.x <= 0)
                {
                    distanciaMovido += moveVelocity.x;
                }
                else if (direccionNegativa == false && distanciaMovido + moveVelocity.x >= 0 && distanciaMovido + moveVelocity.x <= distanciaLimite)
                {
                    distanciaMovido += moveVelocity.x;
                }
                else
                {
                    return;
                }
                moveVelocity.y = 0;
                moveVelocity.z = 0;
                // Sound follows step size: an X step of 0.01 gives a volume of 0.8.
                source.volume = Mathf.Abs(moveVelocity.x * 80);
                for (int i = 0; i < particulas.Length; i++)
                {
                    // round(x*150) is clamped to 0..1. A positive step of 0.004 rounds 0.6 up to
                    // one particle, and a negative step emits none.
                    particulas[i].particleEmitter.Emit(Mathf.Clamp(Mathf.RoundToInt(moveVelocity.x * 150), 0, 1));	
                }
            }
            else if (moverY)
            {
                if (direccionNegativa == true && distanciaMovido + moveVelocity.y > -distanciaLimite && distanciaMovido + moveVelocity.y <= 0)
                {
                    distanciaMovido += moveVelocity.y;
                }
                else if (direccionNegativa == false && distanciaMovido + moveVelocity.y >= 0 && distanciaMovido + moveVelocity.y <= distanciaLimite)
                {
                    distanciaMovido += moveVelocity.y;
                }
                else
                {
                    return;
                }
                moveVelocity.x = 0;
                moveVelocity.z = 0;
                source.volume = Mathf.Abs(moveVelocity.y * 80);
                for (int i = 0; i < particulas.Length; i++)
                {
                    particulas[i].particleEmitter.Emit(Mathf.Clamp(Mathf.RoundToInt(moveVelocity.y * 150), 0, 1));
                }
            }
            else if (moverZ)
            {
                if (direccionNegativa == true && distanciaMovido + moveVelocity.z > -distanciaLimite && distanciaMovido + moveVelocity.z <= 0)
                {
                    distanciaMovido += moveVelocity.z;
                }
                else if (direccionNegativa == false && distanciaMovido + moveVelocity.z >= 0 && distanciaMovido + moveVelocity.z <= distanciaLimite)
                {
                    distanciaMovido += moveVelocity.z;
                }
                else
                {
                    return;
                }
                moveVelocity.y = 0;
                moveVelocity.x = 0;
                source.volume = Mathf.Abs(moveVelocity.z * 80);
                for (int i = 0; i < particulas.Length; i++)
                {
                    particulas[i].particleEmitter.Emit(Mathf.Clamp(Mathf.RoundToInt(moveVelocity.z * 150), 0, 1));
                }
            }

            // This body moves first, then every linked object gets the same offset.
            myRigidbody.MovePosition(myRigidbody.position + moveVelocity);
            for (int i = 0; i < objetos.Length; i++)
            {
                // A linked object without a Rigidbody gets one added, frozen and without gravity,
                // on this step, and it only moves from the next step on.
                if (objetos[i].GetComponent<Rigidbody>())
                {
                    objetos[i].GetComponent<Rigidbody>().MovePosition(objetos[i].transform.position + moveVelocity);
                }
                else
                {
                    objetos[i].AddComponent<Rigidbody>();
                    objetos[i].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    objetos[i].GetComponent<Rigidbody>().useGravity = false;
                }

                if (objetos[i].GetComponent<DragObject_Arrastrar>())
                {
                    // Linked sliders share the travelled distance, so each one checks its range
                    // against the same total.
                    objetos[i].GetComponent<DragObject_Arrastrar>().distanciaMovido = distanciaMovido;
                }
            }
        }
    }
}
