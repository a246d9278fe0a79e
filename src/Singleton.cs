using UnityEngine;

public class Singleton : MonoBehaviour
{
    /// <summary>
    /// Hides this object at start when the saved opti flag is false.
    /// </summary>
    void Start()
    {
        //change which objects are active when game starts so you can customize but not remake SaveManager instance
        gameObject.SetActive(SaveManager.Instance.state.opti); 
    }
}
