/*
 * Counts down effectDuration seconds from each enable, then stops the particle system with its
 * children and disables any CFX_Demo_Translate on the object.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
    float ft;

	void OnEnable()
	{
	    ft = effectDuration;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Once ft drops to zero this branch is skipped, so the stop runs once per enable.
        if (ft > 0)
        {
            ft -= Time.deltaTime;
            if (ft <= 0)
            {
                GetComponent<ParticleSystem>().Stop(true);
                var script = gameObject.GetComponent<CFX_Demo_Translate>();
                if (script != null)
                    script.enabled = false;
            }
        }
	}
}
