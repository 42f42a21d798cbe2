/*
 * One level-select panel. LoadImg fills an image slot for each unlocked level and shows the lock
 * icon otherwise, and SetScore and SetTime copy saved totals from Global. ChangingImage loops
 * ChangeAlphaImage to cycle the images while this panel is snapScrolling's active panel. Image 0
 * stays opaque underneath; the others fade in one at a time on top of it, and then the stack is
 * cleared back to image 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelLevel : MonoBehaviour
{
    public int id;
    public SnapScrolling snapScrolling;

    public float posCenter;

    public int activeImg_num;
    public bool changingImage;
    public Color tempColor;

    public Image imgCurrent;

    public int score;
    public float time;

    public List<Image> img_Levels = new List<Image>();
    public Image[] arr_img = new Image[5];
    public Image img_lock;

    public IEnumerator ChangingImage()
    {
        changingImage = true;

        // Only cycles with two or more images; yielding ChangeAlphaImage makes the loop wait for
        // each fade to end.
        if (img_Levels.Count > 1)
        {
            yield return new WaitForSecondsRealtime(1f);

            while (this == snapScrolling.activePanel)
            {
                yield return ChangeAlphaImage();

                if (this != snapScrolling.activePanel)
                {
                    changingImage = false;
                    break;
                }

                yield return new WaitForSecondsRealtime(1f);

                yield return null;
            }
        }

        changingImage = false;
        yield return null;
    }

    public IEnumerator ChangeAlphaImage()
    {
        if (img_Levels.Count < 1)
        {
            yield break;
        }

        if (activeImg_num == 0)
        {
            activeImg_num = 1;
        }

        // Past the last image, the middle ones are hidden at once and the top one fades out at
        // triple speed to show image 0. With three images the order is: fade in 1, fade in 2, then
        // clear back to 0.
        if (activeImg_num > img_Levels.Count - 1)
        {
            for (int i = 1; i < img_Levels.Count; i++)
            {
                if (i != img_Levels.Count - 1)
                {
                    tempColor = img_Levels[i].color;
                    tempColor.a = 0;
                    img_Levels[i].color = tempColor;
                }
            }

            imgCurrent = img_Levels[img_Levels.Count - 1];

            tempColor = imgCurrent.color;
            while (imgCurrent.color.a > 0)
            {
                tempColor.a -= 3 * Time.deltaTime * snapScrolling.ChangeImgSpeed;
                imgCurrent.color = tempColor;

                // Leaving the active panel makes the current image transparent and ends the fade
                // early.
                if (this != snapScrolling.activePanel)
                {
                    tempColor.a = 0;
                    imgCurrent.color = tempColor;

                    changingImage = false;
                    yield break;
                }

                yield return null;
            }

            activeImg_num = 1;
            yield break;
        }

        // Stops if the slot's Image is missing or destroyed.
        if (!img_Levels[activeImg_num])
        {
            yield break;
        }

        yield return null;
        imgCurrent = img_Levels[activeImg_num];

        tempColor = imgCurrent.color;
        while (imgCurrent.color.a < 1)
        {
            // Alpha climbs by deltaTime × ChangeImgSpeed per frame, so a speed of 2 fades in over
            // about half a second.
            tempColor.a += 1 * Time.deltaTime * snapScrolling.ChangeImgSpeed;
            imgCurrent.color = tempColor;

            if (this != snapScrolling.activePanel)
            {
                tempColor.a = 0;
                imgCurrent.color = tempColor;

                changingImage = false;
                yield break;
            }

            yield return null;
        }

        activeImg_num++;
    }

    public void SetScore(int i)
    {
        // Only an upper bound is checked; an index past the list leaves the previous score.
        if (i < Global.chapterScores.Count)
        {
            score = Global.chapterScores[i].GetValue();
        }
    }

    public void SetTime(int i)
    {
        if (i < Global.chapterTime.Count)
        {
            time = Global.chapterTime[i].GetValue();
        }
    }

    public void LoadImg(int numChapter, int numLevel)
    {
        // Unlocked up to one chapter past the last finished: with lastFinishChapter 2, chapters up
        // to 3 are open.
        if (Global.lastFinishChapter + 1 >= numChapter)
        {
            img_lock.enabled = false;
            Sprite img = Resources.Load<Sprite>("ImageLevel/img_Chapter_" + numChapter + "_level_" + numLevel);
            if (img == null)
            {
                // With no sprite for this level nothing is added, though the lock stays hidden.
                return;
            }            
            // numLevel is 1-based into the five slots, so levels 1 to 5 are covered.
            arr_img[numLevel - 1].enabled = true;
            arr_img[numLevel - 1].sprite = img;
            img_Levels.Add(arr_img[numLevel - 1]);

            imgCurrent = img_Levels[img_Levels.Count - 1];
            tempColor = imgCurrent.color;
            // New images start transparent and are stretched over the panel, inset 15 px at the
            // sides and 12 px at top and bottom; only the first image added is made opaque.
            tempColor.a = 0;
            imgCurrent.color = tempColor;
            imgCurrent.transform.parent = transform;
            imgCurrent.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
            imgCurrent.transform.localScale = new Vector3(0.95f, 0.9f, 0);

            imgCurrent.GetComponent<RectTransform>().offsetMin = new Vector2(15, 12);
            imgCurrent.GetComponent<RectTransform>().offsetMax = new Vector2(-15, -12);

            if (img_Levels.Count > 0)
            {
                tempColor = img_Levels[0].color;
                tempColor.a = 1;
                img_Levels[0].color = tempColor;
            }
        }
        else
        {
            img_lock.enabled = true;
            arr_img[numLevel - 1].enabled = false;
        }
    }
}
