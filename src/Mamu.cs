/*
 * Menu handlers that load the scene at build index 1 or quit the application.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class Mamu : MonoBehaviour
{
    public void InToGame()
    {
        SceneManager.LoadScene(1);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
