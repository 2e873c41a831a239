using UnityEngine;

// The top panel of a level; its weapons scroll panel is closed on request, such as by a pause.
public class upPanel : MonoBehaviour
{
    public static bool isWeaponsScrollPanelActive;
    public static bool hideWeaponsScrollPanel;

    public GameObject weaponsScrollPanel;

    public void openWeaponsScrollPanel()
    {
        weaponsScrollPanel.SetActive(true);
        isWeaponsScrollPanelActive = true;
    }

    public void HideIfClickedOutside()
    {
        weaponsScrollPanel.SetActive(false);
        isWeaponsScrollPanelActive = false;
        hideWeaponsScrollPanel = false;
    }
}
