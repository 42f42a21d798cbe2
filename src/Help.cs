/*
 * Builds a scrolling help screen that lists game effects in six categories, each made of a
 * category header and a column of records with an icon and localized text. On each enable it
 * localizes the headers and starts LoadEffects. The first run instantiates one record per entry of
 * the Global effect arrays; later runs only refresh record text, adding records when an array has
 * grown. Each category is placed below the previous one using the running record count, and the
 * scroll height is set from the total once all are built. Escape or Back hides the screen and
 * returns the active page to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class Help_Effects : MonoBehaviour
{
    public Help_Effects_Record prefab; // Префаб для создания блоков объектов
												          // загружаемых в Секцию
    public Text txt_name; //Название экрана
    public Text txt_main; //Уридка, на время зарузки
    public ScrollUI scroll; //Скрипт скролла

    public GameObject negative; //Гамеобъект категории Отрицательные эффекты
    public GameObject positive; //Гамеобъект категории Положительные эффекты
    public GameObject balls; //Гамеобъект категории Риколошеты
    public GameObject monet; //Гамеобъект категории Монетки
    public GameObject shootBall; //Гамеобъект категории Выстрелы
    public GameObject weapon; //Гамеобъект категории Орудия

    public Text txt_negative; //Название категории Отрицательные эффекты
    public Text txt_positive; //Название категории Положительные эффекты
    public Text txt_balls; //Название категории Риколошеты
    public Text txt_monet; //Название категории Монетки
    public Text txt_shootBall; //Название категории Выстрелы
    public Text txt_weapon; //Название категории Орудия

    /// <summary>
    /// Each earlier header adds this much offset to every later category header.
    /// </summary>
    private float valueY_Name = 57f; //Расстояние между заголовками
    private Vector3 posName = new Vector3(0, 160, 0); //Начальноя позиция названия categories

    /// <summary>
    /// Row pitch used both inside a category and to push later categories down by the rows above
    /// them.
    /// </summary>
    private float valueY_Record = 71f; //Расстояние между записями
    private Vector3 posRecord = new Vector3(-168, -47, 0); //Начальноя позиция категории

    /// <summary>
    /// Records per category are kept between enables so later loads only rewrite their text; index
    /// i matches index i in the Global and langSystem arrays.
    /// </summary>
    private List<Help_Effects_Record> list_effects_negative = new List<Help_Effects_Record>(); //Лист объектов отрицательных эффектов
    private List<Help_Effects_Record> list_effects_positive = new List<Help_Effects_Record>(); //Лист объектов положительных эффектов
    private List<Help_Effects_Record> list_effects_balls = new List<Help_Effects_Record>(); //Лист объектов риколошетов
    private List<Help_Effects_Record> list_effects_monet = new List<Help_Effects_Record>(); //Лист объектов монеток
    private List<Help_Effects_Record> list_effects_shootBall = new List<Help_Effects_Record>(); //Лист объектов выстрелов
	private List<Help_Effects_Record> list_effects_weapon = new List<Help_Effects_Record>(); //Лист объектов орудия

    void Start()
    {
    }////void Start()

    void Update()
    {
        // Polled every frame because the Escape check reads Input.GetKey and not an event.
        GetKeyCode();
    }//void Update()

    void GetKeyCode()
    {
        //Выход назад на Esc если находишься в этом экране
        if(Input.GetKey(KeyCode.Escape) && Time.time - Global.TimePressActivePage > Consts.timePressBtnBack)
        {
            // Other pages ignore Escape here, so several screens can poll the key at the same
            // time.
            if(Global.numActivePage == Consts.ActivePage.Help)
            {
                // Stamping the time before Back means a held Escape key fires again only after
                // Consts.timePressBtnBack has passed.
                Global.TimePressActivePage = Time.time;
                Back();
            }////if(numActivePage == Consts.ActivePage.Help)
            else return;
        }////if(Input.GetKey(KeyCode.Escape) && Time.time - Global.TimePressActivePage...)        
    }//void GetKeyCode()

    void OnEnable()
    {
        txt_negative.text = Global.langSystem.s_negative;
        txt_positive.text = Global.langSystem.s_positive;
        txt_balls.text = Global.langSystem.s_balls;
        txt_monet.text = Global.langSystem.s_monet;
        txt_shootBall.text = Global.langSystem.s_shootBall;
        txt_weapon.text = Global.langSystem.s_weapon;

		// Reset to the top; the up button is disabled and the down button enabled to match that
		// position.
		scroll.transform.localPosition = new Vector3(0, 0, 0);
		
		scroll.btnUp.GetComponent<ScrollButton>().activeBtn = false;
		scroll.btnDown.GetComponent<ScrollButton>().activeBtn = true;

        txt_name.text = Global.langSystem.s_effects;
		
        // An empty negative list means no records exist yet, so the loading text is shown and
        // everything is built; otherwise only the text is rewritten.
        if(list_effects_negative.Count == 0)
        {
            txt_main.text = Global.langSystem.s_loading; //"Загрузка..."
            ShowElements(false);
            StopCoroutine (LoadEffects(false));
            StopCoroutine (LoadEffects(true));
            StartCoroutine (LoadEffects(false));
        }  
        else
        {
            StopCoroutine (LoadEffects(false));
            StopCoroutine (LoadEffects(true));
            StartCoroutine (LoadEffects(true));
        } 
    }//void OnEnable()

    ///Возвращаемся назад
    public void Back()
    {                  
        if(AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        // Hides both the parent and the grandparent so the whole help window closes, not only this
        // panel.
        gameObject.transform.parent.gameObject.SetActive(false);
        gameObject.transform.parent.gameObject.transform.parent.gameObject.SetActive(false);
        Global.numActivePage = Consts.ActivePage.MainMenu;
    }//public void Back()

    void ShowElements(bool b)
    {
        // The scroll and the loading text are mutually exclusive.
        scroll.gameObject.SetActive(b);
        txt_main.gameObject.SetActive(!b);
    }
    
    public IEnumerator LoadEffects(bool update)
	{
			// Yields a frame before starting and after each category, so the work is spread across
			// frames while the loading text shows.
			yield return null;
			// All effect sprites are loaded up front so Get_Effect_Sprite can serve every category
			// below.
			EffectMaster effectMaster = new EffectMaster();
			effectMaster.LoadSpriteAll ();

			// Counts every record placed so far; it sets each category header's offset and the
			// final scroll height.
			int cntRecords = 0; //Суммарное количество records

            //Инициализация Отрицательных эффектов
            negative.transform.localPosition = posName;
			// Negative records are created only when update is false; the later categories also
			// create missing records when their list is shorter than the array.
			for (int i = 0; i < Global.num_effects_negative.Length; i++) { 
				cntRecords++;
                if(!update)
                {                    
                    Help_Effects_Record record = Instantiate(prefab, negative.gameObject.transform).GetComponent<Help_Effects_Record>();
                    record.LoadImage(effectMaster.Get_Effect_Sprite(Global.num_effects_negative[i]));
                    // Records are placed relative to their category: row i sits at y = -47 - 71*i,
                    // so the third row (i = 2) is at -189.
                    record.transform.localPosition = new Vector3(posRecord.x, posRecord.y - valueY_Record * i, posRecord.z);
                    list_effects_negative.Add(record);                    
                }
                // Text is rewritten on every run from the langSystem arrays at the same index.
                list_effects_negative[i].LoadInfo(Global.langSystem.effects_name_negative[i], Global.langSystem.effects_negative[i]);                    
            }

            yield return null;

            //Инициализация Положительных эффектов
            positive.transform.localPosition = new Vector3(posName.x, posName.y - valueY_Name * 1 - valueY_Record * cntRecords, posName.z);
			for (int i = 0; i < Global.num_effects_positive.Length; i++) { 
				cntRecords++;
                // Creates a record when building from scratch or when this category now has more
                // entries than records.
                if(!update || list_effects_positive.Count <= i)
                {                    
                    Help_Effects_Record record = Instantiate(prefab, positive.gameObject.transform).GetComponent<Help_Effects_Record>();
                    record.LoadImage(effectMaster.Get_Effect_Sprite(Global.num_effects_positive[i]));
                    record.transform.localPosition = new Vector3(posRecord.x, posRecord.y - valueY_Record * i, posRecord.z);
                    list_effects_positive.Add(record);
                }                    
                list_effects_positive[i].LoadInfo(Global.langSystem.effects_name_positive[i], Global.langSystem.effects_positive[i]);
            }

            yield return null;

            //Инициализация Риколошетов
            balls.transform.localPosition = new Vector3(posName.x, posName.y - valueY_Name * 2 - valueY_Record * cntRecords, posName.z);
            for (int i = 0; i < Global.num_effects_balls.Length; i++)
            {
                cntRecords++;
                if(!update || list_effects_balls.Count <= i)
                {                    
                    Help_Effects_Record record = Instantiate(prefab, balls.gameObject.transform).GetComponent<Help_Effects_Record>();
                    record.LoadImage(effectMaster.Get_Effect_Sprite(Global.num_effects_balls[i]));
                    record.transform.localPosition = new Vector3(posRecord.x, posRecord.y - valueY_Record * i, posRecord.z);
                    list_effects_balls.Add(record);
                }                    
                list_effects_balls[i].LoadInfo(Global.langSystem.effects_name_balls[i], Global.langSystem.effects_balls[i]);                
            }

            yield return null;

            //Инициализация Монеток
            monet.transform.localPosition = new Vector3(posName.x, posName.y - valueY_Name * 3 - valueY_Record * cntRecords, posName.z);
            for (int i = 0; i < Global.num_effects_monet.Length; i++)
            {
                cntRecords++;
                if(!update || list_effects_monet.Count <= i)
                {                    
                    Help_Effects_Record record = Instantiate(prefab, monet.gameObject.transform).GetComponent<Help_Effects_Record>();
                    record.LoadImage(effectMaster.Get_Effect_Sprite(Global.num_effects_monet[i]));
                    record.transform.localPosition = new Vector3(posRecord.x, posRecord.y - valueY_Record * i, posRecord.z);
                    list_effects_monet.Add(record);
                }                    
                    list_effects_monet[i].LoadInfo(Global.langSystem.effects_name_monet[i], Global.langSystem.effects_monet[i]);
            }

            yield return null;

            //Инициализация Выстрелов
            shootBall.transform.localPosition = new Vector3(posName.x, posName.y - valueY_Name * 4 - valueY_Record * cntRecords, posName.z);
            for (int i = 0; i < Global.num_effects_shootBall.Length; i++)
            {
                cntRecords++;
                if(!update || list_effects_shootBall.Count <= i)
                {                    
                    Help_Effects_Record record = Instantiate(prefab, shootBall.gameObject.transform).GetComponent<Help_Effects_Record>();
                    record.LoadImage(effectMaster.Get_Effect_Sprite(Global.num_effects_shootBall[i]));
                    record.transform.localPosition = new Vector3(posRecord.x, posRecord.y - valueY_Record * i, posRecord.z);
                    list_effects_shootBall.Add(record);
                }                    
                list_effects_shootBall[i].LoadInfo(Global.langSystem.effects_name_shootBall[i], Global.langSystem.effects_shootBall[i]);
            }

            yield return null;

            //Инициализация Орудий
            weapon.transform.localPosition = new Vector3(posName.x, posName.y - valueY_Name * 5 - valueY_Record * cntRecords, posName.z);
            for (int i = 0; i < Global.num_effects_weapon.Length; i++)
            {
                cntRecords++;
                if(!update || list_effects_weapon.Count <= i)
                {                    
                    Help_Effects_Record record = Instantiate(prefab, weapon.gameObject.transform).GetComponent<Help_Effects_Record>();
                    record.LoadImage(effectMaster.Get_Effect_Sprite(Global.num_effects_weapon[i]));
                    record.transform.localPosition = new Vector3(posRecord.x, posRecord.y - valueY_Record * i, posRecord.z);
                    list_effects_weapon.Add(record);
                }                    
                list_effects_weapon[i].LoadInfo(Global.langSystem.effects_name_weapon[i], Global.langSystem.effects_weapon[i]);
            }

            yield return null;

            // Scroll height is the total rows minus 4.4 row heights plus five header gaps; for
            // example, 20 records give 71*15.6 + 285 = 1392.6.
            scroll.maxY = valueY_Record * (cntRecords-4.4f) + valueY_Name * 5; //Высота всего скролла            
            // Shown only after every category is placed, replacing the loading text.
            ShowElements(true);
	}//public IEnumerator LoadEffects(bool update)
}//Class Help_Effects : Monobehaviour


/// <summary>
/// One row of the help list, created from the prefab by Help_Effects, which sets its sprite once
/// and its text on every load.
/// </summary>
public class Help_Effects_Record : MonoBehaviour
{
    public Image img;
    public Text txt;

    public void LoadImage(Sprite spr)
    {
        img.sprite = spr;
    }//public void LoadImage(Sprite spr)

    public void LoadInfo(string header, string text)
    {
        // Wraps the header in rich-text bold tags and puts the description on the next line; the
        // tags render only when rich text is enabled on the Text component.
        txt.text = "<b>" + header + "</b>" + "\n" + text;
    }//public void LoadInfo(string header, string text)
}//public class Help_Effects_Record : MonoBehaviour
