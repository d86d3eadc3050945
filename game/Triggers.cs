/*
 * Base for the triggers: in the editor it draws each as a translucent green box from position and
 * lossyScale when DebugEscena.mostrarTriggers is set, and logs any not on Ignore Raycast.
 */
using UnityEngine;

public class Triggers : MonoBehaviour {

    void OnDrawGizmos()
    {
        if (GameObject.FindGameObjectWithTag("scripts").GetComponent<DebugEscena>().mostrarTriggers)
        {
            Gizmos.color = new Color(0.2f, 0.8f, 0.4f, 0.3f);
            Gizmos.DrawWireCube(transform.position, transform.lossyScale);
            Gizmos.color = new Color(0.2f, 0.8f, 0.4f, 0.1f);
            Gizmos.DrawCube(transform.position, transform.lossyScale);
            
        }
        if (transform.gameObject.layer != LayerMask.NameToLayer("Ignore Raycast"))
        {
            Debug.Log("El trigger " + transform.name + " no tiene el layer Ignore Raycast", transform);

        }
    }
}
