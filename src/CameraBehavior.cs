/*
 * Singleton camera shake. Awake registers the instance and stores the starting position. Shake
 * runs a DOTween position shake and, when it completes, tweens the camera back to that stored
 * position.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Camera))]
public class CameraBehavior : MonoBehaviour
{
    public static CameraBehavior Instance = null;

    public float shakeDuration = 1f;
    public float shakeStrength = 1f;
    public int shakeVibrato = 10;
    public float shakeRandomness = 90f;
    public float returnPositionDuration = 1f;

    private Vector3 _basePosition = Vector3.zero;

    public void Awake()
    {
        Instance = this;
        // The base position is captured once, so every shake returns the camera to where it stood
        // at Awake.
        _basePosition = this.transform.position;
    }

    public void Shake()
    {
        // Kills running tweens on the transform so repeated shakes don't stack or fight over the
        // position.
        this.transform.DOKill();
        this.transform.DOShakePosition(shakeDuration, shakeStrength, shakeVibrato, shakeRandomness, false, true).onComplete = () =>
        {
            this.transform.DOMove(_basePosition, returnPositionDuration);
        };
    }
}
