using UnityEngine;

/// <summary>
/// A screen that hands one callback of type T to its delegate when it hides; that delegate is the
/// next step of the turn.
/// </summary>
public abstract class AScreenSimple<T> : AScreen where T : FinishedCallback, new()
{
    public delegate void onFinished(T a_callback);

    protected T _callback;
    protected onFinished _onFinishedDelegate;

    /// <summary>
    /// Each showing starts with a fresh callback.
    /// </summary>
    public virtual void Show(onFinished a_onFinishedDelegate)
    {
        _callback = new T();
        _onFinishedDelegate = a_onFinishedDelegate;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The screen is hidden before the delegate runs, so the delegate may show it again.
    /// </summary>
    public virtual void Hide()
    {
        gameObject.SetActive(false);
        _onFinishedDelegate(_callback);
    }
}
