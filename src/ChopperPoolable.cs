/*
 * Enemy type that keeps EnemyPoolable's behaviour; its OnAwake override does nothing.
 */
using UnityEngine;

/// <summary>
/// Poolable enemy for choppers
/// </summary>
public class ChopperPoolable : EnemyPoolable
{
    public override void OnAwake()
    {

    }
}
