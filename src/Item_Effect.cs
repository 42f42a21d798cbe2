/*
 * One effect slot button. It shows a sprite and a "count/max" text, and its Button is disabled
 * whenever the count is 0 or less, so an empty slot cannot be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_Effect : MonoBehaviour
{
	public Image img;
	public int typeEffect;
	public Text cnt;
	public Sprite emptyEffect;

	void Start ()
	{
		
	}

//	ЗАГРУЖАЕМ СПРАЙТ ЭФФЕКТА
	public void LoadImage(Sprite spr){
		img.sprite = spr;
	}

//	ЗАГРУЖАЕМ КОЛИЧЕСТВО СПОСОБНОСТЕЙ
	public void LoadCount(int value, int valueMax){
		cnt.text = value + "/" + valueMax;
		if (value <= 0) {
			GetComponent<Button> ().interactable = false;
		} else {
			GetComponent<Button> ().interactable = true;
		}
	}

//	ЗАГРУЖАЕМ СПОСОБНОСТЬ ПО ЕЕ НОМЕРУ
	public void LoadEffect (int num, int value){
		// A number of 0 or less shows the empty sprite and "0/0", which also disables the button.
		if (num <= 0) {
			LoadImage (emptyEffect);
			LoadCount (0, 0);
		} else {
			Global.MyLog ("LoadEffect " + num);
			LoadImage (EffectMaster.instance.Get_Effect_Sprite (num));
			Global.MyLog ("LoadEffect LoadImage");
			LoadCount (value, 5);
			Global.MyLog ("LoadEffect LoadCount");
		}
	}

	public void LoadEffect (int num){
		LoadEffect (num, 0);
	}

//	ИСПОЛЬЗУЕМ ИГРОВОЙ ЭФФЕКТ
	public void UseEffect(int num){
		int index = 0;
		// num is a position in the key order of temp_currentInvEffects, not an effect type: num 1
		// uses the second key; an out-of-range num does nothing.
		foreach (int type in GameMaster.instance.temp_currentInvEffects.Keys){
			if (index == num) {
				if (GameMaster.instance.temp_currentInvEffects [type].GetValue() > 0) {
					EffectMaster.instance.Start_Action_Effect (type);
					GameMaster.instance.temp_currentInvEffects [type] -= 1;
					LoadCount (GameMaster.instance.temp_currentInvEffects [type].GetValue(), 5);
				}
				break;
			}
			index++;
		}
	}

}
