/*
 * Spawns up to maxSpawns copies of objectToSpawn as children of this object, one about every
 * interval seconds plus a random jitter. Each copy gets a random scale, a random horizontal
 * offset, a random spin and a random material.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {
    
    public GameObject objectToSpawn;
    public Material[] materials;

    public float interval = 1f;
    public float randomModifier = 0.5f;
    public float randomScaleModifier = 0.5f;
    public float randomPositionModifier = 10f;
    public int maxSpawns = 200;
	private float lastSpawn;
    private float nextRandom;
    private int numSpawns;
	void Start ()
	{
	    lastSpawn = Time.time;
	    // The jitter is drawn from -randomModifier/2 to randomModifier/2, so with the defaults
	    // each wait lasts 0.75 to 1.25 seconds.
	    nextRandom = Random.Range(-randomModifier / 2f, randomModifier / 2f);

	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (numSpawns < maxSpawns)
	    {
	        if (Time.time - lastSpawn > interval + nextRandom)
	        {
	            numSpawns++;
	            lastSpawn = Time.time;
	            nextRandom = Random.Range(-randomModifier / 2f, randomModifier / 2f);
	            // Passing false for worldPositionStays places the prefab's transform relative to
	            // this spawner.
	            GameObject instantiated = Instantiate(objectToSpawn, transform, false);
	            // The scale factor is 1 ± randomScaleModifier/2, which gives 0.75 to 1.25 with the
	            // default.
	            float randomScale = 1+Random.Range(-randomScaleModifier / 2f, randomScaleModifier / 2f);
	            instantiated.transform.localScale = instantiated.transform.localScale*randomScale;
	            float randomX = Random.Range(-randomPositionModifier / 2f, randomPositionModifier / 2f);
	            float randomZ = Random.Range(-randomPositionModifier / 2f, randomPositionModifier / 2f);
	            instantiated.transform.position += new Vector3(randomX, 0, randomZ);
	            // The int overload of Random.Range excludes its maximum, so the spin is a whole
	            // number of degrees from 0 to 359 about the local z axis.
	            instantiated.transform.rotation *=Quaternion.AngleAxis(Random.Range(0,360), Vector3.forward);
	            // The exclusive upper bound keeps the index inside the array, but the array must
	            // not be empty and the prefab root needs a MeshRenderer.
	            instantiated.GetComponent<MeshRenderer>().material = materials[Random.Range(0, materials.Length)];
	        }
	    }
	}
}
