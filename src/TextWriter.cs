/*
 * Types a fixed list of lines one by one into message boxes with a DOTween typewriter effect,
 * playing a sound for each new non-space character. Nothing runs until PlayText clears isreload;
 * Update then starts one line and sets the flag again, and the Reload coroutine advances WriteNum
 * and clears it, so Update starts the next line. The chain stops at the line at index 8.
 */
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextWriter : MonoBehaviour
{
    static readonly string INVALID_CHARS = " ";
    /// <summary>
    /// messagebox and messagetext are indexed by WriteNum in step with Message, so each needs at
    /// least as many entries as Message has lines.
    /// </summary>
    [SerializeField] private GameObject[] messagebox;
    [SerializeField] private Text[] messagetext;
    [SerializeField] AudioSource _audioSource;

    private string[] Message = { "Obot-3678のデータベースにアクセス中",
    "-完了         ", "--------------", "データベースから建物の情報を取得しました",
    "続いて今回の指令を確認します", "■■■■■■■■■", "CORE    ",
    "Obot社が違法に製造している兵器＜CORE＞が\nこの建物に保管されているという情報を入手した",
    "建物の最上階に保管されている＜CORE＞を破壊せよ"};

    private int WriteNum = 0;
    private float writetime;

    /// <summary>
    /// True blocks Update from starting a line; it starts true so the sequence waits for PlayText.
    /// </summary>
    private bool isreload = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(isreload == false)
        {
            if (WriteNum < 7)
            {
                // beforeText lets the OnUpdate callback play the sound only on ticks where the
                // visible text changed.
                string beforeText = messagetext[WriteNum].text;
                // Lines before index 7 type in 0.6 s regardless of their length.
                writetime = 0.6f;
                messagebox[WriteNum].SetActive(true);
                messagetext[WriteNum].text = "";
                messagetext[WriteNum].DOText(Message[WriteNum], writetime).SetEase(Ease.Linear)
                    .OnUpdate(() => {
                        string text = messagetext[WriteNum].text;
                        if (beforeText == text)
                        {
                            return;
                        }

                        // Only the newest character decides the sound, so a typed space makes
                        // none.
                        string lastChar = text[text.Length - 1].ToString();
                        if (!INVALID_CHARS.Contains(lastChar))
                        {
                            _audioSource.Play();
                        }
                        beforeText = text;
                    });
                // Reload reads writetime, so it must be set before this call.
                StartCoroutine("Reload");
            }
            else if(WriteNum == 7)
            {
                string beforeText = messagetext[WriteNum].text;
                // The long line at index 7 gets 1.5 s.
                writetime = 1.5f;
                messagebox[WriteNum].SetActive(true);
                messagetext[WriteNum].text = "";
                messagetext[WriteNum].DOText(Message[WriteNum], writetime).SetEase(Ease.Linear)
                    .OnUpdate(() => {
                        string text = messagetext[WriteNum].text;
                        if (beforeText == text)
                        {
                            return;
                        }

                        string lastChar = text[text.Length - 1].ToString();
                        if (!INVALID_CHARS.Contains(lastChar))
                        {
                            _audioSource.Play();
                        }
                        beforeText = text;
                    });
                StartCoroutine("Reload");
            }
            else
            {
                // Index 8 and above type in 1 s and start no Reload, so isreload stays true and
                // the sequence ends.
                string beforeText = messagetext[WriteNum].text;
                writetime = 1.0f;
                messagebox[WriteNum].SetActive(true);
                messagetext[WriteNum].text = "";
                messagetext[WriteNum].DOText(Message[WriteNum], writetime).SetEase(Ease.Linear)
                    .OnUpdate(() => {
                        string text = messagetext[WriteNum].text;
                        if (beforeText == text)
                        {
                            return;
                        }

                        string lastChar = text[text.Length - 1].ToString();
                        if (!INVALID_CHARS.Contains(lastChar))
                        {
                            _audioSource.Play();
                        }
                        beforeText = text;
                    });
            }
            isreload = true;
        }
    }

    private IEnumerator Reload()
    {
        isreload = true;
        // Waits out the typing, then a 1 s pause: a 0.6 s line is followed by the next about 1.6 s
        // after it began.
        yield return new WaitForSeconds(writetime);
        WriteNum++;
        yield return new WaitForSeconds(1f);
        isreload = false;
    }

    public void PlayText()
    {
        isreload = false;
    }
}
