/*
 * Resume unfreezes time and hides this panel; Restart hides it, deletes the player settings prefab
 * and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class closeSelfPanel : MonoBehaviour
{
    public void Resume()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    public void Restart()
    {
        gameObject.SetActive(false);
        MyPlayerSettings.instance.deletePlayerSettingsPrefab();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
