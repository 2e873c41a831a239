using UnityEngine;

// A monster's health; a kill pays its coins to the player's settings.
public class MobBehaviour : MonoBehaviour
{
    public int health = 3;
    public int killCoins = 10;

    public void wound(int damage, bool critical, int particleType)
    {
        health -= damage;
        if (health <= 0)
        {
            MyPlayerSettings.instance.monstersKillsCoins += killCoins;
            Destroy(gameObject);
        }
    }
}
