/*
 * Moves this object in a circle around the centro object's position. The spin axis and speed drift
 * toward random targets that change every 0.5 to 2 seconds. The starting axis is straight up and
 * the starting speed is 400 degrees per second.
 */
using UnityEngine;

public class BichoVueltas : MonoBehaviour {
	 public GameObject centro;
        public float minRotX=-0.5f;
        public float maxRotX=0.5f;
        
           public float minRotY=0.5f;
        public float maxRotY=1;
           public float minRotZ=-0.5f;
        public float maxRotZ=0.5f;
        
        
        
         float tiempo;
        
        float rotX;
        float rotY;
        float rotZ;
        
        float velocidad=400;
        
        float velocidadRandom;
	
		    public float minDistancia=0.01f;
        public float maxDistancia=0.15f;

	Vector3 sentido = new Vector3(0,1,0);
	
	float distancia;
	
	float heading;
	
	void Update(){
		
		
				//nuevos numero cada rato
		if (Time.time>tiempo){
			rotX=Random.Range(minRotX,maxRotX);
			rotY=Random.Range(minRotY,maxRotY);
			rotZ=Random.Range(minRotZ,maxRotZ);
			distancia=Random.Range(minDistancia,maxDistancia);
			// Random.Range with ints returns 100 to 199. Subtracting distancia*2000 (20 to 300)
			// can make the speed negative, which reverses the orbit. For example, 150 - 0.1*2000 =
			// -50.
			velocidadRandom=(Random.Range(100,200)-distancia*2000);
			
			
			tiempo=Time.time+Random.Range(0.5f,2);
		}
		
		//trasiciones suaves
		
		velocidad=Mathf.Lerp(velocidad,velocidadRandom,Time.deltaTime);
		// A lerp factor of deltaTime closes only a small fraction of the gap each frame, so
		// changes in axis and speed ease in over about a second instead of snapping.
		sentido=Vector3.Lerp(sentido,new Vector3(rotX,rotY,rotZ),Time.deltaTime);
		
		//movimiento circular
		transform.RotateAround(centro.transform.position,sentido,velocidad*Time.deltaTime);
	}
}
