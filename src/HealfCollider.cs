/*
 * While a gun-tagged collider stays inside this trigger during shooting, it wounds the mob on this
 * object's root with the current gun damage.
 */
using UnityEngine;

public class HealfCollider : MonoBehaviour 
{

    void OnTriggerStay(Collider collision)
    {
        if (collision.CompareTag("gun")&&shoting.shoot)
        {
            transform.root.GetComponent<MobBehaviour>().wound(MyPlayerSettings.instance.currentGunDamage, false,bullet.PartileType);
            print("gun collision!!!!!!");
        }
    }
}
