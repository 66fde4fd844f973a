/*
 * When the player enters its trigger, creates N copies of a prefab at terrain height and then
 * destroys itself, so each spawner fires once. A generator scatters copies at random offsets
 * around it; a non-generator stacks all of them at its own position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Spawner : MonoBehaviour {

    public GameObject prefab;

	private SphereCollider col;


	public float update_time = 4;

	public int N = 1;

    public GameObject player;
	void Start () {
		col = this.GetComponent<SphereCollider>();
	}
	void Update () {

	}
	public Terrain terrain;
    IEnumerator check_player_distance()
    {
		yield return new WaitForSeconds (update_time);

    }

	public bool is_generator;

    void create_object()
    {

		for (int i = 0; i < N; i++) {
			GameObject spawned = Instantiate (prefab);


			if (is_generator == false) {
				spawned.transform.position = new Vector3 (this.transform.position.x, terrain.SampleHeight (this.transform.position), this.transform.position.z);
			} else {
				// Both offsets are drawn from −size.x to size.z. For a sphere of radius 5, the
				// bounds size is 10, so offsets fall between −10 and 10.
				float local_x = Random.Range (-col.bounds.size.x, col.bounds.size.z);

				float local_z = Random.Range (-col.bounds.size.x, col.bounds.size.z);

				spawned.transform.position = new Vector3 (this.transform.position.x, terrain.SampleHeight (this.transform.position), this.transform.position.z);

				spawned.transform.position += new Vector3 (local_x, 0, local_z);

				// Height is sampled again at the offset spot so the object sits on the terrain
				// there.
				spawned.transform.position = new Vector3 (spawned.transform.position.x, terrain.SampleHeight (spawned.transform.position), spawned.transform.position.z);
			}

			if (spawned.GetComponent<Insect_Brain> () != null) {
				// Marks spawned insects as live instances rather than the prefab.
				spawned.GetComponent<Insect_Brain> ().is_prefab = false;
			}
		}

    }

    private void OnTriggerEnter(Collider other)
    {
        // Any collider carrying Player_Brain triggers the spawn.
        if(other.GetComponent<Player_Brain>())
        {
            create_object();
            Destroy(this.gameObject);
        }
    }
}
