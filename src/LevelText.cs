using UnityEngine;
using UnityEngine.UI;

public class LevelText : MonoBehaviour
{
    [SerializeField]
    private Text levelText, nextLevelText, highScoreText;
    // Start is called before the first frame update
    void Start()
    {
        // Set once at scene start, so it is not refreshed by NextLevel within the same scene.
        levelText.text = SaveManager.Instance.GetLevel().ToString();
        nextLevelText.text = SaveManager.Instance.GetNextLevel().ToString();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
