/*
 * Language chooser shown at launch. Start wires two buttons that set OVal.Language and start the
 * game. It then hides the chooser, and a coroutine swaps the logo for the chooser after three
 * seconds and fades it in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SLoad : MonoBehaviour
{
    private GameObject logoUI;
    private GameObject chooseUI;
    private Button button_ch;
    private Button button_en;
    // Use this for initialization
    void Awake()
    {
    }
    void Start()
    {
        button_ch = GameObject.Find("Canvas/Choose/ChooseUI/BtnChinese").GetComponent<Button>();
        button_en = GameObject.Find("Canvas/Choose/ChooseUI/BtnEglish").GetComponent<Button>();
        logoUI = GameObject.Find("Canvas/Choose/LogoUI");
        chooseUI = GameObject.Find("Canvas/Choose/ChooseUI");
        button_ch.onClick.AddListener(() =>
        {
            OVal.Language = "part1";
            gameObject.SetActive(false);
            // The Chinese and English start strings differ only in their last field.
            OMain.GetInstance().StartGame("<GAME_ID>|0|true|32785921|1_1.30.001.0405|<GAME_KEY>|708980|960|540|false|false|-1");
        });
        button_en.onClick.AddListener(() =>
        {
            OVal.Language = "part2";
            gameObject.SetActive(false);
            OMain.GetInstance().StartGame("<GAME_ID>|0|true|32785921|1_1.30.001.0405|<GAME_KEY>|708980|960|540|false|false|2");
        });
        // Alpha is zeroed while the panel is still active, because GetComponentsInChildren without
        // includeInactive skips inactive objects.
        SetChooseUIAlpha(0);
        chooseUI.gameObject.SetActive(false);
        StartCoroutine(GotoChooseUI());
    }

    IEnumerator GotoChooseUI()
    {
        yield return new WaitForSeconds(3f);
        // The panel is activated before fading so its images are found. The alpha then rises 0.01
        // every 0.02 seconds, about 100 steps or two seconds.
        chooseUI.gameObject.SetActive(true);
        logoUI.gameObject.SetActive(false);
        float temp = 0;
        while (temp < 1)
        {
            temp += 0.01f;
            SetChooseUIAlpha(temp);
            yield return new WaitForSeconds(0.02f);
        }
    }

    void SetChooseUIAlpha(float alpha)
    {
        // Keeps each image's RGB and replaces only its alpha.
        Image[] images = chooseUI.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            float r = images[i].color.r;
            float g = images[i].color.g;
            float b = images[i].color.b;
            images[i].color = new Color(r, g, b, alpha);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
