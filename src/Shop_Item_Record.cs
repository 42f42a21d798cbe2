using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One bonus in the shop or inventory grid: its effect type, picture, "count/max" text and button.
/// </summary>
public class Shop_Item_Record : MonoBehaviour
{
    public int typeEffect;
    public Image img;
    public Text cnt;
    public Text txt_buy;
    public Button btn_buy;

    public void LoadImage(Sprite spr)
    {
        img.sprite = spr;
    }

    public void LoadCount(int value, int valueMax)
    {
        cnt.text = value + "/" + valueMax;
    }
}
