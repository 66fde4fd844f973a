using UnityEngine;

/// <summary>
/// Plays a clip on the Animator of this object: the controller has one bool per clip, and the bool
/// of the clip named by animate_string is the one set.
/// </summary>
public class Animator_Object : MonoBehaviour
{
    public string animate_string = "idle";
    public bool is_run;

    private Animator anim;
    private string current_clip;

    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        Update();
    }

    public void play(string clip)
    {
        animate_string = clip;
        Update();
    }

    void Update()
    {
        if (anim == null)
        {
            return;
        }
        anim.SetBool("is_run", is_run);
        if (animate_string != current_clip)
        {
            if (current_clip != null)
            {
                anim.SetBool(current_clip, false);
            }
            anim.SetBool(animate_string, true);
            current_clip = animate_string;
        }
    }
}
