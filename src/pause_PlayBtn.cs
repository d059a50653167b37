/*
 * Pause-menu play button that swaps its sprite on hover and, on click, unpauses the linked
 * PlayerController and sets timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class pause_PlayBtn : MonoBehaviour
{
    public Sprite img_Over;
    public Sprite img_Norm;
    public Image playBtnImg;
    public PlayerController charRef;

    void OnMouseOver()
    {
        playBtnImg.sprite = img_Over;
    }
    void OnMouseExit()
    {
        playBtnImg.sprite = img_Norm;

    }
    void OnMouseDown()
    {
        Debug.Log("Clicked");
        charRef.paused = false;
        Time.timeScale = 1.0f;
    }
}
