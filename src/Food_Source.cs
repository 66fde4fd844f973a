/*
 * Holds a food item that shrinks each time a piece is eaten and destroys itself once its size
 * reaches zero. Start builds 20 points on a circle of pointer_radius in x and z, at the object's
 * height.
 */
using System.Collections.Generic;
using UnityEngine;

public class Food_Source : MonoBehaviour
{
    public List<Vector3> pos_list= new List<Vector3>();
    public GameObject food_piece;
    public string name = "Apple";
    public float pointer_radius =  0.08694344f;

    float size = 1f;

    public bool is_active=true;
    float reduce_scale;
    public float reduce_size =  0.05f;
    // Start is called before the first frame update
    void Start()
    {
        reduce_scale = transform.localScale.x*reduce_size;
         int segments = 20;
       

        for(int i = 0; i < segments; i++)
        {
            var angle = 2f*Mathf.PI /segments * i;
            var x = pointer_radius* Mathf.Sin(angle);
            var z = pointer_radius* Mathf.Cos(angle);



            Vector3 new_v = new Vector3(x,transform.position.y, z);
            pos_list.Add(new_v);
        }

        
    }

    public void eat_piece()
    {
        // With the default reduce_size of 0.05, size falls from 1 to zero after about 20 calls,
        // and x and z scale each drop by 5 percent of the starting x scale per call.
        size-=reduce_size;

        transform.localScale -= new Vector3(reduce_scale, 0,reduce_scale);
    }

    // Update is called once per frame
    void Update()
    {
         if(size <= 0)
        {
            Destroy(gameObject);
        }
    }

   
}
