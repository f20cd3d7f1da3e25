/*
 * Keeps a frame-rate dropdown and the static GameMaster.fps in step: Start selects the entry for
 * the stored rate, and the selection handler applies the chosen rate and stores it.
 */
using UnityEngine;
using TMPro;

public class SettingDirector : MonoBehaviour
{
    public TMP_Dropdown dropdown;

    private void Start()
    {
        // Only 120, 100, 60 and 30 have entries; any other stored rate leaves the dropdown at its
        // current index.
        switch (GameMaster.fps)
        {
            case 120:
                dropdown.value = 0;
                break;
            case 100:
                dropdown.value = 1;
                break;
            case 60:
                dropdown.value = 2;
                break;
            case 30:
                dropdown.value = 3;
                break;
        }
    }

    public void OnSelectionChanged()
    {
        // Indices must follow the dropdown's option order, so index 2 applies 60 FPS.
        switch (dropdown.value)
        {
            case 0:
                Application.targetFrameRate = 120;
                GameMaster.fps = 120;
                break;
            case 1:
                Application.targetFrameRate = 100;
                GameMaster.fps = 100;
                break;
            case 2:
                Application.targetFrameRate = 60;
                GameMaster.fps = 60;
                break;
            case 3:
                Application.targetFrameRate = 30;
                GameMaster.fps = 30;
                break;
        }
    }
}
