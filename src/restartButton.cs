using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reloads the game scene on click, as the r key does after death.
/// </summary>
public class restartButton : MonoBehaviour
{
    void OnMouseDown()
    {
        Debug.Log("Restart");
        SceneManager.LoadScene(1);
    }

}
