/*
 * Drives a chapter tab bar. On enable it derives the current chapter from the user's last stage,
 * at 11 stages per chapter. It then lays the buttons out in a row, plays "on" for the chosen
 * button, moves the selection mark under it, and shows the chapter number with the sum of its
 * stage scores. A tab press switches chapter, keeps the stage's offset within the chapter, and
 * crossfades the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterSelectUI : MonoBehaviour {

    public float startX, smallInterval, bigInterval;

    public Transform selectMark;
    public Animator[] btnAnimator;
    public Text chapterText, totalScoreText;

    /// <summary>
    /// Filled in Awake from each animator's parent, so index i matches btnAnimator[i].
    /// </summary>
    RectTransform[] btnPosTransform;

    int currentChapterNum = 0;

    void Awake()
    {
        btnPosTransform = new RectTransform[btnAnimator.Length];
        for (int i = 0; i < btnPosTransform.Length; i++)
        {
            btnPosTransform[i] = btnAnimator[i].transform.parent as RectTransform;
        }
    }

    void OnEnable()
    {
        if(DataClass.Instance == null || DataClass.Instance.userData == null)
        {
            return;
        }
        // With 11 stages per chapter, a Laststage of 25 gives chapter 2.
        currentChapterNum = DataClass.Instance.userData.Laststage / 11;

        UpdateBtn(false);
    }


    void UpdateBtn(bool crossfade = false)
    {
        float x = startX + (currentChapterNum == 0 ? bigInterval / 18f : 0f);
        selectMark.SetParent(btnAnimator[currentChapterNum].transform);
        selectMark.localPosition = Vector3.zero;
        selectMark.localScale = Vector3.one;
        for (int i = 0; i < btnAnimator.Length; i++)
        {
            if (crossfade)
            {
                btnAnimator[i].CrossFade(i == currentChapterNum ? "on" : "off", 0.3f);
            }
            else
            {
                btnAnimator[i].Play(i == currentChapterNum ? "on" : "off", 0, 0);
            }
            btnPosTransform[i].anchoredPosition = new Vector2(x, 0f);
            // Gaps on either side of the selected button use bigInterval and all other gaps use
            // smallInterval, so the selected button gets wider spacing.
            x += (i == currentChapterNum || i + 1 == currentChapterNum ? bigInterval : smallInterval);
        }

        UpdateUI();
    }

    void UpdateUI()
    {
        chapterText.text = string.Format("{0} <size=120><color=yellow>{1}</color></size>", Localization.Get("chapter"), currentChapterNum + 1);

        int sum = 0;
        for (int i = 0; i < 11; i++)
        {
            sum += DataClass.Instance.userData.stageData[i + currentChapterNum * 11].score;
        }
        totalScoreText.text = sum.ToString();
    }

    public void ButtonAct_Tab(int num)
    {
        currentChapterNum = num;
        int lastStage = DataClass.Instance.userData.Laststage;
        // Keeps the offset within the chapter: a Laststage of 25 with tab 0 becomes 3.
        DataClass.Instance.userData.Laststage = lastStage % 11 + currentChapterNum * 11;
        UpdateBtn(true);
    }
}
