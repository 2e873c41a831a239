/*
 * A mob type with no behaviour of its own beyond MobBehaviour.
 */
using UnityEngine;


public class Ai_monster_2 : MobBehaviour
{
}
