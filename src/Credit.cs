/*
 * Shows the credits over a still of the current screen: the on button captures the frame into
 * MainImage and opens the animation object, and the off button closes it and frees the still.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Credit : MonoBehaviour
{
    public GameObject CreditCanvasAnimation;
    public Image MainImage;
    public Image CreditImage;

    [SerializeField]
    Sprite credit_sprite;

    public Canvas CreditCanvas;

    // Start is called before the first frame update
    void Start()
    {
        CreditImage.sprite = credit_sprite;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CreditButtonON()
    {
        StartCoroutine(TakeScreenShot());
        OptionSE.Click_SE();
    }

    IEnumerator TakeScreenShot()
    {
        // ReadPixels needs the finished frame, so capture waits for the end of rendering.
        yield return new WaitForEndOfFrame();

        Texture2D texture = new Texture2D(Screen.width, Screen.height);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        // Yielding the assigned sprite lets one frame pass before the animation object is shown.
        yield return MainImage.sprite = Sprite.Create(texture, new Rect(0, 0, Screen.width, Screen.height), Vector2.zero);
        CreditCanvasAnimation.SetActive(true);
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3);
        CreditCanvasAnimation.SetActive(false);
        CreditCanvas.enabled = true;
    }

    public void CreditButtonOFF()
    {
        CreditCanvasAnimation.SetActive(false);
        OptionSE.Click_SE();
        // Each opening makes a new still, so this one is released.
        Destroy(MainImage.sprite.texture);
        Destroy(MainImage.sprite);
    }

    
}
