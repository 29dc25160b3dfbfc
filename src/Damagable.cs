/*
 * Plays this object's AudioSource on each collision unless it is already playing, and adds the
 * impulse's squared magnitude to ZgoombaBehavior.instance.fImpact.
 */
using UnityEngine;
using System.Collections;

public class Damagable : MonoBehaviour
{
    public AudioSource SFX;

    void Start()
    {
        StartCoroutine(LoadSFX());
    }

    IEnumerator LoadSFX()
    {
        // Collisions in the first half second are silent but still counted.
        yield return new WaitForSeconds(0.5f);
        SFX = gameObject.GetComponent<AudioSource>();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (SFX != null && !SFX.isPlaying)
            SFX.Play();
        ZgoombaBehavior.instance.fImpact +=  collision.impulse.sqrMagnitude;
    }


}
