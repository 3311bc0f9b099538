/*
 * Tracks health: each hit subtracts damage, then raises the hurt event while health stays
 * positive, otherwise the death event.
 */
using UnityEngine;

public class ActiveUnit : MonoBehaviour
{
    public delegate void DeathAction();
    public delegate void HurtAction(int damage);

    public event DeathAction OnDeath;
    public event HurtAction OnHurt;

    public int health = 10;

    public void Hurt(int damage)
    {
        health -= damage;
        if(health > 0)
            OnHurt(damage);
        if(health <= 0)
            OnDeath();
    }

}
