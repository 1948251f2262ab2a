/*
 * Animates a point-progress bar and a percent label from zero up to a target point count.
 * SetProgression shows the parent, resets the bar and restarts the SetProgress coroutine, which
 * fills the image frame by frame and then snaps it to the exact ratio of targetCP to
 * CharacterManager.PointsToUnlock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CharacterProgressionUI : MonoBehaviour
{
    public GameObject parentGO;
    public TextMeshProUGUI currentPointLabel;
    public Image currentPointSlider;

    public int targetCP;
    public float progressionSpeed = 10;

    public void SetProgression(int _targetCP)
    {
        parentGO.SetActive(true);

        currentPointSlider.fillAmount = 0;
        targetCP = _targetCP;
        currentPointLabel.text = "0";
        // Stops a running fill first, so two coroutines never advance the same bar at once.
        StopAllCoroutines();
        StartCoroutine("SetProgress");
    }

    public void DisableUI()
    {
        parentGO.SetActive(false);
    }

    IEnumerator SetProgress()
    {
        // The float cast avoids integer division. With targetCP 30 and 100 points to unlock this
        // gives 0.3, where int division would give 0.
        float targetAmount = ((float)targetCP / CharacterManager.PointsToUnlock);
        
        while (currentPointSlider.fillAmount < targetAmount)
        {
            // progressionSpeed is in fill units per second. At 10, a 0.016 s frame adds 0.16.
            currentPointSlider.fillAmount += Time.deltaTime *  progressionSpeed;
            currentPointLabel.text = ((int)(currentPointSlider.fillAmount * 100)).ToString();
            yield return new WaitForEndOfFrame();
        }

        // The last step can overshoot the target, so the bar and label are set to the exact ratio
        // here. For 30 of 100 the label reads "30".
        currentPointSlider.fillAmount = targetAmount;
        currentPointLabel.text = ((int)(((float)targetCP/CharacterManager.PointsToUnlock) * 100)).ToString();
    }

}
