/*
 * Flies this object in an arc to the special-card screen's current power locator, then removes
 * itself from set, raises onPowerAnimationFinsished and destroys its GameObject.
 */
using DG.Tweening;
using UnityEngine;

public class PowerWidget : MonoBehaviour {
    public PowerSet     set;
    public GameEvent    onPowerAnimationFinsished;
    public float        totalDuration   = 1f;
    public float        height          = 2f;

    public void Launch() {
        set.Add(this);
        transform.SetParent(null, true);
        Sequence sequence = DOTween.Sequence();
        Vector3 powerLocatorPosition = GameUI.Instance.selectCardSpecial.power3Slider.currentLocator.position;

        sequence.Append(transform.DOMoveX(powerLocatorPosition.x, totalDuration));
        sequence.Join(transform.DOMoveZ(powerLocatorPosition.z, totalDuration));
        // Y rises by height over the first half and returns to the starting y over the second;
        // with totalDuration 1 and height 2, it goes up 2 units in 0.5 s and back.
        sequence.Insert(0,                 transform.DOMoveY(transform.position.y + height, totalDuration / 2));
        sequence.Insert(totalDuration / 2, transform.DOMoveY(transform.position.y,          totalDuration / 2));
        sequence.onComplete = delegate () {
            set.Remove(this);
            onPowerAnimationFinsished.Raise();
            DestroyImmediate(gameObject);
        };
    }
}
