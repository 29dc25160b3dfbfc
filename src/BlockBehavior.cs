/*
 * Child renderers start hidden and are revealed when an object named "Zgoomba" collides with this
 * block or when a collider named "Triggers" enters it. Each revealed renderer's GameObject moves
 * from ZgoombaBehavior.instance.Hiddens to Founds. Separately, Rigs tracks the Rigidbodies of
 * "Explodable"-tagged objects in contact, added on collision enter and removed on exit.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockBehavior : MonoBehaviour
{
    public Renderer[] rens;

    private void Awake()
    {
        Rigs = new List<Rigidbody>();
        // GetComponentsInChildren includes this object's own Renderer, so the block itself is
        // hidden too.
        rens = gameObject.GetComponentsInChildren<Renderer>();

        foreach (Renderer r in rens)
            r.enabled = false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.CompareTo("Zgoomba") == 0)
        {
            foreach (Renderer r in rens)
                if (!r.enabled)
                {
                    r.enabled = true;
                    ZgoombaBehavior.instance.Hiddens.Remove(r.gameObject);
                    ZgoombaBehavior.instance.Founds.Add(r.gameObject);
                }
        }

        else if (collision.gameObject.tag.CompareTo("Explodable") == 0)
        {
            // A body touching twice is added twice; each exit removes only one copy per body.
            Rigs.AddRange(collision.gameObject.GetComponentsInChildren<Rigidbody>());
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.tag.CompareTo("Explodable") == 0)
        {
            foreach (Rigidbody rig in collision.gameObject.GetComponentsInChildren<Rigidbody>())
                Rigs.Remove(rig);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name.CompareTo("Triggers") == 0)
        {
            // Same reveal as the collision path, so either path reveals a renderer at most once.
            foreach (Renderer r in rens)
                if (!r.enabled)
                {
                    r.enabled = true;
                    ZgoombaBehavior.instance.Hiddens.Remove(r.gameObject);
                    ZgoombaBehavior.instance.Founds.Add(r.gameObject);
                }

        }

    }

    public List<Rigidbody> Rigs;
}
