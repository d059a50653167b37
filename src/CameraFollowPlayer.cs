using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour
{
    public GameObject player;
    private Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        // The offset is captured once, so the camera keeps its initial distance from the player.
        offset = transform.position - player.transform.position;
    }

    /// <summary>
    /// This runs after movement in Update, so the camera never lags a frame.
    /// </summary>
    void LateUpdate()
    {
        transform.position = player.transform.position + offset;
        
    }
}
