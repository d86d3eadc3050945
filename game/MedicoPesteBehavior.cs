/*
 * Drives an enemy through a NavMeshAgent: it patrols the children of waypoints in order, runs to a
 * reported sound and waits there, and chases target once the player enters a trigger with line of
 * sight, fading in looping tension music on the main camera. Each frame, Update checks the stun,
 * sound, chase and chase-end cases in that priority, and the patrol step also runs after a lost
 * chase. The agent uses its original stopping distance only while chasing and zero otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Animation))]
public class MedicoPesteBehavior : MonoBehaviour
{
	public Transform target;
	public Transform waypoints; //todos los puntos por los que debe pasar el enemigo, deben ser hijos de este gameobject
	public bool loopWaypoints;
	public float waitTimeBetweenWaypoints = 0;
	public float waitTimeInSoundPosition = 3f;
	public float fieldOfViewDistance = 7; //distancia a la que el enemigo puede ver al jugador
	public AudioClip musicTension;
	
	private NavMeshAgent agent;
	private Animation anim;
	public EnemyState stateToBegin;
	private EnemyState currentState;
	
	public enum EnemyState
	{
		Idle,
		FollowingPath,
		Running,
		ReachedDestination,
		Stunned
	};
	
	/// <summary>
	/// Must have an entry for every EnemyState, since each Update looks up currentState here.
	/// </summary>
	private Dictionary<EnemyState, string> stateToAnimation = new Dictionary<EnemyState, string>()
	{
		{ EnemyState.Idle, "Idle1" },
		{ EnemyState.FollowingPath, "Walk" },
		{ EnemyState.Running, "Run" },
		{ EnemyState.ReachedDestination, "Strike" },
		{ EnemyState.Stunned, "Hit" }
	};
	
	private int currentWaypoint = 0;
	private int numberOfWaypoints;
	private float waitedTime = 0;
	private float soundWaitedTime = 0;
	private float originalStoppingDistance;
	private bool playerNear = false;
	private bool chasedPlayer = false;
	private bool inspectingSuspiciousSound;
	private Vector3 soundPosition;
	private bool stunned;
	
	void Start()
	{
		agent = this.GetComponent<NavMeshAgent>();
		originalStoppingDistance = agent.stoppingDistance;
		agent.stoppingDistance = 0;
		anim = GetComponent<Animation>();
		
		// Holds the last child index, not the count: with four children it is 3.
		numberOfWaypoints = waypoints.childCount - 1;
		
		agent.SetDestination(waypoints.GetChild(currentWaypoint).position);
		currentState = stateToBegin;
	}
	
	void Update()
	{
		float distanceToWaypoint = Vector3.Distance(waypoints.GetChild(currentWaypoint).position, transform.position);
		
		// The clip is picked before this frame's branches run, so a state change appears in the
		// animation on the next frame.
		PlayAnimationByState(currentState);
		
		// The stun lasts one frame: the flag is cleared and the agent's destination is set to
		// where it stands.
		if (stunned)
		{
			currentState = EnemyState.Stunned;
			stunned = false;
			agent.SetDestination(transform.position);
			return;
		}
		else if (!playerNear && inspectingSuspiciousSound)
		{
			Run();
			
			float distanceToDestination = Vector3.Distance(agent.destination, transform.position);
			if (ReachedDestination(distanceToDestination))
			{
				currentState = EnemyState.Idle;
				// After arriving, the enemy idles for waitTimeInSoundPosition seconds, then
				// resumes toward the waypoint it was heading to before.
				if (WaitTimeInSoundPosition())
					return;
				else
					GoToWaypoint(waypoints.GetChild(currentWaypoint).position);
			}
			return;
		}
		else if (playerNear)
		{
			
			// If the raycast fails here, playerNear is cleared but the rest of this branch still
			// runs once; the chase-end branch takes over on the next frame.
			if (!DidPlayerEscape())
			{
				LookAtTarget(target.position);
				if (!Camera.main.audio.isPlaying)
				{
					Camera.main.audio.clip = musicTension;
					Camera.main.audio.Play();
					Camera.main.audio.loop = true;
					Camera.main.audio.volume = 0;
					Camera.main.audio.priority = 0;
				}
				// Volume rises by half a unit per second, so from 0 it reaches full volume in
				// about two seconds.
				Camera.main.audio.volume += Time.deltaTime/2;
			}
			
			float distanceToTarget = Vector3.Distance(target.position, transform.position);
			if (ReachedDestination(distanceToTarget))
			{
				currentState = EnemyState.ReachedDestination;
				return;
			}
			
			agent.stoppingDistance = originalStoppingDistance;
			agent.SetDestination(target.position);
			chasedPlayer = true;
			Run();
			return;
		}
		else if (!playerNear && chasedPlayer)
		{
			playerNear = false;
			// Zeroing the stopping distance restores patrol arrival; with distanceToWaypoint set
			// to 500, only chasedPlayer triggers the waypoint step below.
			agent.stoppingDistance = 0;
			// Activa a que vaya a el próximo waypoint al dejar de perseguir al jugador
			distanceToWaypoint = 500;

			if(target.GetComponentInChildren<Player>().getVida() == 0){
				Camera.main.audio.volume = 1;
				return;
			}else{
				// Fades the music by 0.01 per frame, here and then in the branch below; from full
				// volume that takes 100 frames.
				Camera.main.audio.volume-= 0.01f;
			}//End if
		}
		else if (!playerNear && Camera.main.audio.clip == musicTension)
		{
			// The fade goes on after chasedPlayer is cleared, until the music is silent.
			Camera.main.audio.volume-= 0.01f;
		}
		//Si ha llegado a su destino o si ha perdido de vista al jugador
		if (ReachedDestination(distanceToWaypoint) || chasedPlayer)
		{
			//Va al siguiente waypoint
			if (currentWaypoint < numberOfWaypoints)
			{
				// The index runs from 0 to numberOfWaypoints; at the last point it wraps to 0 only
				// when loopWaypoints is set, and otherwise the last waypoint is sent again.
				if (WaitBetweenWaypoints())
					return;
				else
					currentWaypoint++;
			}
			else if (loopWaypoints)
			{
				if (WaitBetweenWaypoints())
					return;
				else
					currentWaypoint = 0;
			}
			GoToWaypoint(waypoints.GetChild(currentWaypoint).position);
		}
	}
	
	private void Run()
	{
		currentState = EnemyState.Running;
		agent.speed = 2.0f;
	}
	
	private void Walk()
	{
		agent.speed = 1.5f;
	}
	
	private void StopWalking()
	{
		agent.speed = 0f;
	}
	
	private void GoToWaypoint(Vector3 waypointPosition)
	{
		currentState = EnemyState.FollowingPath;
		agent.SetDestination(waypointPosition);
		LookAtTarget(waypointPosition);
	}
	
	/// <summary>
	/// Patrol uses a stopping distance of 0, so arrival means within 0.3 units; while chasing with
	/// a stopping distance of, say, 1.5, it means within 1.8.
	/// </summary>
	private bool ReachedDestination(float distance)
	{
		return (distance <= (agent.stoppingDistance + 0.3f));
	}
	
	private void PlayAnimationByState(EnemyState state)
	{
		anim.CrossFade(stateToAnimation[state]);
	}
	
	/// <summary>
	/// Returns true while still waiting; when the wait ends, or is zero, it clears chasedPlayer,
	/// which ends the forced waypoint step.
	/// </summary>
	private bool WaitBetweenWaypoints()
	{
		if (waitTimeBetweenWaypoints > 0)
		{
			if (!chasedPlayer)
				currentState = EnemyState.Idle;
			waitedTime += Time.deltaTime;
			if (waitedTime < waitTimeBetweenWaypoints)
				return true;
			else
			{
				waitedTime = 0;
				chasedPlayer = false;
			}
		}
		else if (waitTimeBetweenWaypoints <= 0)
			chasedPlayer = false;
		return false;
	}
	
	private bool WaitTimeInSoundPosition()
	{
		if (waitTimeInSoundPosition > 0)
		{
			soundWaitedTime += Time.deltaTime;
			if (soundWaitedTime < waitTimeInSoundPosition)
				return true;
			else
			{
				soundWaitedTime = 0;
				inspectingSuspiciousSound = false;
			}
		}
		else if (waitTimeInSoundPosition <= 0)
			inspectingSuspiciousSound = false;
		return false;
	}
	
	private bool DidPlayerEscape()
	{
		if(!IsRaycastHittingPlayer())
		{
			playerNear = false;
			return true;
		}
		return false;
	}
	
	private bool IsRaycastHittingPlayer()
	{
		RaycastHit hit;
		Vector3 direction = target.position - transform.position;
		Debug.DrawRay(transform.position, direction, Color.green);
		// Line of sight counts only if the first collider hit within fieldOfViewDistance is tagged
		// Player; anything in between blocks it.
		if(Physics.Raycast(transform.position, direction.normalized, out hit, fieldOfViewDistance) && "Player" == hit.collider.tag)
			return true;
		return false;
	}
	
	private void LookAtTarget(Vector3 point)
	{
		float personalRot = 10f;
		Quaternion newRotation = Quaternion.LookRotation(point - transform.position);
		// With t = 10 * deltaTime, at 60 fps each frame turns about a sixth of the remaining angle
		// toward the point.
		transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, personalRot * Time.deltaTime);
	}
	
	private void OnTriggerEnter(Collider other)
	{
		// Entering the trigger alone is not enough; the player must also be visible by raycast.
		if ("Player" == other.tag && IsRaycastHittingPlayer())
		{
			playerNear = true;
		}
	}
	
	private void Stunned()
	{
		stunned = true;
	}
	
	private void SoundDetected(Vector3 where)
	{
		inspectingSuspiciousSound = true;
		GoToSuspiciousSoundPosition(where);
		soundPosition = where;
	}
	
	private void GoToSuspiciousSoundPosition(Vector3 soundPosition)
	{
		agent.SetDestination(soundPosition);
	}
}
