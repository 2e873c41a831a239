using UnityEngine;

// The shop panel; defaultItem is the item it shows first.
public class ShopManager : MonoBehaviour
{
    public static int defaultItem;
}
