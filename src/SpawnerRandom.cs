/*
 * Once started, drops copies of the log object at random points up to range away in x and z, one
 * after each random wait between minTime and maxTime seconds, until isSpawning turns false.
 */
using System.Collections;
using UnityEngine;

public class SpawnerRandom : MonoBehaviour
{
    public bool isSpawning = true;
    [SerializeField]
    private GameObject log;
    [SerializeField]
    private float range, minTime, maxTime;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Spawn());
    }

    private IEnumerator Spawn()
    {
        while (isSpawning)
        {
            yield return new WaitForSeconds(Random.Range(minTime, maxTime));
            // The flag is checked again after the wait, so clearing it during a wait also cancels
            // the spawn that was pending.
            if (isSpawning)
            {
                Vector3 offset = new Vector3(Random.Range(-range, range), 0, Random.Range(-range, range));
                Instantiate(log, transform.position + offset, Quaternion.identity);
            }
        }
    }
}
