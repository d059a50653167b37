/*
 * Menu play button that swaps sprites on hover and click, starts the music and loads scene 1, the
 * scene PlayerController reloads after death.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using UnityEngine;

public class playButton : MonoBehaviour
{
    public Image plImg;
    public Sprite imgNorm;
    public Sprite imgOver;
    public Sprite imgClick;
    public AudioSource playMusic;

    void Start()
    {

    }

    void OnMouseOver()
    {
        plImg.sprite = imgOver;
    }
    void OnMouseExit()
    {
        plImg.sprite = imgNorm;

    }
    void OnMouseDown()
    {
        playMusic.Play();
        plImg.sprite = imgClick;
        SceneManager.LoadScene(1);

    }
}
