/*
 * Keeps a static MicLoudness field and a local level value; Awake starts a coroutine that loops
 * forever and resets levelmic to zero every half second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckVolumeChanges : MonoBehaviour
{
    public float testSound;
    public static float MicLoudness;
    string _device;
    AudioClip _clipRecord;
    int _sampleWindow = 128;
    bool _isInitialized;

    float levelmic;

    void Awake()
    {
        StartCoroutine(checklevel());
    }

    void InitMic()
    {
        return;
    }


    void StopMicrophone()
    {
        return;
    }

    /// <summary>
    /// Allocates a buffer of _sampleWindow (128) samples and returns 0 as the level.
    /// </summary>
    float LevelMax()
    {
        float levelMax = 0;
        float[] waveData = new float[_sampleWindow];
        return levelMax;
    }

    void Update()
    {
    }

    /// <summary>
    /// Uses unscaled time, so the half-second period holds even while Time.timeScale is 0.
    /// </summary>
    IEnumerator checklevel()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(0.5f);
            levelmic = 0;
        }
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void OnDestory()
    {
    }

    /// <summary>
    /// Calls InitMic only on gaining focus and only while _isInitialized is false.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (!_isInitialized)
            {
                InitMic();
            }
        }
    }
}
