/*
 * Colors the floor material from a palette scaled by a brightness that grows with each landing.
 * The index is the saved player color, or, when color switching is on, a random pick made in
 * SetColor that GetColor returns so the player can match it.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
    [SerializeField]
    private Material floorMat;
    private Shop shop;

    /// <summary>
    /// There are eleven entries, and the saved player color is used as an index here, so it must
    /// stay within 0 to 10.
    /// </summary>
    private Color[] colors = new Color[] { Color.red, Color.green, Color.blue, Color.yellow, Color.magenta, 
                                            Color.cyan, new Color(1f, 0.34f, 0f, 1f), new Color(0.2f, 0f, 0.8f, 0f),
                                            new Color(0f, 1f, 0.55f, 0f), Color.white, Color.black};

    [SerializeField]
    private float maxBright = 50f;
    public float colorBrightness;
    [SerializeField]
    private float brightnessSpeed;
    [SerializeField]
    private Material playerMat;
    private int randomColor;
    // Start is called before the first frame update
    void Start()
    {
        shop = FindObjectOfType<Shop>();
        colorBrightness = -1;
    }

    public void AddBrightness()
    {
        // The cap is checked before adding, so brightness can end one step past maxBright;
        // AddEndBrightness adds 20 with no cap.
        if (colorBrightness < maxBright) {
            colorBrightness += brightnessSpeed;
        }
    }
    public void AddEndBrightness()
    {
        colorBrightness += 20;
    }

    public void SetColor()
    {
        // Picks indices 0 to 8, so the last two palette entries are reachable only through the
        // saved player color.
        randomColor = Random.Range(0, 9);
        if(SaveManager.Instance.GetColorSwitch() == false)
        {
            floorMat.SetColor("Color_520B3D36", colors[SaveManager.Instance.GetPlayerColor()] * colorBrightness);
        }
        else if(SaveManager.Instance.GetColorSwitch() == true)
        {
            floorMat.SetColor("Color_520B3D36", colors[randomColor] * colorBrightness);
        }
    }
    public float GetBrightness()
    {
        return colorBrightness;
    }
    public Color GetColor()
    {
        if(SaveManager.Instance.GetColorSwitch() == false)
        {
            return colors[SaveManager.Instance.GetPlayerColor()];
        }
        else
        {
            // Returns the color from the last SetColor call, or index 0 if SetColor has not run
            // yet.
            return colors[randomColor];
        }
    }
}
