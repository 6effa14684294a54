/*
 * Closes the app through Unity's Application.Quit, which the Editor ignores.
 */
using UnityEngine;

public class QuitUtil
{
    public static void QuitApp()
    {
        Application.Quit();
    }
}
