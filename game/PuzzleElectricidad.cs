/*
 * Runs a one-time electrical puzzle. A hard enough hit from a heavy enough rigidbody swaps this
 * object's shader and shows sparks for 0.7 seconds. During that time the spark light fades from
 * 3.5 to 0 and the spark sound loops. When the time runs out, the listed objects are hidden, the
 * listed materials get a new shader and the shutdown sound plays. After that, usado blocks any
 * further triggering.
 */
using UnityEngine;

public class PuzzleElectricidad : MonoBehaviour {
	
	private bool usado;
	
	public GameObject sparks;
	
	public GameObject[] objetoDesaparecer;
	
	public GameObject luzChispas;
	public AudioClip sonidoChispas;
	
	public AudioClip sonidoApagar;
	
	public GameObject[] objetoCambiarMaterial;
	/// <summary>
	/// Parallel to objetoCambiarMaterial. Entry i gives the material slot changed on object i.
	/// </summary>
	public int[] numeroCluster;
	
	
	private float timeActive;
	
	
	void Awake(){
			sparks.SetActive(false);
			// The AudioSource added here is what the audio property uses later.
			gameObject.AddComponent<AudioSource>();
	}
	
	//son para el cable electrico que se activa cuando le lanzas un objeto
	public float fuerzaNecesaria=10;
	public float masaNecesaria=0.5f;
	
	void OnCollisionEnter(Collision other){		
			if (!usado){
				
				if(other.relativeVelocity.magnitude >=fuerzaNecesaria && other.rigidbody.mass >= masaNecesaria ){
					//saltan las estrellas, la luz brilla y suelta humo
					transform.renderer.materials[0].shader = Shader.Find("Bumped Diffuse");
					sparks.SetActive(true);
					// Another qualifying hit before the sparks end restarts the 0.7 second window.
					timeActive=Time.time + 0.7f;
				}
			}
			
		}
		
		void Update(){
			
			if(!usado && sparks.activeSelf){
			if(Time.time > timeActive){
				sparks.SetActive(false);
				usado = true;
				for(int i=0; i < objetoDesaparecer.Length; i++){
					objetoDesaparecer[i].SetActive(false);
				}
				
				for(int i=0; i < objetoCambiarMaterial.Length; i++){
					objetoCambiarMaterial[i].renderer.materials[numeroCluster[i]].shader = Shader.Find("Bumped Diffuse");
				}
				
				// The shutdown sound replaces the spark sound only if the spark loop is the
				// current clip.
				if(audio.clip == sonidoChispas){
					audio.Stop();
					audio.clip = sonidoApagar;
					audio.Play();
				}
				
			}else{
				luzChispas.light.intensity = (timeActive-Time.time) * 5;
				if(!audio.isPlaying){
					audio.clip = sonidoChispas;
					audio.Play();
				}
			}
			}
			
			
		}
}
