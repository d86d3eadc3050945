/*
 * Carries a rigidbody in front of the camera while DragObject_Camera holds it. Each physics step
 * zeroes the body's velocities and rebuilds the combined bounds of its child colliders. It then
 * moves the body with MovePosition so that the bounds centre heads to the screen-centre point at
 * the camera's distance. The step is capped by moveLimit, reset to a length based on the distance
 * when a raycast toward the target hits something else, and cut to collisionMoveFactor while
 * collisionCount shows recent contact. Holding RotateItem turns the object with the mouse, with
 * look and movement disabled until release. Fire1 throws it and destroys this component, and
 * OnDestroy then adds the object's recent motion as a force.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class DragObject_Object : MonoBehaviour
{
    private Camera cam;

    private Rigidbody myRigidbody;
    private Transform myTransform;
    public bool canMove = false;
    /// <summary>
    /// moveLimit is recomputed on every step, and sqrMoveLimit with it; this first value only seeds
    /// sqrMoveLimit in Start.
    /// </summary>
    private float moveLimit = 0.05f;
    private float sqrMoveLimit;

    /// <summary>
    /// Contact callbacks raise collisionCount; above normalCollisionCount the slow collision step
    /// is used.
    /// </summary>
    private int collisionCount;
    private int normalCollisionCount = 1;
    private float collisionMoveFactor = 0.02f;
    private float timeCollision;

    private float fuerzaLanzamiento = 7;

    public bool rotating;
    private Vector3 centerObject;

    private Bounds myBounds;
    private float masa;
    private Vector3 posicionAnterior;
    private float velocidadRotacion = 1f;

    void Start()
    {
        myRigidbody = GetComponent<Rigidbody>();
        myTransform = GetComponent<Transform>();
        cam = Camera.main;
        Collider[] componentes = GetComponentsInChildren<Collider>();
        myBounds = new Bounds(transform.position, Vector3.zero);
        foreach (Collider col in componentes)
        {
            myBounds.Encapsulate(col.bounds);
        }
        // This is the offset from the pivot to the bounds centre; subtracting it from the target
        // puts the visual centre, not the pivot, at the aim point.
        centerObject = myBounds.center - myTransform.position;
        sqrMoveLimit = moveLimit * moveLimit;
    }

    void Update()
    {
        // Body and direct children move to layer 10 without gravity and are unparented, so the
        // object moves in world space.
        if (Input.GetAxis("Fire2") > 0 && GameObject.FindGameObjectWithTag("MainCamera").GetComponent<DragObject_Camera>().objectGrab == this.gameObject)
        {
            canMove = true;
            myRigidbody.useGravity = false;
            myRigidbody.gameObject.layer = 10;
            foreach (Transform child in transform)
            {
                child.gameObject.layer = 10;
            }
            myTransform.parent = null;
        }

        // Saved every frame for OnDestroy, which turns the last movement into a release force.
        posicionAnterior = transform.position;
    }

    void OnCollisionEnter()
    {
        if (canMove == true)
        {
            collisionCount++;
            timeCollision = Time.time;
        }
    }

    void OnCollisionStay(Collision collisionInfo)
    {
        if (canMove == true)
        {
            collisionCount++;
            timeCollision = Time.time;
            if (collisionInfo.transform.rigidbody != null)
            {
                // Heavier contacts slow the object more: touching a body of mass 5 gives a step
                // factor of 0.01.
                float peso = 0.05f / collisionInfo.transform.rigidbody.mass;
                collisionMoveFactor = peso;
            }
        }
    }

    void OnCollisionExit()
    {
        if (canMove == true)
        {
            // Leaving contact sets the count to 5. From three seconds after the last contact,
            // FixedUpdate takes one off per step, so the slow mode ends three steps later, when the
            // count reaches 1.
            collisionCount = 5;
            collisionMoveFactor = 0.01f;
        }
    }

    private void FixedUpdate()
    {
        // Three seconds after the last contact, each physics step takes one off the count, even
        // while the object is not held.
        if (Time.time > timeCollision + 3)
        {
            if (collisionCount > 0)
            {
                collisionCount--;
            }
            collisionMoveFactor = 0.01f;
        }

        if (!canMove)
        {
            return;
        }

        // Velocities are cleared so that gravity or impacts do not add to the scripted motion.
        myRigidbody.velocity = Vector3.zero;
        myRigidbody.angularVelocity = Vector3.zero;
        // The bounds are rebuilt each step because rotating the object changes them.
        Collider[] componentes = GetComponentsInChildren<Collider>();
        myBounds = new Bounds(transform.position, Vector3.zero);
        foreach (Collider col in componentes)
        {
            myBounds.Encapsulate(col.bounds);
        }
        centerObject = myBounds.center - myTransform.position;
        Vector3 targetPosition = cam.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, GameObject.FindGameObjectWithTag("MainCamera").GetComponent<DragObject_Camera>().distance)) - centerObject;
        float distancia = Vector3.Distance(targetPosition, transform.position);
        float distanciaClamp = Mathf.Clamp(distancia, 0, 1);
        Vector3 moveVelocity = targetPosition - myTransform.position;
        moveVelocity *= distanciaClamp;

        // The object is dropped when it lags more than 4 units behind the aim point, for example
        // when it is stuck behind a wall.
        if (distancia > 4)
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<DragObject_Camera>().dropObjectDraggable();
        }
        else
        {
            // For example, distance 1.5 gives a cap of 0.3, and 0.02 is raised to 0.01.
            moveLimit = Mathf.Clamp(distancia / 5, 0.01f, 0.5f);
            sqrMoveLimit = moveLimit * moveLimit;
            if (componentes.Length >= 1)
            {
                Vector3 v = targetPosition - transform.position;
                RaycastHit hit;
                // If a ray from the bounds centre toward the target hits something that is not
                // part of this object within 3 units, the step length becomes the squared
                // pivot-to-hit distance over 3. A hit 0.6 away gives 0.36/3 = 0.12.
                if (Physics.Raycast(myBounds.center, v, out hit, 3, GameObject.FindGameObjectWithTag("MainCamera").GetComponent<DragObject_Camera>().noCollisionMask))
                {
                    if (!hit.transform.IsChildOf(transform))
                    {
                        float magnitud = (transform.position - hit.point).sqrMagnitude / 3;
                        moveVelocity = moveVelocity.normalized * magnitud;
                    }
                }
            }

            if (collisionCount > normalCollisionCount)
            {
                // While in contact, the step is collisionMoveFactor scaled by distance, capped at
                // 1: 0.01 at distance 0.5 gives 0.005.
                moveVelocity = moveVelocity.normalized * collisionMoveFactor * Mathf.Clamp(distancia, 0, 1);
            }
            else if (moveVelocity.sqrMagnitude > sqrMoveLimit)
            {
                // Steps longer than the current moveLimit are shortened to it.
                moveVelocity = moveVelocity.normalized * moveLimit;
            }

            if (Input.GetButton("RotateItem") == false && Input.GetAxis("RotateItem") > 0)
            {
                // A positive RotateItem axis without the button held turns at 5 per mouse unit;
                // otherwise the speed is 1.5.
                velocidadRotacion = 5f;
            }
            else
            {
                velocidadRotacion = 1.5f;
            }
            if (Input.GetButton("RotateItem") || (Input.GetAxis("RotateItem") > 0))
            {
                // Look and movement are disabled so that the mouse drives only the object's
                // rotation.
                GameObject.FindGameObjectWithTag("Player").GetComponent<MouseLook>().enabled = false;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook>().enabled = false;
                GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>().canControl = false;
                // Rotation axes come from the camera: Mouse Y turns around the camera's right axis
                // and Mouse X around its downward axis. The pivot is the bounds centre, so the
                // object spins in place.
                Quaternion camRot = Quaternion.Euler(Camera.main.transform.eulerAngles);
                Vector3 left = camRot * Vector3.right;
                Vector3 up = camRot * -Vector3.up;
                if (componentes.Length >= 1)
                {
                    myTransform.RotateAround(myBounds.center, left, Input.GetAxis("Mouse Y") * velocidadRotacion);
                    myTransform.RotateAround(myBounds.center, up, Input.GetAxis("Mouse X") * velocidadRotacion);
                }
                else
                {
                    myTransform.RotateAround(myRigidbody.collider.bounds.center, left, Input.GetAxis("Mouse Y") * velocidadRotacion);
                    myTransform.RotateAround(myRigidbody.collider.bounds.center, up, Input.GetAxis("Mouse X") * velocidadRotacion);
                }
                rotating = true;
            }
            else if(rotating)
            {
                // While paused or with the Inventory open, the step ends here without moving.
                // rotating stays true, so control is restored only after both close.
                if (GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>().paused == true)
                {
                    return;
                }
                if (GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().activate == true)
                {
                    return;
                }
                GameObject.FindGameObjectWithTag("Player").GetComponent<MouseLook>().enabled = true;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook>().enabled = true;
                GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>().canControl = true;
                rotating = false;
            }

            myRigidbody.MovePosition(myRigidbody.position + moveVelocity);

            // Fire1 throws the object. Mass below 1 is used as it is, and mass 1 or more is
            // squared. The impulse is then clamped to 1..20: mass 0.5 gives 5, mass 1.2 gives
            // 14.4, and mass 2 gives 20.
            if (Input.GetButton("Fire1"))
            {
                if (rotating)
                {
                    if (GameObject.FindGameObjectWithTag("scripts").GetComponent<PauseMenu>().paused == true)
                    {
                        return;
                    }
                    if (GameObject.FindGameObjectWithTag("scripts").GetComponent<Inventory>().activate == true)
                    {
                        return;
                    }
                    GameObject.FindGameObjectWithTag("Player").GetComponent<MouseLook>().enabled = true;
                    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook>().enabled = true;
                    GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>().canControl = true;
                }
                if (myRigidbody.mass < 1)
                {
                    masa = myRigidbody.mass;
                }
                else
                {
                    masa = myRigidbody.mass * myRigidbody.mass;
                }
                fuerzaLanzamiento = Mathf.Clamp(masa * 10, 1, 20);
                canMove = false;
                myRigidbody.useGravity = true;
                myRigidbody.gameObject.layer = 0;
                foreach (Transform child in transform)
                {
                    child.gameObject.layer = 0;
                }
                // Clearing objectGrab here means the camera's release check does not call
                // dropObjectDraggable, which needs this component, after it is destroyed.
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<DragObject_Camera>().objectGrab = null;
                myTransform.rigidbody.AddForce(Camera.main.transform.forward * fuerzaLanzamiento, ForceMode.Impulse);
                // The spin is around the world X axis, at a quarter of the impulse.
                myTransform.rigidbody.AddTorque(fuerzaLanzamiento / 4, 0, 0);
                GameObject.FindGameObjectWithTag("Player").GetComponent<MouseLook>().enabled = true;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook>().enabled = true;
                // Immediate destruction runs OnDestroy now, so the swing force is added on top of
                // the throw impulse.
                DestroyImmediate(myTransform.gameObject.GetComponent<DragObject_Object>());
            }
        }
    }

    /// <summary>
    /// Adds four times the velocity from the last Update's position to now. For example, 0.02 units
    /// moved in a 0.02 s step gives a force of 4 along that motion.
    /// </summary>
    private void OnDestroy()
    {
        // Time.deltaTime is 0 while timeScale is 0, so this check also keeps the division from
        // running.
        if (Time.timeScale != 0)
        {
            rigidbody.AddForce(-(posicionAnterior - transform.position) / Time.deltaTime * 4);
        }
    }
}
