/*
 * Cycles through queued message indices every four seconds, writing messages[index] to a text
 * field. Start queues message 0, and Add_new_Message appends more, duplicates included.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Info : MonoBehaviour
{
    public List<string> messages = new List<string>();
    List<int> current_message_list = new List<int>();
    int current_index;
    public Text txt;
    // Start is called before the first frame update
    void Start()
    {
        current_message_list.Add(0);
        StartCoroutine(show_info());
    }

    public void Add_new_Message(int i)
    {
        current_message_list.Add(i);
    }

    IEnumerator show_info()
    {
        yield return new WaitForSeconds(4);

        // The index wraps to 0 after the last queued entry, so with two entries the shown index
        // goes 1, 0, 1.
        if (current_index+1 > current_message_list.Count-1)
        {
            current_index=0;
        }
        else
        {
            current_index= current_index + 1;
        }
        
        if (current_message_list.Count > 0)
        {
            txt.text = messages[current_message_list[current_index]];
        }

        StartCoroutine(show_info());
    }
}
