/*
 * Plays the particle system while this trigger overlaps any collider tagged Wires and stops it on
 * exit; it starts paused.
 */
using UnityEngine;

public class lightningTouch : MonoBehaviour
{
    public ParticleSystem particleSys;

    void Start()
    {
        particleSys.Pause();
    }
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Wires")
        {
            particleSys.Play();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Wires")
        {
            particleSys.Stop();
        }
    }
}
