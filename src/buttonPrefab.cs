using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the label and image on a generic button from values given in the Inspector.
/// </summary>
public class buttonPrefab : MonoBehaviour
{
    public string Text;
    public Text ButtonText;
    public Sprite ButtonImage;


    // Use this for initialization
    private void Start()
    {
        ButtonText.gameObject.GetComponent<Text>().text = Text;

        GetComponent<Image>().sprite = ButtonImage;
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
