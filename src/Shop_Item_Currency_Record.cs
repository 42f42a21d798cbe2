using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One currency pack in the shop: the amount it gives, its price and its buy button.
/// </summary>
public class Shop_Item_Currency_Record : MonoBehaviour
{
    public Text txt_count;
    public Text txt_price;
    public Button btn_buy;

    public void SetCount(int count)
    {
        txt_count.text = "" + count;
    }

    public void SetPrice(int price)
    {
        txt_price.text = "" + price;
    }
}
