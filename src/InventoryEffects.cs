using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Inventory grid for picking up to three owned effects before play. It is rebuilt every time it is
/// enabled.
/// </summary>
public class InventoryEffects : MonoBehaviour {

	public Sprite img_EmptyEffect;
	public UnityEngine.GameObject prefab_item_effect;
	public UnityEngine.GameObject scroll;
	public Text txt_main;
	public Text txt_emptyInventory;
	public Text txt_openShopForBuy;
	public GameObject btn_shop;
	private int numActiveEffect;
	private int numActiveRecord;
	public List<Shop_Item_Record> list_items = new List<Shop_Item_Record>();
	private EffectMaster effectMaster;

	private readonly Vector3 startPosItem =new Vector3(-160, 82, 0);
	private readonly float valueX = 160, valueY = 145;

	public Image[] arr_imgChoosedEffects = new Image[3];
	public Text[] arr_textCountChoosedEffects = new Text[3];
	public SecureInt[] arr_typeChoosedEffects = new SecureInt[3];


	void Start () {
	
	}

	/// <summary>
	/// Resets the scroll to the top with only the down button active, and clears the three chosen
	/// slots before rebuilding.
	/// </summary>
	void OnEnable(){
		txt_main.gameObject.SetActive (true);
		txt_emptyInventory.gameObject.SetActive (false);
		txt_openShopForBuy.gameObject.SetActive (false);
		btn_shop.SetActive (false);
		scroll.transform.localPosition = new Vector3 (scroll.transform.localPosition.x, 0, scroll.transform.localPosition.z);
		scroll.GetComponent<ScrollUI>().btnDown.activeBtn = true;
		scroll.GetComponent<ScrollUI>().btnUp.activeBtn = false;

		Clear_arr_choosedEffects ();

		// Old records are destroyed and the list emptied, so the reload always starts from zero
		// and the next check always passes.
		if (list_items.Count > 0) {
			for (int i = 0; i < list_items.Count; i++) {
				Destroy (list_items [i].gameObject);
			}
			list_items.Clear();
		}
		if (list_items.Count == 0) {
			txt_main.text = Global.langSystem.s_loading;
			StopCoroutine(LoadItems());
			StartCoroutine (LoadItems ());
		}
	}


//	ОЧИЩАЕМ МАССИВ ВЫБРАНЫХ ЭФФЕКТОВ
	public void Clear_arr_choosedEffects (){
		arr_imgChoosedEffects.ToList ().ForEach (w => {
			w.sprite = img_EmptyEffect;
		});
		arr_textCountChoosedEffects.ToList ().ForEach (w => {
			w.text = "0/0";
		});
		// A type of 0 marks an empty slot, so real effect types must not be 0.
		for (int i = 0; i < arr_typeChoosedEffects.Length; i++){
			arr_typeChoosedEffects[i].SetValue(0);
		}
	}

//	ОЧИЩАЕМ ЭЛЕМЕНТ МАССИВА ВЫБРАНЫХ ЭФФЕКТОВ ПО ЕГО ИНДЕКСУ
	public void Clear_arr_choosedEffects_byIndex(int index){
		arr_imgChoosedEffects [index].sprite = img_EmptyEffect;
		arr_textCountChoosedEffects [index].text = "0/0";
		arr_typeChoosedEffects [index].SetValue(0);
	}

//	ВЫБИРАЕМ ЭФФЕКТ И ДОБАВЛЯЕМ ЕГО В МАССИВ ВЫБРАННЫХ ЭФФЕКТОВ
	public void Set_arr_choosedEffects(Sprite spr, int type){
		if (AudioMaster.instance)
			AudioMaster.instance.PlaySoundClick ();

		int numSprite = 0;
		numActiveEffect = type;
		numActiveRecord = list_items.FindIndex (w => w.typeEffect == type);
//		ИЩЕМ, ЕСТЬ ЛИ УЖЕ ДАННЫЙ ТИП ЭФФЕКТА В МАССИВЕ ВЫБРАННЫХ ЭФФЕКТОВ, ЕСЛИ ЕСТЬ - ВЫХОДИМ ИЗ ФУНКЦИИ
		var check = arr_typeChoosedEffects.Where(w => w.GetValue() == type);
		if (check.Count () > 0)
			return;
//		ИЩЕМ ВСЕ НЕЗАПОЛНЕННЫЕ ЭЛЕМЕНТЫ МАССИВА ВЫБРАННЫХ ЭФФЕКТОВ, И ВЫБИРАЕМ первый пустой слот или 
//		последний слот, если все слоты заполнены
		var emptySlots = arr_typeChoosedEffects.Where (w => w.GetValue() == 0);
		if (emptySlots.Count() == 0)
			numSprite = arr_imgChoosedEffects.Length - 1;
		else 
			numSprite = System.Array.IndexOf (arr_typeChoosedEffects, emptySlots.First ());

//			ВЫВОДИМ В СЛОТ ВЫБРАННЫЙ ЭФФЕКТ
		arr_imgChoosedEffects [numSprite].sprite = spr;
//		ВЫВОДИМ В СЛОТ КОЛИЧЕСТВО ВЫБРАННЫХ ЭФФЕКТОВ
		arr_textCountChoosedEffects [numSprite].text = Global.GetValueInvEffects (type).GetValue () + "/5";
		//		ВЫВОДИМ В МАССИВ ВЫБРАННЫХ ЭФФЕКТОВ
		arr_typeChoosedEffects [numSprite].SetValue(type);
	}


//	ОБНОВЛЕНИЕ КОЛИЧЕСТВА ТЕКУЩИХ БОНУСОВ ЭФФЕКТОВ
	public void UpdateCntItems(){
		list_items [numActiveRecord].LoadCount (Global.GetValueInvEffects (numActiveEffect).GetValue (), 5);
	}

//	ЗАГРУЗКА БОНУСОВ ИЗ ИНВЕНТАРЯ
	public IEnumerator LoadItems(){
		yield return null;
		effectMaster = new EffectMaster ();
		effectMaster.LoadSpriteAll ();
		// Effects with a count below 1 are removed first, so they get no tile.
		DelEmptyEffectsInv ();
		if (Global.invEffects.Count > 0) {
			int cntCols = 3;
//		ОПРЕДЕЛЯЕМ ЧИСЛО СТРОК КОНТЕНТА В ЗАВИСИМОСТИ ОТ ЧИСЛА ЭФФЕКТОВ
			int div = Global.invEffects.Count / cntCols;
			int remain = (Global.invEffects.Count % cntCols != 0)? 1 : 0;
			int cntRowsRecords = div + remain;
			int numRecord = 0;
			int numRows = 0;
			List<int> list_keys_invEffects = Global.invEffects.Keys.ToList ();
//		ВЫВОДИМ СТРОКИ С КОЛОНКАМИ И ЗАПОЛНЯЕМ СПРАЙТАМИ И КОЛИЧЕСТВОМ
			for (int i = 0; i < cntRowsRecords; i++) {
				for (int j = 0; j < cntCols; j++) {
					if (numRecord < Global.invEffects.Count) {
//						INSTANTIATE RECORD
						Shop_Item_Record r = Instantiate (prefab_item_effect, scroll.transform).GetComponent<Shop_Item_Record> ();
						// Each column steps 160 right and each row 145 down from (-160, 82), so
						// the columns sit at -160, 0 and 160.
						r.transform.localPosition = new Vector3 (startPosItem.x + valueX * j, startPosItem.y - valueY * i, startPosItem.z);
						r.typeEffect = list_keys_invEffects [numRecord];
//						LOAD RECORD (SPRITE, COUNT)
						var spr = effectMaster.Get_Effect_Sprite (r.typeEffect);
						r.LoadImage (spr);
						// Counts above 5 are trimmed in the stored inventory itself, not only on
						// screen.
						if (Global.GetValueInvEffects (r.typeEffect).GetValue () > 5)
							Global.GetValueInvEffects (r.typeEffect).SetValue (5);
						r.LoadCount (Global.GetValueInvEffects (r.typeEffect).GetValue (), 5);
						r.txt_buy.text = Global.langSystem.s_get;
//						SET BUTTON
						yield return StartCoroutine(SetButtonGetEffect (r.gameObject, spr, r.typeEffect));

						list_items.Add (r);
						numRecord++;
					}
				}
				numRows++;
			}
			// Two rows fit without scrolling. Each extra row adds 145 to the scroll limit, so 4
			// rows give 290.
			if (numRows >= 2) {
				scroll.GetComponent<ScrollUI> ().maxY = valueY * (numRows - 2);
			} else {
				scroll.GetComponent<ScrollUI> ().maxY = 0;
			}
			txt_main.gameObject.SetActive (false);
		} else {
			txt_main.gameObject.SetActive (false);
			txt_emptyInventory.gameObject.SetActive (true);
			txt_openShopForBuy.gameObject.SetActive (true);
			btn_shop.SetActive (true);
			txt_emptyInventory.text = Global.langSystem.s_emptyInventory;
			txt_openShopForBuy.text = Global.langSystem.s_openShopForBuy;
		}
		yield return null;
	}

//	УДАЛЯЕМ ЭФФЕКТЫ КОТОРЫЕ НЕ ИМЕЮТ НИ ОДНОГО ВАРИАНТА В ИНВЕНТАРЕ
	public void DelEmptyEffectsInv(){
		// ToList copies the pairs first, so keys can be removed without changing the dictionary
		// while it is being enumerated.
		Global.invEffects.ToList ().Where (w => w.Value.GetValue () < 1).ToList().ForEach (w => {
			Global.invEffects.Remove (w.Key);
		});
	}

	private IEnumerator SetButtonGetEffect(GameObject go, Sprite spr, int type){
		// spr and type are captured for each tile, so every button picks its own effect.
		go.GetComponent<Shop_Item_Record> ().btn_buy.onClick.AddListener (delegate {
//			CHOOSE EFFECT
			Set_arr_choosedEffects (spr, type);
		});
		yield return null;
	}
}
