using UnityEngine;

// The player's settings for the session: the first instance is kept across scenes, a later one is
// destroyed.
public class MyPlayerSettings : MonoBehaviour
{
    public static MyPlayerSettings instance;

    public int currentGunDamage = 1;
    public int playerHealth = 100;
    public bool SetRivive;
    public Vector3 riviveCameraPosition;
    public float CameraOffsetX, CameraOffsetY, CameraOffsetZ;
    // True only once ads are bought off; nothing in this code does that.
    public bool AdsDisabled;
    public int monstersKillsCoins;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void RateUrl()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    // Destroys the kept settings, so the next scene's own instance takes over.
    public void deletePlayerSettingsPrefab()
    {
        Destroy(gameObject);
    }
}
