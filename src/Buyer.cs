/*
 * Opens the set url when clicked, unless it is empty.
 */
using UnityEngine;

public class Buyer : MonoBehaviour
{
    public string url;

    public void clicked() {
        if (url != "")
        {
            Application.OpenURL(url);
        }
    }
}
