/*
 * Breaks a prop that is hit harder than fuerza. The collision plays a break sound and sets a flag,
 * and the next Update swaps the prop for an instance of explosionPrefab, pushes the pieces apart
 * and fades them out over three seconds. The prop is hidden at once and destroyed after ten
 * seconds, and the pieces are deactivated when the fade ends.
 */
using UnityEngine;
using System.Collections;

public class romperObjetos : MonoBehaviour {

    public GameObject explosionPrefab;

    private bool ocultar;
    private bool destroyMe;
    private GameObject cachos;
    public AudioClip sndRoto;
    protected AudioSource collisionSourceBreak;

    public float minDistance = 1.0f;
    public float volumeMinus;
    public float pitch;
    
    private Material material;
    public Texture2D textura;
    public float fuerza = 6f;
    private float fuerzaGolpe;
    private bool explotado;
    private float transparencia = 1f;
    
    void OnCollisionEnter(Collision collision) {
        
        fuerzaGolpe = collision.relativeVelocity.magnitude;
        if (fuerzaGolpe > fuerza)
        {

            // The source is added once and reused on later hits.
            if (collisionSourceBreak == null)
                collisionSourceBreak = gameObject.AddComponent<AudioSource>();
            collisionSourceBreak.playOnAwake = false;
            collisionSourceBreak.clip = sndRoto;
            collisionSourceBreak.dopplerLevel = 0.0f;
            collisionSourceBreak.minDistance = minDistance;
            collisionSourceBreak.maxDistance = minDistance + 2.0f;
            // A hit of 10 with volumeMinus 0 plays at volume 0.5.
            collisionSourceBreak.volume = (collision.relativeVelocity.magnitude / 20) - volumeMinus;
            collisionSourceBreak.pitch = Random.Range(1.0f, 1.5f) + pitch;
            collisionSourceBreak.PlayOneShot(sndRoto, 1f);

            destroyMe = true;
        }

        
    }

    void Update()
    {
        if (destroyMe && !ocultar)
        {

            cachos = (GameObject)Instantiate(explosionPrefab, transform.position, transform.rotation);
            if (!explotado)
            {
                // A hit of 8 pushes each piece with force 2 from its own position; every piece
                // needs a rigidbody.
                for (int i = explosionPrefab.transform.childCount; i > 0; --i)
                {
                    cachos.transform.GetChild(i - 1).rigidbody.AddExplosionForce((fuerzaGolpe / 4), cachos.transform.GetChild(i - 1).transform.position, Random.Range(0.5f, 1.0f), Random.Range(-0.2f, 0.2f));
					}
				explotado = true;
            }
            transform.renderer.enabled = false;
            transform.collider.enabled = false;
            // The pieces are not parented to the prop, so they outlive its destruction.
            StartCoroutine(DestroyProp(10.0f));

			// A single transparent material shared by all the pieces lets one colour change fade
			// them together.
			material = new Material(Shader.Find ("Transparent/Diffuse"));
			material.mainTexture = textura;
            for (int i = explosionPrefab.transform.childCount; i > 0; --i)
            {
                cachos.transform.GetChild(i - 1).renderer.material = material;
                cachos.transform.GetChild(i - 1).gameObject.layer = 10;
			}

            ocultar = true;
        }

        if (ocultar && transparencia > 0)
        {
            // Alpha falls by 1/3 per second, so it reaches 0 after three seconds.
            transparencia -= Time.deltaTime / 3;
            material.color = new Color(1, 1, 1, transparencia);
        }
        else if (transparencia <= 0)
        {
            cachos.SetActive(false);
        }
    }

    IEnumerator DestroyProp(float waitTime)
    {
        
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
		
    }
}
