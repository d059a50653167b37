/*
 * Pause-menu return button that swaps its sprite on hover and, on click, restores timeScale, which
 * survives scene loads, before loading scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class pause_Return : MonoBehaviour
{
    public Sprite img_Norm;
    public Sprite img_Over;
    public Image rtrnImg;

    void OnMouseOver()
    {
        rtrnImg.sprite = img_Over;
    }
    void OnMouseExit()
    {
        rtrnImg.sprite = img_Norm;

    }
    void OnMouseDown()
    {
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(0);
    }
}
