using UnityEngine;

public class Camera : MonoBehaviour
{
    private float cameraSpeed;
    private float startSpeed;
    private Score score;
    // Start is called before the first frame update
    void Start()
    {
        score = FindObjectOfType<Score>();
        // Integer overload, so the value is a whole number from -20 to 19.
        startSpeed = Random.Range(-20, 20);
        cameraSpeed = -10;
    }
    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0, cameraSpeed * Time.deltaTime, 0);
    }

    public void SetCameraspeed()
    {
        // Integer division: a score of 35 gives 3, plus startSpeed. Until the first call the speed
        // stays at -10.
        cameraSpeed = score.GetScore() / 10 + startSpeed;
    }
}
