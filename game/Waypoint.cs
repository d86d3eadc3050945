using UnityEngine;

/// <summary>
/// Controlador para los puntos de waypoint en base a Resourcers
/// </summary>

public class Waypoint : MonoBehaviour
{
        
	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "Resources/waypoint.png");
	}
}
