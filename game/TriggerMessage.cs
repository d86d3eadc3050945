/*
 * Once the player enters, shows the messages one after another through the main camera's ShowInfo;
 * message i appears i·(6 + extraTime) seconds after entry.
 */
using UnityEngine;

public class TriggerMessage : Triggers {
	
	private ShowInfo showinfo;
	
	private bool activated;
	
	public string[] message;
	
	public float extraTime;
	
	private float timeAppear;
	
	private int show;
	
	void Awake() {
		this.showinfo = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ShowInfo>();
	}
	
	void OnTriggerEnter( Collider other ) {
		if ( (!activated) && (other.tag == "Player") ) {
			
			activated = true;
			timeAppear = Time.time;
			// Disabling the collider stops any later entry from firing.
			transform.collider.enabled = false;
			
		}
	}
	
	void Update() {
		
		if ( activated && Time.time > timeAppear ) {
			for ( int i = 0; i < message.Length; i++ ) {
				// show lets each index fire once and in order; with extraTime 2, the messages
				// appear at 0, 8 and 16 seconds.
				if ( show == i && Time.time > timeAppear + i * (6 + extraTime ) ) {
					showinfo.timeAppear = Time.time + extraTime;
					showinfo.title = message[i];
					show ++;
				}
			}
		}
	}
}
