/*
 * Quit button that swaps its sprite on hover and closes the application on click.
 */
using UnityEngine.UI;

using UnityEngine;

public class quitButton : MonoBehaviour
{
    public Image qtImg;
    public Sprite imgOver;
    public Sprite imgNorm;

    void OnMouseOver()
    {
        qtImg.sprite = imgOver;
    }
    void OnMouseExit()
    {
        qtImg.sprite = imgNorm;

    }
    void OnMouseDown()
    {
        Application.Quit();
    }
}
