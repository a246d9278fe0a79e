/*
 * Emits bursts from this object's particle system at a fixed interval for as long as the object
 * lives. Each AddParticles call raises the burst size by one, up to maxEmission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleEffects : MonoBehaviour
{
    private ParticleSystem particleEffect;
    [SerializeField]
    private int emissionRate, maxEmission = 30;
    [SerializeField]
    private float timeBetweenEmissions;
    // Start is called before the first frame update
    void Start()
    {
        particleEffect = GetComponent<ParticleSystem>();
        // StartCoroutine runs the first burst immediately, so that burst uses the serialized
        // emissionRate before this line resets it to 1.
        StartCoroutine(EmitParticle());
        emissionRate = 1;
    }

    public void AddParticles()
    {
        if(emissionRate < maxEmission)
        {
            emissionRate += 1;
        }
    }


    private IEnumerator EmitParticle()
    {
        particleEffect.Emit(emissionRate);
        yield return new WaitForSeconds(timeBetweenEmissions);
        StartCoroutine(EmitParticle());
    }
}
