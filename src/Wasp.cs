/*
 * Drives the wasp's Animator bool parameters from number keys 1 to 6 while held. Keys 2 to 5 set a
 * transition parameter and start a coroutine that, after a fixed wait, clears it and sets a
 * settled state of fly or idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public class Wasp : MonoBehaviour
{
    private Animator wasp;

    // Start is called before the first frame update
    void Start()
    {
        // The Animator must be on this same game object.
        wasp = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {



        //User Input
        if (Input.GetKey(KeyCode.Alpha1))
        {
            wasp.SetBool("walk",true);
            wasp.SetBool("takeoff", false);
            wasp.SetBool("landing", false);
            wasp.SetBool("idle", false);
        } 
        
        // Keys are tested in separate ifs, so several held keys all apply within one frame, in
        // order 1 to 6.
        if (Input.GetKey(KeyCode.Alpha2))
        {
            wasp.SetBool("takeoff", true);
            wasp.SetBool("walk", false);
            StartCoroutine("fly");
            fly();
           
        }  if (Input.GetKey(KeyCode.Alpha3))
        {
            wasp.SetBool("attack", true);
            wasp.SetBool("fly", false);
            StartCoroutine("fly2");
            fly2();

        } if (Input.GetKey(KeyCode.Alpha4))
        {
            wasp.SetBool("landing", true);
            wasp.SetBool("fly", false);
            StartCoroutine("idle");
            idle();

        } if (Input.GetKey(KeyCode.Alpha5))
        {
            wasp.SetBool("hit", true);
            wasp.SetBool("fly", false);
            StartCoroutine("fly2");
            fly2();

        }if (Input.GetKey(KeyCode.Alpha6))
        {
            // Nothing in this class sets die back to false.
            wasp.SetBool("die", true);
            wasp.SetBool("fly", false);
         

        }


    }

    /// <summary>
    /// After 1.1 seconds ends takeoff, and any attack, by switching to fly.
    /// </summary>
    IEnumerator fly()
    {
        yield return new WaitForSeconds(1.1f);
        wasp.SetBool("takeoff", false);
        wasp.SetBool("attack", false);
        wasp.SetBool("fly", true);
    }

    /// <summary>
    /// After 0.3 seconds clears the attack and hit flags and returns to flying.
    /// </summary>
    IEnumerator fly2()
    {
        yield return new WaitForSeconds(0.3f);
        wasp.SetBool("attack", false);
        wasp.SetBool("hit", false);
        wasp.SetBool("fly", true);
    }

    /// <summary>
    /// After one second finishes landing and settles into idle.
    /// </summary>
    IEnumerator idle()
    {
        yield return new WaitForSeconds(1f);
        wasp.SetBool("landing", false);
        wasp.SetBool("idle", true);
    }
    
}
