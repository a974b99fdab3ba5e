/*
 * Each update moves the bullet along its direction at 40 units a second and then checks a 0.5
 * sphere on layer 23. The first collider with an AniBase on itself or a parent takes 1 damage, and
 * the bullet deactivates.
 */
using UnityEngine;

//子弹: 沿方向飞行, 碰到敌机(第23层)时造成伤害并消失
public class AniBullet : AniBase {

    private const float Speed = 40f;
    private const float Power = 1f;
    private const float HitRadius = 0.5f;
    /// <summary>
    /// A bit mask selecting layer 23 only.
    /// </summary>
    private const int EnemyMask = 1 << 23;

    /// <summary>
    /// Not normalized here, so a longer vector flies faster.
    /// </summary>
    private Vector3 direction;

    public void SetDirection(Vector3 dir)
    {
        direction = dir;
    }

    public override void UpdateBehaviour(float deltaTime, Vector3 pos, int state, int section, Vector3 camPos)
    {
        base.UpdateBehaviour(deltaTime, pos, state, section, camPos);
        transform.position += direction * Speed * deltaTime;
        foreach (Collider collider in Physics.OverlapSphere(transform.position, HitRadius, EnemyMask))
        {
            AniBase target = collider.GetComponentInParent<AniBase>();
            if (target != null)
            {
                target.Damage(Power);
                gameObject.SetActive(false);
                // Returning after the first target means one bullet damages one target.
                return;
            }
        }
    }
}
