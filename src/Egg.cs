/*
 * Hatches an egg into a larva after a random 30 to 90 seconds. The coroutine started in Init posts
 * message 3 to the Info system, spawns the larva prefab at the egg's position marked as not a
 * prefab, and destroys the egg. Eggs that keep is_prefab true never hatch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Egg : MonoBehaviour
{
    public GameObject larva_prefab;
    public bool is_prefab = true;
    public Info msg_system;
    // Start is called before the first frame update

    void Start()
    {
        Init();
        
        
    }

    public void Init()
    {
        StartCoroutine(becoome_larva(Random.Range(30f, 90f)));
    }
    IEnumerator becoome_larva(float delay)
    {
        
        yield return new WaitForSeconds(delay);

        if(!is_prefab)
        {
            msg_system.Add_new_Message(3);
            var larva = Instantiate(larva_prefab);
            larva.transform.position = transform.position;
            larva.GetComponent<Larva_Brain>().is_prefab=false;
            Destroy(this.gameObject);
        }
        

    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
