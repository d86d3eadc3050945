/*
 * Casts a 2.1-unit ray from the camera along its forward axis, against noCollisionMask. On the
 * first frame of a Fire2 press it stores the hit object in objectGrab. A "draggable" object is
 * given a DragObject_Object and keeps its current distance; an "arrastrar" object gets a distance
 * of 1. The object scripts read objectGrab and distance every frame to decide whether and where to
 * move. When Fire2 is released, the drop method matching the grabbed kind runs and
 * inventarioRapido.rotar is switched back on. While a draggable object is held, ChangeItem, or
 * RotateItem with Vertical, moves the hold distance between about 1 and 2.5.
 */
using UnityEngine;

public class DragObject_Camera : MonoBehaviour {
    private RaycastHit hit;
    private Transform objTransform;
    public LayerMask noCollisionMask;
    public GameObject objectGrab;
    /// <summary>
    /// Records which kind was grabbed last, so that release calls the matching drop method.
    /// </summary>
    bool draggable;
    public bool grabbing = false;

    /// <summary>
    /// A one-shot latch: it is cleared on the first frame the Fire2 axis is above 0, and set again
    /// only when the axis returns to 0.
    /// </summary>
    private bool gatilloMandoOneTime = true;
    public float distance = 1;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (Physics.Raycast(transform.position, transform.forward, out hit, 2.1f, noCollisionMask))
        {
            if (Input.GetAxis("Fire2") > 0 && this.gatilloMandoOneTime == true)
            {
                grabbing = true;
                this.gatilloMandoOneTime = false;
            }

            else if (Input.GetAxis("Fire2") == 0)
            {
                this.gatilloMandoOneTime = true;
                grabbing = false;
            }

            else
            {
                // After the first frame of a press, grabbing follows GetButtonDown, so holding
                // Fire2 does not grab whatever the ray passes over next.
                grabbing = Input.GetButtonDown("Fire2");
            }

            if (grabbing)
            {
                if (hit.transform.tag == "draggable")
                {
                    draggable = true;
                    if (hit.transform.GetComponent<DragObject_Object>() == null)
                    {
                        hit.transform.gameObject.AddComponent<DragObject_Object>();
                    }
                    objectGrab = hit.transform.gameObject;
                    // The object is held at the distance where it was picked up.
                    distance = Vector3.Distance(gameObject.transform.position, objectGrab.transform.position);
                }
                else if (hit.transform.tag == "arrastrar")
                {
                    draggable = false;
                    objectGrab = hit.transform.gameObject;
                    distance = 1;
                }
            }
        }

        // This runs on every frame Fire2 is idle, but it acts only while something is grabbed.
        if (Input.GetButtonUp("Fire2") || Input.GetAxis("Fire2") == 0)
        {
            if (objectGrab != null)
            {
                if (draggable)
                {
                    dropObjectDraggable();
                }
                else
                {
                    dropObjectArrastrable();
                }
                GameObject.FindGameObjectWithTag("scripts").GetComponent<inventarioRapido>().rotar = true; 
            }
        }

        if (draggable && Input.GetButton("Fire2"))
        {
             // Item rotation in the quick inventory is suspended while a draggable object is held.
             GameObject.FindGameObjectWithTag("scripts").GetComponent<inventarioRapido>().rotar = false;  
             if (Input.GetAxis("ChangeItem") > 0)
            {
                // The bound is checked before the 0.1 step, so distance can end just past either
                // end, for example from 2.45 to 2.55.
                if (distance < 2.5)
                {
                    distance += 0.1f;
                }
            }
            else if (Input.GetAxis("ChangeItem") < 0 && distance > 1)
            {
                distance -= 0.1f;
            }
        }

        // With RotateItem held, Vertical changes the distance by a fifth of its value per frame,
        // so Vertical 0.5 adds 0.1.
        if (draggable && Input.GetAxis("Fire2") > 0 && Input.GetAxis("RotateItem") > 0 && !Input.GetKey(KeyCode.R))
        {
            if (distance < 2.5f && Input.GetAxis("Vertical") > 0)
            {
                distance += Input.GetAxis("Vertical") / 5;
            }
            else if (distance > 1f && Input.GetAxis("Vertical") < 0)
            {
                
                distance += Input.GetAxis("Vertical") / 5 ;
            }
        }
    }

    public void dropObjectArrastrable()
    {
        if (objectGrab != null)
        {
            // This relies on the grabbed object having a DragObject_Arrastrar; clearing canMove
            // stops its FixedUpdate.
            objectGrab.GetComponent<DragObject_Arrastrar>().canMove = false;
        }
        objectGrab = null;
        // The camera's parent must carry PlayerControls; the drag slowdown is reset to full speed.
        transform.parent.GetComponent<PlayerControls>().multiplicarVelocidadArrastrarObjeto = 1f;
    }

    public void dropObjectDraggable()
    {
        if (objectGrab != null)
        {
            objectGrab.GetComponent<DragObject_Object>().canMove = false;
            objectGrab.GetComponent<Rigidbody>().useGravity = true;
            objectGrab.gameObject.layer = 0;
            // Only direct children are put back on layer 0, matching how DragObject_Object moves
            // them to layer 10.
            foreach (Transform child in objectGrab.transform)
            {
                child.gameObject.layer = 0;
            }

            // If the object was being rotated, mouse look and movement were disabled by
            // DragObject_Object, so they are turned back on here.
            if (objectGrab.GetComponent<DragObject_Object>().rotating)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<MouseLook>().enabled = true;
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MouseLook>().enabled = true;
                // The component is removed at once, so the next grab adds a fresh
                // DragObject_Object.
                DestroyImmediate(objectGrab.transform.gameObject.GetComponent<DragObject_Object>());
                GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>().canControl = true;
            }
            else
            {
                DestroyImmediate(objectGrab.transform.gameObject.GetComponent<DragObject_Object>());
            }
        }
        objectGrab = null;
    }
}
