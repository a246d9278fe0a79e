/*
 * Handles the player's input and landings. A tap or Space jumps when grounded and slams downward
 * otherwise. Each trigger touch counts as a landing that feeds the score, coins, win check, floor
 * brightness and color, player color and camera speed.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
    private float jump;
    [SerializeField]
    private float downSpeed;
    [SerializeField]
    private GameObject collisionParticle;
    [SerializeField]
    private Material playerMat;
    [SerializeField]
    private AudioClip jumpSFX, downSFX;

    private bool particles;

    private Rigidbody myRigidbody;
    private bool grounded;
    private Score score;
    private Floor floor;
    private Camera camera;
    private Shop shop;
    private LevelLoader level;
    private bool touchChk;
    // Start is called before the first frame update
    void Start()
    {
        myRigidbody = GetComponent<Rigidbody>();
        score = FindObjectOfType<Score>();
        floor = FindObjectOfType<Floor>();
        shop = FindObjectOfType<Shop>();
        // This runs before any landing, so the color uses whatever brightness and color the floor
        // holds at that point.
        playerMat.SetColor("Color_520B3D36", floor.GetColor() * floor.GetBrightness());
        camera = FindObjectOfType<Camera>();
        level = FindObjectOfType<LevelLoader>();
        grounded = false;
    }

    // Update is called once per frame
    void Update()
    {
        Jump();
    }

    private void Jump()
    {
        // touchChk makes a held touch count only once and clears only when no fingers are down;
        // Space uses key-down instead.
        if ((Input.touchCount > 0 && touchChk == false) || Input.GetKeyDown(KeyCode.Space))
        {
            if (grounded)
            {
                AudioSource.PlayClipAtPoint(jumpSFX, this.transform.position, .25f);
                myRigidbody.velocity = new Vector3(myRigidbody.velocity.x, jump, myRigidbody.velocity.z);
                grounded = false;
            }
            else
            {
                // In the air, the press becomes a straight drop at downSpeed and marks the next
                // landing for a particle burst.
                myRigidbody.velocity = new Vector3(0, downSpeed, 0);
                particles = true;
                AudioSource.PlayClipAtPoint(downSFX, this.transform.position, .25f);
            }
            touchChk = true;
        }
        else if(Input.touchCount == 0)
        {
            touchChk = false;
        }

    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        score.AddScore();
        SaveManager.Instance.AddCoins();
        level.winChk();
        level.SetGoldInGameText();
        grounded = true;
        floor.AddBrightness();
        // SetColor must run before SetPlayerColor so that the player picks up the floor's new
        // random color and brightness.
        floor.SetColor();
        SetPlayerColor();
        camera.SetCameraspeed();
        if (particles == true)
        {
            
            // The burst is placed at a fixed height under the player, rotated 90 degrees on X, and
            // removed after two seconds.
            GameObject objectHit = Instantiate(collisionParticle, new Vector3(transform.position.x, -0.8f, transform.position.z), Quaternion.identity);
            objectHit.GetComponent<Transform>().Rotate(90, 0, 0);
            Destroy(objectHit, 2);

        }
        
        particles = false;
    }

    public void SetPlayerColor()
    {
        // Uses double the floor brightness, so the player stays brighter than the floor.
        playerMat.SetColor("Color_520B3D36", floor.GetColor() * floor.GetBrightness() * 2);
    }
}
