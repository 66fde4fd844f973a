/*
 * Provides a public method that quits the running application.
 */
using UnityEngine;

public class MenuCommands : MonoBehaviour
{
   


    /// <summary>
    /// Application.Quit has no effect inside the Unity editor.
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();

    }

}
