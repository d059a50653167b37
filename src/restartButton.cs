using UnityEngine;

/// <summary>
/// Logs only on click; it neither reloads the scene nor resets state.
/// </summary>
public class restartButton : MonoBehaviour
{
    void OnMouseDown()
    {
        Debug.Log("Restart");
    }

}
