using UnityEngine;

/// <summary>
/// Destroys its object once more than 0.75 seconds of scaled time have passed.
/// </summary>
public class rocketLifetime : MonoBehaviour {

    private float lifeTime;
	
	// Update is called once per frame
	void Update () {
        lifeTime += Time.deltaTime;
        if(lifeTime > 0.75f)
        {
            DestroyObject(gameObject);
        }
	}
}
