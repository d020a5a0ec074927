/*
 * Quits the application on Escape; in the editor, Application.Quit has no effect.
 */
using UnityEngine;

public class QuitOnEscapeOrBack : MonoBehaviour
{
    #region UNITY
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    #endregion
}
