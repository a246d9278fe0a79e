using UnityEngine;

public class Log : MonoBehaviour
{
    [SerializeField]
    private Material[] materials;
    private Renderer rend;
    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
        rend.sharedMaterial = materials[0];
        // Each log removes itself 5 s after it appears.
        Destroy(this.gameObject, 5);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter(Collision collision)
    {
        // Any collision switches to the second material, so at least two materials are required.
        rend.sharedMaterial = materials[1];
    }
}
