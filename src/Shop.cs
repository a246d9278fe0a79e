using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    [SerializeField] private Material floorMat, playerMat;
    /// <summary>
    /// Prices are indexed by the child order of colorPanel and must line up with colors; index 0 is
    /// free.
    /// </summary>
    private int[] colorCost = {0, 100, 100, 300, 300, 300, 500, 500, 500, 1000};
    /// <summary>
    /// Prices are indexed by the child order of boxPanel and must line up with texture.
    /// </summary>
    private int[] textureCost = {0, 50, 50, 150, 150, 150, 250, 250, 250, 500};
    private Color[] colors = {Color.red, Color.green, Color.blue, Color.yellow, Color.magenta, Color.cyan, new Color(1f, 0.34f, 0f, 1f),
                new Color(0.2f, 0f, 0.8f, 0f), new Color(0f, 1f, 0.55f, 0f), Color.white};

    [SerializeField] private Transform colorPanel, boxPanel;
    [SerializeField] private GameObject colorPanelButtons, colorBuyButton, switchColor, switchColorBuyButton;
    private bool colorPreview;
    [SerializeField] private GameObject boxObj;
    private float colorBrightness;
    private SaveState state;
    public Text coinAmount;
    public Text colorBuySetText, textureBuySetText, colorSwitchBuyText;
    [SerializeField] private GameObject colorSwitchText;
    public int selectedColorIndex;
    private int selectedTextureIndex;
    private int activeColorIndex;
    private int activeTextureIndex;
    [SerializeField] private Texture[] texture;
    private Transform bottomTransform;
    private double timePassed;
    private void Start() {
        InitShop();
        // Set after InitShop but before any click can reach SetColor. Color * float scales all
        // four channels, so red becomes (10, 0, 0, 10).
        colorBrightness = 10f;
        UpdateGold();
        colorPreview = true;
    }

    void Update() {
        Quaternion currRotation = boxObj.transform.rotation;
        timePassed += Time.deltaTime / 5f;
        // Quaternion components lie in -1..1, so each axis turns 1 to 3 degrees every frame, not
        // scaled by Time.deltaTime.
        boxObj.transform.Rotate(new Vector3(currRotation.x + 2f, currRotation.y + 2f , currRotation.z + 2f));
    }




    //initializes listeners for shop UI
    public void InitShop() {
        if (colorPanel == null || boxPanel == null) {
            Debug.Log("You Did not assign color/trail panel in the inspector");
        }

        int i = 0;

        foreach (Transform t in colorPanel) {
            // Copy the counter so each listener keeps its own index; capturing i would hand every
            // button the final count.
            int currentIndex = i;
            // Every child needs a Button, and its position sets the index used for price and
            // ownership.
            Button button = t.GetComponent<Button>();
            button.onClick.AddListener(()=>{
                OnColorSelect(currentIndex);
                
            });

            i++;
        }

        i = 0;

        foreach (Transform t in boxPanel) {
            int currentIndex = i;
            Button button = t.GetComponent<Button>();
            button.onClick.AddListener(()=>{
                OnTextureSelect(currentIndex);
                
            });
            i++;
        }
    }

    //updates texture buy set text when new tile is selected, from listener 
    private void OnTextureSelect(int currentIndex) {
        // Stored before the label update so the buy/set button acts on this tile.
        selectedTextureIndex = currentIndex;
        if (SaveManager.Instance.IsTextureOwned(currentIndex)) {
            textureBuySetText.text = "select";
        } else {
            textureBuySetText.text = "Buy: " + textureCost[currentIndex];
        }
        
    }

    //updates color buy set test when new color is selected, from listener
    private void OnColorSelect(int currentIndex) {
        
        selectedColorIndex = currentIndex;
        if (SaveManager.Instance.IsColorOwned(currentIndex)) {
            colorBuySetText.text = "select";
        } else {
            colorBuySetText.text = "Buy: " + colorCost[currentIndex];
        }
    }

    //sets player and floor to new color
    private void SetColor(int index) {
        colorBuySetText.text = "Current";
        // Floor and player get the same scaled colour so they always match.
        floorMat.SetColor("Color_520B3D36", colors[index] * colorBrightness);
        playerMat.SetColor("Color_520B3D36", colors[index] * colorBrightness);
        // Picking a fixed colour turns the colour switch off.
        SaveManager.Instance.ColorSwitchFalse();
        SaveManager.Instance.SetPlayerColor(index);
        Debug.Log(SaveManager.Instance.GetColorSwitch());
    }

    //update UI text to reflect current number of coins
    private void UpdateGold() {
        coinAmount.text = SaveManager.Instance.state.coins.ToString();
    }

    //set the player texture to a new texture
    private void SetTexture(int index) {
        textureBuySetText.text = "current";
        playerMat.SetTexture("Texture2D_B342AE1F", texture[index]);
        SaveManager.Instance.SetPlayerTexture(index);
        // Picking a texture also turns the colour switch off.
        SaveManager.Instance.ColorSwitchFalse();
    }

    //on "buy/set" button, check if you should set color if owned or buy if not
    public void OnColorBuySet() {
        //selectedColorIndex is just the currently selected button
        
          //if the selected color is owned, set it
          if (SaveManager.Instance.IsColorOwned(selectedColorIndex)) {
            SetColor(selectedColorIndex);
          } else {
            //bool of transaction  try to buy it if succesfull, you set the color
            if (SaveManager.Instance.BuyColor(selectedColorIndex, colorCost[selectedColorIndex])) {
                SetColor(selectedColorIndex);
                UpdateGold();
            } else {
                Debug.Log("Not Enough");
            }
         }

    }

    //on "buy/set" button, check if you should set texture if owned or buy if not
    public void OnTextureBuySet() {
        //selectedTextureIndex is just the currently selected button
        
          //if the selected texture is owned, set it
          if (SaveManager.Instance.IsTextureOwned(selectedTextureIndex)) {
            SetTexture(selectedTextureIndex);
          } else {
            //bool of transaction  try to buy it if succesfull, you set the texture
            if (SaveManager.Instance.BuyTexture(selectedTextureIndex, textureCost[selectedTextureIndex])) {
                SetTexture(selectedTextureIndex);
                UpdateGold();
            } else {
                Debug.Log("Not Enough");
            }
         }

    }

    public void SetColorSwitch() {
        
        if (SaveManager.Instance.state.colorSwitchUnlocked) {
            colorSwitchBuyText.text = "Select";
        } else {
            colorSwitchBuyText.text = "Buy: $0.99";
        }
    }

    public void EquipColorSwitch() {
        // Does nothing until unlocked; Save persists the choice.
        if (SaveManager.Instance.state.colorSwitchUnlocked) {
            SaveManager.Instance.state.colorSwitch = true;
            SaveManager.Instance.Save();
            colorSwitchBuyText.text = "Selected";
            return;
        }
    }
    public void OtherColors() {
        // colorPreview starts true, so the first call swaps the palette for the switch view.
        if (colorPreview) {
            colorPanelButtons.SetActive(false);
            colorBuyButton.SetActive(false);
            switchColor.SetActive(true);
            switchColorBuyButton.SetActive(true);
            colorSwitchText.SetActive(true);
            colorPreview = false;
        } else {
             colorPanelButtons.SetActive(true);
            colorBuyButton.SetActive(true);
            switchColor.SetActive(false);
            switchColorBuyButton.SetActive(false);
            colorPreview = true;
            colorSwitchText.SetActive(false);
        }
    }
}
