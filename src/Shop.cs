/*
 * Runs the shop menu, with a home panel and two sub-panels: bonus effects bought with in-game
 * coins or dollars, and dollar packs bought through Unity IAP. OpenWindow and Back switch panels
 * and record the panel in activeWindow, and they move the shared title and back button under the
 * visible panel. Each panel's items are built once by a coroutine the first time it opens and then
 * only refreshed. Opening an item fills the buy window from Set_Cost_Monet; ValueUp and ValueDown
 * keep the quantity so that owned plus bought stays within five, and the buy methods change Global
 * currency and inventory, then save. Completed real-money purchases arrive through the
 * PurchaseMaster event and add dollars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class Shop : MonoBehaviour {

    public GameObject shopBonuses;
    public GameObject shopCurrency;

    public GameObject buttons;
    public GameObject prefab_item_buy;
    public GameObject prefab_item_currency;

    public GameObject windowBuy;
    public GameObject btn_back;

    public GameObject scroll;
    public GameObject scrollCurrency;

    public Text txt_name;
    public Text txt_main;
    public Text txt_bonuses;
    public Text txt_currency;

    public Button btn_buyMonet;
    public Button btn_buyDollar;

    public Text txt_costMonet;
    public Text txt_costDollar;
    public Text txt_count;
    public Text txt_valueCount;
    /// <summary>
    /// Only changed through ValueCount, which keeps it within 0..5; the text labels read this field
    /// directly.
    /// </summary>
    int valueCount;

    public Image img_Item_Buy;

    public List<Shop_Item_Record> list_items = new List<Shop_Item_Record>();
    public List<int> list_num_effects_for_buy = new List<int>();
    public List<Shop_Item_Currency_Record> list_items_currency = new List<Shop_Item_Currency_Record>();
    /// <summary>
    /// Layout of the bonus grid: three columns 160 apart starting at x -160, rows 145 apart going
    /// down from y 125; currency rows go down 135 apart from y 130.
    /// </summary>
    readonly Vector3 startPosItem = new Vector3(-160, 125, 0 );
    readonly Vector3 startPosItemCurrency = new Vector3(0, 130, 0);
    readonly float valueX = 160f;
    readonly float valueY = 145f;
    readonly float valueY_Cur = 135f;

    /// <summary>
    /// numActiveEffect is the effect id shown in the buy window and numActiveRecord its index in
    /// list_items; the two costs are per single unit and are multiplied by ValueCount.
    /// </summary>
    int numActiveEffect;
    int numActiveRecord;
    int costMonetActiveEffect;
    int costDollarActiveEffect;

    EffectMaster effectMaster;

    /// <summary>
    /// The panel last opened with OpenWindow: 1 for bonuses, 2 for currency, anything else for the
    /// home panel; Back uses it to decide what to close.
    /// </summary>
    int activeWindow;

    public int ValueCount
    {
        get
        {
            return valueCount;
        }

        set
        {
            valueCount = Mathf.Clamp(value, 0, 5);
        }
    }


    void Start()
    {
        // The handler is attached in Start, so purchase results are only turned into dollars once
        // this shop has started at least once.
        PurchaseMaster.OnPurchaseConsumable += PM_OnBuyDollar;
    }

    private void Update()
    {
        GetKeyCode();
    }

    void GetKeyCode()
    {
        // Every shop page number leads to Back, which decides from activeWindow whether to close
        // the buy window, return to the home panel or leave the shop.
        if (Input.GetKey(KeyCode.Escape))
            if (Time.time - Global.TimePressActivePage > Consts.timePressBtnBack)
            {
                switch (Global.numActivePage)
                {
                    case Consts.ActivePage.Shop:
                        Global.TimePressActivePage = Time.time;
                        Back();
                        break;

                    case Consts.ActivePage.Shop_Bonuses:
                        Global.TimePressActivePage = Time.time;
                        Back();
                        break;

                    case Consts.ActivePage.Shop_Currency:
                        Global.TimePressActivePage = Time.time;


                        Back();
                        break;
                }
            }
    }

    void OnEnable()
    {
        txt_bonuses.text = Global.langSystem.s_bonuses;
        txt_currency.text = Global.langSystem.s_currency;
        txt_main.gameObject.SetActive(true);

        // Always starts on the home panel; when Global.needOpenShop asks for the bonus shop, that
        // panel is opened next and the flag is cleared afterwards, so both calls stay silent.
        OpenWindow(0);

        if(Global.needOpenShop)
        {
            OpenWindow(1);
            Global.needOpenShop = false;
        }
    }


    public void OpenWindow(int n)
    {
        // The click sound is suppressed while Global.needOpenShop is set, which is during the
        // automatic opening from OnEnable.
        if (AudioMaster.instance)
            if(!Global.needOpenShop)
                AudioMaster.instance.PlaySoundClick();

        switch (n)
        {
            case 1:
                buttons.SetActive(false);
                shopBonuses.SetActive(true);
                shopCurrency.SetActive(false);
                txt_name.text = Global.langSystem.s_shopOfBonuses;
                // The title, back button and status text are moved under the panel being shown,
                // because children of an inactive panel are hidden with it.
                txt_name.transform.parent = shopBonuses.transform;
                btn_back.transform.parent = shopBonuses.transform;
                txt_main.transform.parent = shopBonuses.transform;
                txt_count.text = Global.langSystem.s_count;
                // Scrolls the grid back to the top and sets the scroll buttons to match, so only
                // moving down is offered.
                scroll.transform.localPosition = new Vector3(scroll.transform.localPosition.x, 0, scroll.transform.localPosition.z);

                scroll.GetComponent<ScrollUI>().btnDown.activeBtn = true;
                scroll.GetComponent<ScrollUI>().btnUp.activeBtn = false;
                windowBuy.SetActive(false);

                // The grid is built only once; an empty list means it has not been loaded yet, and
                // later openings only refresh each record's owned count and button label.
                if (list_items.Count == 0)
                {
                    txt_main.text = Global.langSystem.s_loading;
                    StopCoroutine(LoadItems());
                    StartCoroutine(LoadItems());
                }
                else
                {
                    txt_main.gameObject.SetActive(false);

                    for (int i = 0; i < list_items.Count; i++)
                    {
                        var item = list_items[i].GetComponent<Shop_Item_Record>();

                        item.LoadCount(Global.GetValueInvEffects(item.typeEffect).GetValue(), 5);
                        item.txt_buy.text = Global.langSystem.s_buy;
                    }

                        
                }
                   
                break;
            case 2:
                buttons.SetActive(false);
                shopBonuses.SetActive(false);
                shopCurrency.SetActive(true);
                txt_name.text = Global.langSystem.s_shopOfCurrency;
                txt_name.transform.parent = shopCurrency.transform;
                btn_back.transform.parent = shopCurrency.transform;
                txt_main.transform.parent = shopCurrency.transform;

                // The currency list is also reset to the top; its records are built on first
                // opening in the same way as the bonus grid.
                scrollCurrency.transform.localPosition = new Vector3(scroll.transform.localPosition.x, 0, scroll.transform.localPosition.z);
                scrollCurrency.GetComponent<ScrollUI>().btnDown.activeBtn = true;
                scrollCurrency.GetComponent<ScrollUI>().btnUp.activeBtn = false;

                if (list_items_currency.Count == 0)
                {
                    txt_main.text = Global.langSystem.s_loading;
                    StopCoroutine(LoadItemsCurrency());
                    StartCoroutine(LoadItemsCurrency());
                }
                else
                    txt_main.gameObject.SetActive(false);
                break;
            default:
                buttons.SetActive(true);
                shopBonuses.SetActive(false);
                shopCurrency.SetActive(false);
                txt_name.text = Global.langSystem.s_shop;
                txt_name.transform.parent = buttons.transform;
                btn_back.transform.parent = buttons.transform;
                break;
        }

        // Stored for every n, including values other than 1 and 2, which Back treats as the home
        // panel.
        activeWindow = n;
    }

    public void Back()
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        switch (activeWindow)
        {
            case 1:
                // On the bonus panel, Back first closes an open buy window and restores the
                // panel's title; only a second Back returns to the home panel.
                if (windowBuy.activeSelf)
                {
                    windowBuy.SetActive(false);
                    txt_name.text = Global.langSystem.s_shopOfBonuses;
                    txt_name.transform.parent = shopBonuses.transform;
                    btn_back.transform.parent = shopBonuses.transform;
                }
                else
                    OpenWindow(0);
                break;
            case 2:
                OpenWindow(0);
                break;

            default:
                // From the home panel, Back leaves the shop entirely by hiding both this object
                // and its parent and marking the main menu as the active page.
                Global.numActivePage = Consts.ActivePage.MainMenu;
                this.gameObject.SetActive(false);
                this.gameObject.transform.parent.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Has the same effect as Back while the buy window is open, but does not depend on
    /// activeWindow.
    /// </summary>
    public void CloseWindowBuy()
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        windowBuy.SetActive(false);
        txt_name.text = Global.langSystem.s_shopOfBonuses;
        txt_name.transform.parent = shopBonuses.transform;
        btn_back.transform.parent = shopBonuses.transform;
    }

    public void OpenWindowBuy(int numRecord)
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        // numRecord is the index shared by list_num_effects_for_buy and list_items, because
        // LoadItems builds the records in list order; effectMaster is set by LoadItems, which also
        // creates the buttons that call this method.
        numActiveEffect = list_num_effects_for_buy[numRecord];
        numActiveRecord = numRecord;
        windowBuy.SetActive(true);
        txt_name.text = Global.langSystem.s_buy;

        img_Item_Buy.sprite = effectMaster.Get_Effect_Sprite(numActiveEffect);

        int costMonet;
        int costDollar;

        // Unit prices; the dollar price follows from the coin price unless the effect has a
        // separate one.
        Set_Cost_Monet(numActiveEffect, out costMonet, out costDollar);

        costMonetActiveEffect = costMonet;
        costDollarActiveEffect = costDollar;

        // Starts at one unit, or zero when the player already owns five, since 1 > 5 - 5; with
        // zero, CheckPossibleBuy hides both buy buttons.
        ValueCount = 1;

        if (ValueCount > 5 - Global.GetValueInvEffects(numActiveEffect).GetValue())
            ValueCount = 0;

        txt_valueCount.text = "" + valueCount;

        SetValuesCost(costMonet * ValueCount, costDollar * ValueCount);
        CheckPossibleBuy();
        
        txt_name.transform.parent = windowBuy.transform;
        btn_back.transform.parent = windowBuy.transform;
    }

    /// <summary>
    /// A negative total marks a currency that cannot be used, clearing its label and disabling its
    /// button; CheckPossibleBuy, which always runs right after, sets the final interactable state.
    /// </summary>
    public void SetValuesCost(int monet, int dollar)
    {
        if (monet < 0)
        {
            btn_buyMonet.interactable = false;
            txt_costMonet.text = "";
        }
        else
        {
            btn_buyMonet.interactable = true;
            txt_costMonet.text = ""+monet;
        }

        if (dollar < 0)
        {
            btn_buyDollar.interactable = false;
            txt_costDollar.text = "";
        }
        else
        {
            btn_buyDollar.interactable = true;
            txt_costDollar.text = "" + dollar;
        }
           
    }

    public void ValueUp()
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        ValueCount++;

        // Limits the quantity to what fits under five: owning 3 allows at most 2, so stepping from
        // 2 to 3 is pulled back to 2.
        if (ValueCount > 5 - Global.GetValueInvEffects(numActiveEffect).GetValue())
            ValueCount = 5 - Global.GetValueInvEffects(numActiveEffect).GetValue();

        txt_valueCount.text = ""+valueCount;
        SetValuesCost(costMonetActiveEffect * ValueCount, costDollarActiveEffect * ValueCount);
        CheckPossibleBuy();
    }

    public void ValueDown()
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        ValueCount--;

        // The same limit is reapplied when stepping down; if more than five are owned, the limit
        // is negative and the clamp in ValueCount turns it into 0.
        if (ValueCount > 5 - Global.GetValueInvEffects(numActiveEffect).GetValue())
            ValueCount = 5 - Global.GetValueInvEffects(numActiveEffect).GetValue();

        txt_valueCount.text = "" + valueCount;
        SetValuesCost(costMonetActiveEffect * ValueCount, costDollarActiveEffect * ValueCount);

        CheckPossibleBuy();
    }

    /// <summary>
    /// Each button is enabled only when the balance covers quantity times unit price; when the
    /// quantity is zero both buttons are hidden.
    /// </summary>
    public void CheckPossibleBuy()
    {
        if (Global.money.GetValue() < costMonetActiveEffect * ValueCount)
            btn_buyMonet.interactable = false;
        else
            btn_buyMonet.interactable = true;

        if (Global.dollar.GetValue() < costDollarActiveEffect * ValueCount)
            btn_buyDollar.interactable = false;
        else
            btn_buyDollar.interactable = true;

        if(ValueCount > 0)
        {
            btn_buyMonet.gameObject.SetActive(true);
            btn_buyDollar.gameObject.SetActive(true);
        }
        else
        {
            btn_buyMonet.gameObject.SetActive(false);
            btn_buyDollar.gameObject.SetActive(false);
        }
    }

    public void Buy_for_monets()
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        // The balance and quantity are checked again at purchase time; if they fail, the buy
        // window closes without changes.
        if (Global.money.GetValue() < costMonetActiveEffect * ValueCount || ValueCount < 1)
        {
            Back();
            return;
        }
           

        // Currency is taken first, then the owned count is raised by the quantity; the main menu
        // display and this record's counter are refreshed before the data is saved.
        Global.money -= costMonetActiveEffect * ValueCount;
        Global.SetValueInvEffects(numActiveEffect, Global.GetValueInvEffects(numActiveEffect) + ValueCount);

        MainMenu.instance.SetCurrency();
        UpdateCntItem();
        Global.SaveUserData();

        // With the bonus panel active and the buy window open, Back closes the buy window and
        // returns to the grid.
        Back();
    }

    public void Buy_for_dollars()
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        if (Global.dollar.GetValue() < costDollarActiveEffect * ValueCount || ValueCount < 1)
        {
            Back();
            return;
        }
           

        Global.dollar -= costDollarActiveEffect * ValueCount;
        Global.SetValueInvEffects(numActiveEffect, Global.GetValueInvEffects(numActiveEffect) + ValueCount);

        MainMenu.instance.SetCurrency();
        UpdateCntItem();
        Global.SaveUserData();
        Back();
    }

    public void Buy_dollars_for_real(int value)
    {
        // value is the currency row index from SetButtonBuyCurrency, 0 to 3, passed as is to
        // PurchaseMaster.
        MainMenu.instance.gameObject.GetComponent<PurchaseMaster>().BuyConsumable(value);
    }

    private void PM_OnBuyDollar(PurchaseEventArgs args)
    {
        // The product's store id is compared with the names of the CountCurrencyDollar members,
        // and each match adds a fixed dollar amount, from 150 for small to 1250 for veryBig; an id
        // that matches none adds nothing but is still saved.
        string productId = args.purchasedProduct.definition.storeSpecificId;

        if (productId == Consts.CountCurrencyDollar.small.ToString()) Global.dollar += 150;
        if (productId == Consts.CountCurrencyDollar.medium.ToString()) Global.dollar += 350;
        if (productId == Consts.CountCurrencyDollar.big.ToString()) Global.dollar += 600;
        if (productId == Consts.CountCurrencyDollar.veryBig.ToString()) Global.dollar += 1250;

        MainMenu.instance.SetCurrency();
        Global.SaveUserData();
    }

    public void UpdateCntItem()
    {
        // Relies on numActiveRecord and numActiveEffect from the last OpenWindowBuy, so it must
        // run while that item is still selected.
        list_items[numActiveRecord].LoadCount(Global.GetValueInvEffects(numActiveEffect).GetValue(), 5);
    }


    public IEnumerator LoadItems()
    {
        //Для загрузки спрайтов
        yield return null;

        effectMaster = new EffectMaster();
        effectMaster.LoadSpriteAll();

        LoadNumEffectsToList();

        // Rows are the effect count divided by three, rounded up: 10 effects give 3 full rows plus
        // 1, so 4 rows, the last with one item.
        int cntRows = list_num_effects_for_buy.Count / 3;

        int plus;
        if (list_num_effects_for_buy.Count % 3 != 0)
            plus = 1;
        else
            plus = 0;

        int cntRowsRecords = cntRows + plus;

        int numRecord = 0;
        int numRows = 0;

        for (int posY = 0; posY < cntRowsRecords; posY++)
        {
            for (int posX = 0; posX < 3; posX++)
            {
                if (numRecord < list_num_effects_for_buy.Count)
                {

                    var record = Instantiate(prefab_item_buy, scroll.transform).GetComponent<Shop_Item_Record>();
        
                    // Positions follow the layout fields: the item at posX 2, posY 1 lands at
                    // (-160 + 320, 125 - 145) = (160, -20).
                    record.transform.localPosition = new Vector3(startPosItem.x + valueX * posX, startPosItem.y - valueY * posY, startPosItem.z);
                    record.typeEffect = list_num_effects_for_buy[numRecord];
                    record.LoadImage(effectMaster.Get_Effect_Sprite(record.typeEffect));

                    // Stored counts above five are cut back to five before display, so the shop
                    // never shows more than the maximum.
                    if (Global.GetValueInvEffects(record.typeEffect).GetValue() > 5)
                        Global.GetValueInvEffects(record.typeEffect).SetValue(5);

                    record.LoadCount(Global.GetValueInvEffects(record.typeEffect).GetValue(), 5);
                    record.txt_buy.text = Global.langSystem.s_buy;

                    // The grid is built one record per frame, since SetButtonBuy waits a frame
                    // after adding the listener, and list_items gets the record in the same order
                    // as list_num_effects_for_buy.
                    yield return StartCoroutine(SetButtonBuy(record.gameObject, numRecord));

                    list_items.Add(record);

                    numRecord++;
                }
            }

            numRows++;
        }

        if (numRows >= 3)
        {
            // The scroll limit grows with the number of rows; with 4 rows it is 145 * (4 - 2.65) =
            // 195.75, and with fewer than three rows it is left unchanged.
            scroll.GetComponent<ScrollUI>().maxY = valueY * (numRows - 2.65f);
        }
        
        txt_main.gameObject.SetActive(false);

        //Для загрузки спрайтов
        yield return null;
    }

    public IEnumerator LoadItemsCurrency()
    {

        // Always four packs, one per row; posY picks the pack size and price from the matching
        // Consts enums.
        int cntRowsRecords = 4;

        int numRows = 0;

        int count = 0;
        int price = 0;

        for (int posY = 0; posY < cntRowsRecords; posY++)
        {
            var record = Instantiate(prefab_item_currency, scrollCurrency.transform).GetComponent<Shop_Item_Currency_Record>();

            // Rows go down from y 130 in steps of 135, giving 130, -5, -140 and -275.
            record.transform.localPosition = new Vector3(0, startPosItemCurrency.y - valueY_Cur * posY, 0);

            switch(posY)
            {
                case 0:
                    count = (int)Consts.CountCurrencyDollar.small;
                    price = (int)Consts.PriceCurrencyDollar.small;
                    break;
                case 1:
                    count = (int)Consts.CountCurrencyDollar.medium;
                    price = (int)Consts.PriceCurrencyDollar.medium;
                    break;
                case 2:
                    count = (int)Consts.CountCurrencyDollar.big;
                    price = (int)Consts.PriceCurrencyDollar.big;
                    break;
                case 3:
                    count = (int)Consts.CountCurrencyDollar.veryBig;
                    price = (int)Consts.PriceCurrencyDollar.veryBig;
                    break;
            }

            record.SetCount(count);
            record.SetPrice(price);

            yield return StartCoroutine(SetButtonBuyCurrency(record.gameObject, numRows));

            list_items_currency.Add(record);
    
            numRows++;
        }

        if (numRows >= 3)
        {
            // With four rows the scroll limit is 135 * (4 - 2.8) = 162.
            scrollCurrency.GetComponent<ScrollUI>().maxY = valueY_Cur * (numRows - 2.8f);
        }

        txt_main.gameObject.SetActive(false);

        yield return null;
    }

    /// <summary>
    /// The order here, positive, ball, ball-shot and then weapon effects, sets each effect's index
    /// in the shop grid and in list_items.
    /// </summary>
    public void LoadNumEffectsToList()
    {
        list_num_effects_for_buy.Clear();

        for (int i = 0; i < Global.num_effects_positive.Length; i++)
            list_num_effects_for_buy.Add(Global.num_effects_positive[i]);

        for (int i = 0; i < Global.num_effects_balls.Length; i++)
            list_num_effects_for_buy.Add(Global.num_effects_balls[i]);

        for (int i = 0; i < Global.num_effects_shootBall.Length; i++)
            list_num_effects_for_buy.Add(Global.num_effects_shootBall[i]);

        for (int i = 0; i < Global.num_effects_weapon.Length; i++)
            list_num_effects_for_buy.Add(Global.num_effects_weapon[i]);
    }

    IEnumerator SetButtonBuy(GameObject go, int numRecord)
    {
        // numRecord is a parameter of each call, so each listener keeps its own index rather than
        // a loop variable's final value.
        go.GetComponent<Shop_Item_Record>().btn_buy.onClick.AddListener(() =>
            {
                OpenWindowBuy(numRecord);
            });

        yield return null;
    }

    IEnumerator SetButtonBuyCurrency(GameObject go, int value)
    {
        go.GetComponent<Shop_Item_Currency_Record>().btn_buy.onClick.AddListener(() =>
        {
            Buy_dollars_for_real(value);
        });

        yield return null;
    }

    public void Set_Cost_Monet(int type, out int monet, out int dollar)
    {
        // Both start at -1; an effect id not listed below keeps a coin price of -1, so
        // SetValuesCost blanks and disables the coin button.
        monet = -1;
        dollar = -1;

        switch (type)
        {
            //Инвентарь Позитив
            case 1://Возврат
                monet = 25;
                break;
            case 3://Удар
                monet = 50;
                break;
            case 4://Бомба
                monet = 100;
                break;
            case 7://Мягкие кирпичи
                monet = 75;
                break;
            case 8://Быстрый отскок
                monet = 150;
                break;
            case 9://Выстрел по игроку
                monet = 300;
                break;
            case 10://Огнемёт по игроку
                monet = 300;
                break;
            //Инвентарь Нейтраль
            case 11://Второй шар
                monet = 125;
                break;
            case 13://Третий шар
                monet = 125;
                break;
            case 14://Комета по кирпичам
                monet = 100;
                break;
            case 15://Огонь по кирпичам
                monet = 300;
                break;
            case 16://Плазма по кирпичам
                monet = 500;
                break;
            case 18://Ускоренные шары
                monet = 250;
                break;
            case 17://Замедление шаров
                monet = 250;
                break;
            case 19://Лазер по кирпичам
                monet = 175;
                break;
            //Инвентарь Отрицание
            case 20://Двойной удар
                monet = 100;
                break;
            case 21://Сломать армировку
                monet = 25;
                break;
            case 26://Режим рандома
                monet = 50;
                break;
            case 27://Двойной плазменный выстрел
                monet = 250;
                break;

        }

        if(dollar < 0)
        {
            // Integer division turns coins into dollars at 25 to 1: 100 coins give 4 dollars, 175
            // give 7, and the -1 of an unlisted effect gives 0.
            dollar = monet / 25; //Коэфициент перевода из монет в доллары
        }

    }
}
