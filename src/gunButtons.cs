/*
 * Carries only a public GunID integer, set per button object in the Inspector.
 */
using UnityEngine;

public class gunButtons : MonoBehaviour
{
    public int GunID;
}
