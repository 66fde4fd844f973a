/*
 * Moves a wall block step by step along gub_direction as it is dug, and removes it once it reaches
 * end_pos. Start records the block's starting projection on gub_direction. Each grub call moves
 * the block a tenth of the distance from that start to the end and spawns 30 dirt pieces behind
 * it. When the end is reached, grub also asks the Chamber two parents up to remove the wall.
 * get_build_process reports the same progress as a whole percentage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DirtBlock : MonoBehaviour
{
    public Vector3 gub_direction = new Vector3(0f, 0f, -1f);

    public float lentgh_of_cave =8.77f;

    float start_pos ;

    public GameObject dirt_pice;
    public Transform end_pos;

    Transform ant_mandibel;

    float grub_timer;
    public bool is_grubing;
    bool is_creating_dirt;
    float grub_seconds;

    void Start()
    {
        // Positions are compared as dot products with gub_direction, so only movement along that
        // axis counts toward progress.
        start_pos =  Vector3.Dot(gub_direction, transform.position); 
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    IEnumerator create_dirt_piece(float t, Vector3 pos)
    {
        yield return new WaitForSeconds(t);
        is_creating_dirt = false;
        var dirt_obj = Instantiate(dirt_pice);
        dirt_obj.GetComponent<Rigidbody>().useGravity = true;
        dirt_obj.GetComponent<Rigidbody>().isKinematic = false;
        dirt_obj.transform.position = pos;

    }




    

    public void reduce_size(float grub_second, Transform ant_mandibula)
    {
        ant_mandibel = ant_mandibula;
        grub_seconds = grub_second;
        grub_timer = grub_second;
        is_grubing = true;
    }

    public float get_build_process()
    {
        // The end point is end_pos moved one unit back along gub_direction. For example, with a
        // start of 0 and an end projection of 10, max is 9; after three grub calls the block is at
        // 2.7, which gives 30 percent.
        var max = Vector3.Dot(gub_direction, end_pos.transform.position - gub_direction*1);
        return (float)Mathf.RoundToInt((Vector3.Dot(gub_direction, transform.position) - start_pos)/ (max - start_pos) * 100f);
    }

    public void grub()
    {
        
        var max = Vector3.Dot(gub_direction, end_pos.transform.position - gub_direction*1);
        // Each step is a tenth of the full distance, so with a unit gub_direction about ten calls
        // bring the block to max.
        transform.position += gub_direction *(max - start_pos) * 0.1f;

        var current_dist =  (Vector3.Dot(gub_direction, transform.position));
        Debug.Log(Mathf.RoundToInt((current_dist - start_pos)/(max - start_pos) * 100f));

      


      bool is_breaking = false;
        // The wall is removed as soon as the projection reaches or passes max, and is_grubing is
        // then cleared.
        if (current_dist >= max)
        {
            is_breaking = true;
        }

        if (is_breaking)
        {
            
            transform.parent.transform.parent.gameObject.GetComponent<Chamber>().remove_wall(this.gameObject);
            is_grubing = false;
            
        }
       
        // Dirt is spawned on every call, including the one that removes the wall.
        generate_dirt_blocks(30);
    }

    void generate_dirt_blocks(int N)
    {
        for (int i = 0; i < N; i++)
        {
        var dirt_obj = Instantiate(dirt_pice);
        dirt_obj.transform.localScale = dirt_obj.transform.localScale * Random.Range(0.1f, 0.5f);
        // All pieces start at the same point two units behind the block's forward direction; only
        // their random scale of 0.1 to 0.5 differs.
        dirt_obj.transform.position = (this.transform.position - this.transform.forward*2f) ; //spacebetween

        dirt_obj.GetComponent<Rigidbody>().isKinematic = false;
        dirt_obj.GetComponent<Rigidbody>().useGravity= true;
        }
        
    }
}
