using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tester panel behind ta_button. Its check boxes show or hide parts of the scene and remember
/// it under the keys GM reads back; its sliders move the camera; its floor button recolours the
/// ground. GM saves the camera and floor values at game over.
/// </summary>
public class TestApp : MonoBehaviour
{
    // Clouds, diver, other divers, spectators, UI.
    public Toggle[] checkBoxes;
    // Camera x, y, z and field of view.
    public Slider[] sliders;
    public GameObject panel;
    [HideInInspector] public bool floorMatIsChanged;
    [HideInInspector] public float xValue;
    [HideInInspector] public float yValue;
    [HideInInspector] public float zValue;
    [HideInInspector] public float fovValue;
    int floorIndex;
    static readonly string[] hideKeys = { "ta_hide_clouds", "ta_hide_diver", "ta_hide_other_divers", "ta_hide_spectators", "ta_hide_ui" };

    // GM calls in from its Awake, which may come before this object's.
    GM GM
    {
        get { return GameObject.FindGameObjectWithTag("GM").GetComponent<GM>(); }
    }

    public void ShowPanel()
    {
        panel.SetActive(!panel.activeSelf);
        GM.ta_isShowingTestAppUI = panel.activeSelf;
    }

    public void OnCheckBox(int _index)
    {
        bool isOn = checkBoxes[_index].isOn;
        if (_index == 0)
        {
            GM.ta_clouds.SetActive(isOn);
        }
        else if (_index == 1)
        {
            GM.diver_cs.diverBody.SetActive(isOn);
        }
        else if (_index == 2)
        {
            foreach (var item in GM.ta_otherDivers) item.SetActive(isOn);
        }
        else if (_index == 3)
        {
            foreach (var item in GM.ta_spectators) item.SetActive(isOn);
        }
        else
        {
            HideUI(isOn);
        }
        SaveGame.Save<bool>(hideKeys[_index], !isOn);
    }

    /// <summary>
    /// _isVisible false hides the game's UI; the tester panel stays.
    /// </summary>
    public void HideUI(bool _isVisible)
    {
        CanvasGroup group = GM.canvas.GetComponent<CanvasGroup>();
        if (group == null) group = GM.canvas.gameObject.AddComponent<CanvasGroup>();
        group.alpha = _isVisible ? 1 : 0;
    }

    public void OnSlider(int _index)
    {
        float value = sliders[_index].value;
        if (_index == 0) { xValue = value; GM.diver_cs.cam_cs.deltaX = value; }
        else if (_index == 1) { yValue = value; GM.diver_cs.cam_cs.deltaY = value; }
        else if (_index == 2) { zValue = value; GM.diver_cs.cam_cs.deltaZ = value; }
        else { fovValue = value; GM.diver_cs.cam_cs.GetComponent<Camera>().fieldOfView = value; }
    }

    public void ChangeFloor()
    {
        floorIndex = (floorIndex + 1) % GM.groundColors.Length;
        GM.groundMat.color = GM.groundColors[floorIndex];
        floorMatIsChanged = true;
    }
}
