using UnityEngine;

public class DestroyObstacle : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any renderer leaving every camera's view removes the obstacle, including ones spawned out of
    /// view.
    /// </summary>
    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
