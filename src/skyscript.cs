using UnityEngine;
using UnityEngine.UI;

public class skyscript : MonoBehaviour
{
    public float speed;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The offset grows without bound, so the sky repeats only under the texture's wrap mode.
        Rect uvRect = new Rect(Time.time * speed, 0, 1, 1);
        gameObject.GetComponent<RawImage>().uvRect = uvRect;
    }
}
