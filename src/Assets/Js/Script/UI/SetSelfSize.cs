using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Forces this rect to a fixed 1080 by 1730 size at start.
/// </summary>
public class SetSelfSize : MonoBehaviour
{
    RectTransform self;
    // Start is called before the first frame update
    void Start()
    {
        self = this.GetComponent<RectTransform>();
        self.sizeDelta = new Vector2(1080, 1730);
    }
}
