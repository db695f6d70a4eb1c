using BayatGames.SaveGameFree;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop scene: flip styles and the diver's colours, paid from the saved score.
/// </summary>
public class GM_Shop : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public GameObject[] flipCheckmarks;
    public GameObject colorPicker;
    // The game diver's materials, and the shop preview's.
    public Material diver;
    public Material diverSuite;
    public Material diverBodyShop;
    public Material diverSuiteShop;
    public Image changeBody_img;
    public Image changeSuite_img;
    [HideInInspector] public int scoreTotal;
    [HideInInspector] public int maxLevel;
    [HideInInspector] public int flipIndex = 1;
    [HideInInspector] public bool changeDiverBodyColor;
    [HideInInspector] public bool changeDiverSuiteColor;

    void Awake()
    {
        // Loaded as GM does: a saved flip of 0 means nothing was chosen yet, so style 1.
        scoreTotal = SaveGame.Load<int>("score");
        maxLevel = SaveGame.Load<int>("max_level");
        flipIndex = SaveGame.Load<int>("flip");
        if (flipIndex == 0) flipIndex = 1;
        scoreText.text = "" + scoreTotal;

        diverBodyShop.color = diver.color;
        diverSuiteShop.color = diverSuite.color;
    }

    /// <summary>
    /// _index is 1-based, as in GM.
    /// </summary>
    public void SetFlipCheckmark(int _index)
    {
        for (int i = 0; i < flipCheckmarks.Length; i++)
        {
            if (i != _index - 1)
                flipCheckmarks[i].SetActive(false);
        }
    }

    public void ShowColorPicker()
    {
        colorPicker.SetActive(true);
    }

    public void HideColorPicker()
    {
        colorPicker.SetActive(false);
    }

    /// <summary>
    /// A colour of the picker tints the previews of the part being changed. It is paid for only
    /// when OK is pressed.
    /// </summary>
    public void PickColor(Color _color)
    {
        if (changeDiverBodyColor)
        {
            diverBodyShop.color = _color;
            changeBody_img.color = _color;
        }
        else if (changeDiverSuiteColor)
        {
            diverSuiteShop.color = _color;
            changeSuite_img.color = _color;
        }
    }

    public void ChangeScore(int _delta)
    {
        scoreTotal += _delta;
        SaveGame.Save<int>("score", scoreTotal);
        scoreText.text = "" + scoreTotal;
    }
}
