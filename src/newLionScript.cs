using UnityEngine;

public class newLionScript : MonoBehaviour
{
    /// <summary>
    /// Static initializers run once, on first use, so later resolution or orientation changes are
    /// ignored.
    /// </summary>
    public static float aspectRatio = (float)Screen.width / Screen.height;
    /// <summary>
    /// E.g. 1920x1080: 1.78 / 1.5 ≈ 1.19. A 1.5 ratio gives 1.
    /// </summary>
    public static float scaleFactor = aspectRatio / 1.5f;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
