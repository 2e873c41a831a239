using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Text LevelText;
    /// <summary>
    /// An int, not a bool; zero unless set in the Inspector.
    /// </summary>
    public int Unlocked;

    // Start is called before the first frame update
    void Start()
    {

    }
}
