/*
 * Writes the frame rate, taken from the last frame's time, into this object's Text component each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsCounter : MonoBehaviour
{
    private Text fpsText;
    private float Fps;
    private void Awake()
    {
    }
    private void Start()
    {
        this.fpsText = this.GetComponent<Text>();
    }
    private void Update()
    {
        // Truncated to a whole number: a 0.016 s frame gives 62.
        this.Fps = (int)(1f / Time.deltaTime);
        this.fpsText.text = "FPS: " + this.Fps;
    }
}
