/*
 * Empties the particle system each time the object is enabled, so a reused object shows no
 * particles left from its last use.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleClear : MonoBehaviour
{
    private ParticleSystem parts;

    void Awake()
    {
        parts = GetComponent<ParticleSystem>();
    }

    private void OnEnable()
    {
        parts.Clear();
    }
}
