/*
 * Sizes this RectTransform to its Image sprite's texture pixel dimensions and moves it to the
 * anchor origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSelfSize1 : MonoBehaviour
{
    void Start()
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<Image>().sprite.texture.width, GetComponent<Image>().sprite.texture.height);
        GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,0);
    }
}
